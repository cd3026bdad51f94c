-- A sales billing statement's lines (SalesBillingStatementDetailDB), saved with the statement
-- (750). A line's product name and unit come from the product table (206 product_lookup), its
-- currency is its statement's. No table of sales charges is in this schema: salescharge_name
-- reads ''.

CREATE TABLE IF NOT EXISTS sales_billing_statement_detail (
    id                          serial PRIMARY KEY,
    salesbilling_statement_id   integer NOT NULL DEFAULT 0,
    deliveryreceipts_detail_id  integer NOT NULL DEFAULT 0,
    product_id                  integer NOT NULL DEFAULT 0,
    quantity                    integer NOT NULL DEFAULT 0,
    price                       numeric NOT NULL DEFAULT 0,
    discount_amount             numeric NOT NULL DEFAULT 0,
    net_of_discount             numeric NOT NULL DEFAULT 0,
    remarks                     text,
    vat                         numeric NOT NULL DEFAULT 0,
    net_of_vat                  numeric NOT NULL DEFAULT 0,
    salescharge_amount          numeric NOT NULL DEFAULT 0,
    salescharge_id              integer NOT NULL DEFAULT 0,
    disable                     boolean NOT NULL DEFAULT false,
    user_id                     integer NOT NULL DEFAULT 0
);

-- The columns SalesBillingStatementDetailDB.FillDataRecord reads: amount is quantity times price,
-- total_amount the amount net of discount plus the sales charge.
DROP VIEW IF EXISTS sales_billing_statement_detail_list CASCADE;
CREATE VIEW sales_billing_statement_detail_list AS
SELECT d.id, d.salesbilling_statement_id, d.deliveryreceipts_detail_id, d.product_id,
       p.name AS product_name, nullif(p.unit_name, '') AS unit_name, c.name AS currency_name,
       d.quantity, d.price, d.discount_amount, d.net_of_discount,
       coalesce(d.remarks, '') AS remarks, d.disable, d.vat, d.net_of_vat, d.salescharge_amount,
       d.salescharge_id, (d.quantity * d.price)::numeric AS amount,
       (d.net_of_discount + d.salescharge_amount)::numeric AS total_amount,
       ''::text AS salescharge_name, coalesce(s.currency_id, 0) AS currency_id
FROM sales_billing_statement_detail d
CROSS JOIN LATERAL product_lookup(d.product_id) p
LEFT JOIN sales_billing_statement s ON s.id = d.salesbilling_statement_id
LEFT JOIN currency c ON c.id = s.currency_id;

-- syBa_spSalesBillingStatementDetailSelectSingleItem: the line with the given id.
DROP FUNCTION IF EXISTS syba_spsalesbillingstatementdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spsalesbillingstatementdetailselectsingleitem(
    INOUT id                        integer,
    OUT salesbilling_statement_id   integer,
    OUT deliveryreceipts_detail_id  integer,
    OUT product_id                  integer,
    OUT product_name                text,
    OUT unit_name                   text,
    OUT currency_name               text,
    OUT quantity                    integer,
    OUT price                       numeric,
    OUT discount_amount             numeric,
    OUT net_of_discount             numeric,
    OUT remarks                     text,
    OUT disable                     boolean,
    OUT vat                         numeric,
    OUT net_of_vat                  numeric,
    OUT salescharge_amount          numeric,
    OUT salescharge_id              integer,
    OUT amount                      numeric,
    OUT total_amount                numeric,
    OUT salescharge_name            text,
    OUT currency_id                 integer)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM sales_billing_statement_detail_list v WHERE v.id = p_id;
END
$$;

