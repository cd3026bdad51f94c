-- The code, name and unit name of a product, for the detail lines of this group's documents.
-- Products (syBa_Product, the name ReceiptsDB's SQL text uses: code, name, unit_id) and units
-- (unit) are made by other files; until those tables exist the lookup gives empty text. Views
-- use it, so it is replaced in place rather than dropped.

CREATE OR REPLACE FUNCTION product_lookup(
    p_product_id   integer,
    OUT code       text,
    OUT name       text,
    OUT unit_name  text)
LANGUAGE plpgsql STABLE AS $$
DECLARE
    p_unit_id integer;
BEGIN
    code := '';
    name := '';
    unit_name := '';
    IF to_regclass('syba_product') IS NOT NULL THEN
        EXECUTE 'SELECT coalesce(p.code, ''''), coalesce(p.name, ''''), p.unit_id FROM syba_product p WHERE p.id = $1'
        INTO code, name, p_unit_id
        USING p_product_id;
        code := coalesce(code, '');
        name := coalesce(name, '');
        IF p_unit_id IS NOT NULL AND to_regclass('unit') IS NOT NULL THEN
            EXECUTE 'SELECT coalesce(u.name, '''') FROM unit u WHERE u.id = $1'
            INTO unit_name
            USING p_unit_id;
            unit_name := coalesce(unit_name, '');
        END IF;
    END IF;
END
$$;
