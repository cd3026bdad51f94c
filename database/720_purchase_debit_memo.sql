-- Purchase debit memos: the memo table (PurchaseDebitMemoDB sends these columns; its functions
-- are not written yet) and the memo's lines (PurchaseDebitMemoDetailDB). A line names the
-- receiving report line it debits (420_receiving.sql): its product, unit and price come from
-- there (the product's code from 305_product.sql), its amount is quantity x price.

CREATE TABLE IF NOT EXISTS purchase_debit_memo (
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

CREATE TABLE IF NOT EXISTS purchase_debit_memo_detail (
    id                   serial PRIMARY KEY,
    debit_memo_id        integer NOT NULL DEFAULT 0,
    receiving_detail_id  integer NOT NULL DEFAULT 0,
    quantity             integer NOT NULL DEFAULT 0,
    remarks              text,
    disable              boolean NOT NULL DEFAULT false,
    user_id              integer NOT NULL DEFAULT 0
);

-- The columns PurchaseDebitMemoDetailDB.FillDataRecord reads (unit_name NULL when the receiving
-- line has none).
DROP VIEW IF EXISTS purchase_debit_memo_detail_list CASCADE;
CREATE VIEW purchase_debit_memo_detail_list AS
SELECT d.id, d.debit_memo_id, d.receiving_detail_id, coalesce(p.code, '') AS product_code,
       coalesce(nullif(r.product_name, ''), p.name, '') AS product_name, d.quantity,
       coalesce(r.price, 0) AS price, nullif(r.unit_name, '') AS unit_name,
       d.quantity * coalesce(r.price, 0) AS amount, coalesce(d.remarks, '') AS remarks, d.disable
FROM purchase_debit_memo_detail d
LEFT JOIN syba_receivingdetail r ON r.id = d.receiving_detail_id
LEFT JOIN syba_product p ON p.id = r.product_id;

-- syBa_spPurchaseDebitMemoDetailSelectSingleItem: the line with the given id.
DROP FUNCTION IF EXISTS syba_sppurchasedebitmemodetailselectsingleitem CASCADE;
CREATE FUNCTION syba_sppurchasedebitmemodetailselectsingleitem(
    INOUT id                 integer,
    OUT debit_memo_id        integer,
    OUT receiving_detail_id  integer,
    OUT product_code         text,
    OUT product_name         text,
    OUT quantity             integer,
    OUT price                numeric,
    OUT unit_name            text,
    OUT amount               numeric,
    OUT remarks              text,
    OUT disable              boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM purchase_debit_memo_detail_list v WHERE v.id = p_id;
END
$$;

-- syBa_spPurchaseDebitMemoDetailSearchList: the lines of debit_memo_id and of receiving_detail_id
-- (0 = any). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_sppurchasedebitmemodetailsearchlist CASCADE;
CREATE FUNCTION syba_sppurchasedebitmemodetailsearchlist(
    INOUT record_count         integer DEFAULT NULL,
    INOUT debit_memo_id        integer DEFAULT 0,
    INOUT receiving_detail_id  integer DEFAULT 0,
    OUT id                     integer,
    OUT product_code           text,
    OUT product_name           text,
    OUT quantity               integer,
    OUT price                  numeric,
    OUT unit_name              text,
    OUT amount                 numeric,
    OUT remarks                text,
    OUT disable                boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_memo_id integer := coalesce(debit_memo_id, 0);
    p_receiving_detail_id integer := coalesce(receiving_detail_id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer, NULL::text,
               NULL::text, NULL::integer, NULL::numeric, NULL::text, NULL::numeric, NULL::text,
               NULL::boolean
        FROM purchase_debit_memo_detail d
        WHERE (p_memo_id = 0 OR d.debit_memo_id = p_memo_id)
          AND (p_receiving_detail_id = 0 OR d.receiving_detail_id = p_receiving_detail_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.debit_memo_id, v.receiving_detail_id, v.id, v.product_code,
               v.product_name, v.quantity, v.price, v.unit_name, v.amount, v.remarks, v.disable
        FROM purchase_debit_memo_detail_list v
        WHERE (p_memo_id = 0 OR v.debit_memo_id = p_memo_id)
          AND (p_receiving_detail_id = 0 OR v.receiving_detail_id = p_receiving_detail_id)
        ORDER BY v.id;
    END IF;
END
$$;

-- syBa_spPurchaseDebitMemoDetailInsertUpdateSingleItem: id 0 inserts and returns the new id; any
-- other id updates that line. rows_affected is 0 when no line has the id.
DROP FUNCTION IF EXISTS syba_sppurchasedebitmemodetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_sppurchasedebitmemodetailinsertupdatesingleitem(
    debit_memo_id        integer,
    receiving_detail_id  integer,
    quantity             integer,
    remarks              text,
    INOUT id             integer,
    user_id              integer,
    OUT rows_affected    integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO purchase_debit_memo_detail AS d (debit_memo_id, receiving_detail_id, quantity,
                                                     remarks, user_id)
        VALUES (debit_memo_id, receiving_detail_id, quantity, remarks, user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE purchase_debit_memo_detail AS d
        SET debit_memo_id = debit_memo_id, receiving_detail_id = receiving_detail_id,
            quantity = quantity, remarks = remarks, user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spPurchaseDebitMemoDetailDeleteSingleItem: deletes the line; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_sppurchasedebitmemodetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_sppurchasedebitmemodetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM purchase_debit_memo_detail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