-- syBa_spSalesBillingStatementDetailSearchList: lines of the statement, of the product and with
-- the id (each 0 = any). With record_count given, one row whose record_count is the number of
-- them.
DROP FUNCTION IF EXISTS syba_spsalesbillingstatementdetailsearchlist CASCADE;
CREATE FUNCTION syba_spsalesbillingstatementdetailsearchlist(
    INOUT record_count              integer DEFAULT NULL,
    INOUT salesbilling_statement_id integer DEFAULT 0,
    INOUT product_id                integer DEFAULT 0,
    INOUT id                        integer DEFAULT 0,
    OUT deliveryreceipts_detail_id  integer,
    OUT product_name                text,
    OUT unit_name                   text,
    OUT currency_name               text,
    OUT quantity                    integer,
    OUT price                       numeric,
    OUT discount_amount             numeric,
    OUT net_of_discount             numeric,
    OUT remarks                     text,
    OUT disable                     boolean,
    OUT vat                         numeric,
    OUT net_of_vat                  numeric,
    OUT salescharge_amount          numeric,
    OUT salescharge_id              integer,
    OUT amount                      numeric,
    OUT total_amount                numeric,
    OUT salescharge_name            text,
    OUT currency_id                 integer)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_statement_id integer := coalesce(salesbilling_statement_id, 0);
    p_product_id integer := coalesce(product_id, 0);
    p_id integer := coalesce(id, 0);
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer, NULL::integer,
               NULL::text, NULL::text, NULL::text, NULL::integer, NULL::numeric, NULL::numeric,
               NULL::numeric, NULL::text, NULL::boolean, NULL::numeric, NULL::numeric,
               NULL::numeric, NULL::integer, NULL::numeric, NULL::numeric, NULL::text,
               NULL::integer
        FROM sales_billing_statement_detail d
        WHERE (p_statement_id = 0 OR d.salesbilling_statement_id = p_statement_id)
          AND (p_product_id = 0 OR d.product_id = p_product_id)
          AND (p_id = 0 OR d.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.salesbilling_statement_id, v.product_id, v.id,
               v.deliveryreceipts_detail_id, v.product_name, v.unit_name, v.currency_name,
               v.quantity, v.price, v.discount_amount, v.net_of_discount, v.remarks, v.disable,
               v.vat, v.net_of_vat, v.salescharge_amount, v.salescharge_id, v.amount,
               v.total_amount, v.salescharge_name, v.currency_id
        FROM sales_billing_statement_detail_list v
        WHERE (p_statement_id = 0 OR v.salesbilling_statement_id = p_statement_id)
          AND (p_product_id = 0 OR v.product_id = p_product_id)
          AND (p_id = 0 OR v.id = p_id)
        ORDER BY v.id;
    END IF;
END
$$;

-- syBa_spSalesBillingStatementDetailInsertUpdateSingleItem: id 0 inserts and returns the new id;
-- any other id updates that line. rows_affected is 0 when no line has the id.
DROP FUNCTION IF EXISTS syba_spsalesbillingstatementdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spsalesbillingstatementdetailinsertupdatesingleitem(
    salesbilling_statement_id   integer,
    deliveryreceipts_detail_id  integer,
    product_id                  integer,
    quantity                    integer,
    price                       numeric,
    discount_amount             numeric,
    net_of_discount             numeric,
    remarks                     text,
    vat                         numeric,
    net_of_vat                  numeric,
    salescharge_amount          numeric,
    salescharge_id              integer,
    INOUT id                    integer,
    user_id                     integer,
    OUT rows_affected           integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO sales_billing_statement_detail AS d (salesbilling_statement_id,
                                                         deliveryreceipts_detail_id, product_id,
                                                         quantity, price, discount_amount,
                                                         net_of_discount, remarks, vat,
                                                         net_of_vat, salescharge_amount,
                                                         salescharge_id, user_id)
        VALUES (salesbilling_statement_id, deliveryreceipts_detail_id, product_id, quantity,
                price, discount_amount, net_of_discount, remarks, vat, net_of_vat,
                salescharge_amount, salescharge_id, user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE sales_billing_statement_detail AS d
        SET salesbilling_statement_id = salesbilling_statement_id,
            deliveryreceipts_detail_id = deliveryreceipts_detail_id, product_id = product_id,
            quantity = quantity, price = price, discount_amount = discount_amount,
            net_of_discount = net_of_discount, remarks = remarks, vat = vat,
            net_of_vat = net_of_vat, salescharge_amount = salescharge_amount,
            salescharge_id = salescharge_id, user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spSalesBillingStatementDetailDeleteSingleItem: deletes the line; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spsalesbillingstatementdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spsalesbillingstatementdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM sales_billing_statement_detail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
