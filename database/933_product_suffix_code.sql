-- ProductDB.NewSuffixCodeNo (dbo.syBa_GetMaxProductFormattedCode) over the products (305): the
-- next number after the product codes made of the selected code and a number.

-- syBa_GetMaxProductFormattedCode: the highest number that follows product_selected_code (any
-- case) in a product code that is that code and digits only (BOLT-0007 after BOLT-), plus one;
-- 1 when no such code exists.
DROP FUNCTION IF EXISTS syba_getmaxproductformattedcode CASCADE;
CREATE FUNCTION syba_getmaxproductformattedcode(
    product_selected_code  text)
RETURNS integer
LANGUAGE sql STABLE AS $$
    SELECT coalesce(max(substr(p.code, length(product_selected_code) + 1)::numeric), 0)::integer + 1
    FROM syba_product p
    WHERE upper(left(p.code, length(product_selected_code))) = upper(product_selected_code)
      AND substr(p.code, length(product_selected_code) + 1) ~ '^[0-9]+$';
$$;
