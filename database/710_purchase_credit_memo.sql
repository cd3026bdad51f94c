-- Purchase credit memos: the memo table (PurchaseCreditMemoDB sends these columns; its functions
-- are not written yet) and the memo's lines (PurchaseCreditMemoDetailDB). A line names the
-- purchase order line it credits (320_purchase_order.sql): its product and unit come from there,
-- its amount is quantity x price.

CREATE TABLE IF NOT EXISTS purchase_credit_memo (
    id                 serial PRIMARY KEY,
    date               timestamp,
    number             text,
    supplier_id        integer NOT NULL DEFAULT 0,
    purchase_order_id  integer NOT NULL DEFAULT 0,
    amount             numeric NOT NULL DEFAULT 0,
    particulars        text,
    prepared_by_id     integer NOT NULL DEFAULT 0,
    remarks            text,
    post               boolean NOT NULL DEFAULT false,
    cancelled_by       text,
    cancelled_date     timestamp,
    cancelled_remarks  text,
    disable            boolean NOT NULL DEFAULT false,
    user_id            integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS purchase_credit_memo_detail (
    id                        serial PRIMARY KEY,
    credit_memo_id            integer NOT NULL DEFAULT 0,
    purchase_order_detail_id  integer NOT NULL DEFAULT 0,
    quantity                  integer NOT NULL DEFAULT 0,
    price                     numeric NOT NULL DEFAULT 0,
    remarks                   text,
    disable                   boolean NOT NULL DEFAULT false,
    user_id                   integer NOT NULL DEFAULT 0
);

-- The columns PurchaseCreditMemoDetailDB.FillDataRecord reads (unit_name NULL when the product
-- has no unit).
DROP VIEW IF EXISTS purchase_credit_memo_detail_list CASCADE;
CREATE VIEW purchase_credit_memo_detail_list AS
SELECT d.id, d.credit_memo_id, d.purchase_order_detail_id, coalesce(p.name, '') AS product_name,
       d.quantity, d.price, u.name AS unit_name, d.quantity * d.price AS amount,
       coalesce(d.remarks, '') AS remarks, d.disable
FROM purchase_credit_memo_detail d
LEFT JOIN purchase_order_detail o ON o.id = d.purchase_order_detail_id
LEFT JOIN syba_product p ON p.id = o.product_id
LEFT JOIN unit u ON u.id = p.unit_id;

-- syBa_spPurchaseCreditMemoDetailSelectSingleItem: the line with the given id.
DROP FUNCTION IF EXISTS syba_sppurchasecreditmemodetailselectsingleitem CASCADE;
CREATE FUNCTION syba_sppurchasecreditmemodetailselectsingleitem(
    INOUT id                      integer,
    OUT credit_memo_id            integer,
    OUT purchase_order_detail_id  integer,
    OUT product_name              text,
    OUT quantity                  integer,
    OUT price                     numeric,
    OUT unit_name                 text,
    OUT amount                    numeric,
    OUT remarks                   text,
    OUT disable                   boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM purchase_credit_memo_detail_list v WHERE v.id = p_id;
END
$$;

-- syBa_spPurchaseCreditMemoDetailSearchList: the lines of credit_memo_id and of
-- purchase_order_detail_id (0 = any). With record_count given, one row whose record_count is the
-- number of matches.
DROP FUNCTION IF EXISTS syba_sppurchasecreditmemodetailsearchlist CASCADE;
CREATE FUNCTION syba_sppurchasecreditmemodetailsearchlist(
    INOUT record_count              integer DEFAULT NULL,
    INOUT credit_memo_id            integer DEFAULT 0,
    INOUT purchase_order_detail_id  integer DEFAULT 0,
    OUT id                          integer,
    OUT product_name                text,
    OUT quantity                    integer,
    OUT price                       numeric,
    OUT unit_name                   text,
    OUT amount                      numeric,
    OUT remarks                     text,
    OUT disable                     boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_memo_id integer := coalesce(credit_memo_id, 0);
    p_po_detail_id integer := coalesce(purchase_order_detail_id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer, NULL::text,
               NULL::integer, NULL::numeric, NULL::text, NULL::numeric, NULL::text, NULL::boolean
        FROM purchase_credit_memo_detail d
        WHERE (p_memo_id = 0 OR d.credit_memo_id = p_memo_id)
          AND (p_po_detail_id = 0 OR d.purchase_order_detail_id = p_po_detail_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.credit_memo_id, v.purchase_order_detail_id, v.id, v.product_name,
               v.quantity, v.price, v.unit_name, v.amount, v.remarks, v.disable
        FROM purchase_credit_memo_detail_list v
        WHERE (p_memo_id = 0 OR v.credit_memo_id = p_memo_id)
          AND (p_po_detail_id = 0 OR v.purchase_order_detail_id = p_po_detail_id)
        ORDER BY v.id;
    END IF;
END
$$;

-- syBa_spPurchaseCreditMemoDetailInsertUpdateSingleItem: id 0 inserts and returns the new id;
-- any other id updates that line. rows_affected is 0 when no line has the id.
DROP FUNCTION IF EXISTS syba_sppurchasecreditmemodetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_sppurchasecreditmemodetailinsertupdatesingleitem(
    credit_memo_id            integer,
    purchase_order_detail_id  integer,
    quantity                  integer,
    price                     numeric,
    remarks                   text,
    INOUT id                  integer,
    user_id                   integer,
    OUT rows_affected         integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO purchase_credit_memo_detail AS d (credit_memo_id, purchase_order_detail_id,
                                                      quantity, price, remarks, user_id)
        VALUES (credit_memo_id, purchase_order_detail_id, quantity, price, remarks, user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE purchase_credit_memo_detail AS d
        SET credit_memo_id = credit_memo_id, purchase_order_detail_id = purchase_order_detail_id,
            quantity = quantity, price = price, remarks = remarks, user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spPurchaseCreditMemoDetailDeleteSingleItem: deletes the line; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_sppurchasecreditmemodetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_sppurchasecreditmemodetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM purchase_credit_memo_detail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
