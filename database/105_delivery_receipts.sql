-- Delivery receipts (DeliveryReceiptsDB; the table is in 022_sales_documents.sql) and their lines
-- (DeliveryReceiptsDetailDB). A new receipt is numbered DR-000001 and so on. The people are
-- personnel (205), a line's product, its unit and its currency are the product's (305, 603, 040);
-- 205 and 305 load after this file, so the views read them through optional_lookup_text (005).

CREATE TABLE IF NOT EXISTS delivery_receipts_detail (
    id                    serial PRIMARY KEY,
    deliveryreceipts_id   integer NOT NULL DEFAULT 0,
    customerpo_detail_id  integer NOT NULL DEFAULT 0,
    product_id            integer NOT NULL DEFAULT 0,
    quantity              integer NOT NULL DEFAULT 0,
    price                 numeric NOT NULL DEFAULT 0,
    remarks               text,
    disable               boolean NOT NULL DEFAULT false,
    user_id               integer NOT NULL DEFAULT 0
);

-- The columns DeliveryReceiptsDB.FillDataRecord reads: the receipt with its order's number and
-- VAT setting, its customer's name, terms, address and TIN and the names of its people, text
-- never NULL (address, TIN and the cancellation columns may be NULL).
DROP VIEW IF EXISTS delivery_receipts_list CASCADE;
CREATE VIEW delivery_receipts_list AS
SELECT r.id, coalesce(r.date, '0001-01-01'::timestamp) AS date,
       coalesce(r.date_received, '0001-01-01'::timestamp) AS date_received,
       coalesce(r.number, '') AS number, r.customer_po_id,
       coalesce(p.number, '') AS customer_po_number, coalesce(c.terms, 0) AS terms,
       r.customer_id, coalesce(c.name, '') AS customer_name, c.address, c.tin_no, r.so_no,
       r.delivered_by_id, optional_lookup_text('personnel_list', 'name', r.delivered_by_id) AS delivered_by_name,
       r.prepared_by_id, optional_lookup_text('personnel_list', 'name', r.prepared_by_id) AS prepared_by_name,
       r.approved_by_id, optional_lookup_text('personnel_list', 'name', r.approved_by_id) AS approved_by_name,
       r.checked_by_id, optional_lookup_text('personnel_list', 'name', r.checked_by_id) AS checked_by_name,
       r.customer_addresses_id, coalesce(r.remarks, '') AS remarks, r.post, r.disable,
       coalesce(p.vat_prices, false) AS vat_prices, coalesce(r.category_type, '') AS category_type,
       r.cancelled_by, r.cancelled_date, r.cancelled_remarks
FROM delivery_receipts r
LEFT JOIN customer_po p ON p.id = r.customer_po_id
LEFT JOIN customer c ON c.id = r.customer_id;

-- syBa_spDeliveryReceiptsSelectSingleItem: the receipt with the given id.
DROP FUNCTION IF EXISTS syba_spdeliveryreceiptsselectsingleitem CASCADE;
CREATE FUNCTION syba_spdeliveryreceiptsselectsingleitem(id integer)
RETURNS SETOF delivery_receipts_list
LANGUAGE sql AS $$
    SELECT * FROM delivery_receipts_list v WHERE v.id = $1;
$$;

-- syBa_spDeliveryReceiptsSearchList: receipts dated from start_date to end_date (either left out
-- = no bound); for_si and for_bs keep the posted receipts that are not cancelled, the ones a sales
-- invoice or billing statement is made from. With record_count given, one row whose
-- record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spdeliveryreceiptssearchlist CASCADE;
CREATE FUNCTION syba_spdeliveryreceiptssearchlist(
    INOUT record_count         integer DEFAULT NULL,
    for_si                     boolean DEFAULT false,
    for_bs                     boolean DEFAULT false,
    start_date                 timestamp DEFAULT NULL,
    end_date                   timestamp DEFAULT NULL,
    OUT id                     integer,
    OUT date                   timestamp,
    OUT date_received          timestamp,
    OUT number                 text,
    OUT customer_po_id         integer,
    OUT customer_po_number     text,
    OUT terms                  integer,
    OUT customer_id            integer,
    OUT customer_name          text,
    OUT address                text,
    OUT tin_no                 text,
    OUT so_no                  integer,
    OUT delivered_by_id        integer,
    OUT delivered_by_name      text,
    OUT prepared_by_id         integer,
    OUT prepared_by_name       text,
    OUT approved_by_id         integer,
    OUT approved_by_name       text,
    OUT checked_by_id          integer,
    OUT checked_by_name        text,
    OUT customer_addresses_id  integer,
    OUT remarks                text,
    OUT post                   boolean,
    OUT disable                boolean,
    OUT vat_prices             boolean,
    OUT category_type          text,
    OUT cancelled_by           text,
    OUT cancelled_date         timestamp,
    OUT cancelled_remarks      text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_posted_only boolean := coalesce(for_si, false) OR coalesce(for_bs, false);
    p_start date := start_date::date;
    p_end date := end_date::date;
BEGIN
    IF p_count_only THEN
        SELECT count(*)::integer INTO record_count
        FROM delivery_receipts_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
          AND (NOT p_posted_only OR (v.post AND coalesce(v.cancelled_by, '') = ''));
        RETURN NEXT;
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM delivery_receipts_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
          AND (NOT p_posted_only OR (v.post AND coalesce(v.cancelled_by, '') = ''))
        ORDER BY v.date, v.id;
    END IF;
END
$$;

-- syBa_spDeliveryReceiptsInsertUpdateSingleItem: id 0 inserts, numbers the receipt and returns
-- the new id; any other id updates that receipt. rows_affected is 0 when no receipt has the id.
DROP FUNCTION IF EXISTS syba_spdeliveryreceiptsinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spdeliveryreceiptsinsertupdatesingleitem(
    date                   timestamp,
    date_received          timestamp,
    customer_po_id         integer,
    customer_id            integer,
    so_no                  integer,
    delivered_by_id        integer,
    prepared_by_id         integer,
    approved_by_id         integer,
    checked_by_id          integer,
    customer_addresses_id  integer,
    remarks                text,
    post                   boolean,
    category_type          text,
    cancelled_by           text,
    cancelled_date         timestamp,
    cancelled_remarks      text,
    INOUT id               integer,
    user_id                integer,
    OUT rows_affected      integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO delivery_receipts AS r (date, date_received, customer_po_id, customer_id,
                                            so_no, delivered_by_id, prepared_by_id,
                                            approved_by_id, checked_by_id, customer_addresses_id,
                                            remarks, post, category_type, cancelled_by,
                                            cancelled_date, cancelled_remarks, user_id)
        VALUES (date, date_received, customer_po_id, customer_id,
                so_no, delivered_by_id, prepared_by_id,
                approved_by_id, checked_by_id, customer_addresses_id,
                remarks, post, category_type, cancelled_by,
                cancelled_date, cancelled_remarks, user_id)
        RETURNING r.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
        UPDATE delivery_receipts AS r SET number = 'DR-' || lpad(r.id::text, 6, '0') WHERE r.id = id;
    ELSE
        UPDATE delivery_receipts AS r
        SET date = date, date_received = date_received, customer_po_id = customer_po_id,
            customer_id = customer_id, so_no = so_no, delivered_by_id = delivered_by_id,
            prepared_by_id = prepared_by_id, approved_by_id = approved_by_id,
            checked_by_id = checked_by_id, customer_addresses_id = customer_addresses_id,
            remarks = remarks, post = post, category_type = category_type,
            cancelled_by = cancelled_by, cancelled_date = cancelled_date,
            cancelled_remarks = cancelled_remarks, user_id = user_id
        WHERE r.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spDeliveryReceiptsDeleteSingleItem: deletes the receipt; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spdeliveryreceiptsdeletesingleitem CASCADE;
CREATE FUNCTION syba_spdeliveryreceiptsdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM delivery_receipts AS r WHERE r.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- The columns DeliveryReceiptsDetailDB.FillDataRecord reads: VAT from the order line the line
-- delivers, the product's name, unit and currency, amount = quantity x price.
DROP VIEW IF EXISTS delivery_receipts_detail_list CASCADE;
CREATE VIEW delivery_receipts_detail_list AS
SELECT d.id, d.deliveryreceipts_id, d.customerpo_detail_id, d.product_id, d.quantity, d.price,
       d.remarks, optional_lookup_text('syba_product', 'name', d.product_id) AS product_name,
       optional_lookup_text('syba_product', '(SELECT u.name FROM unit u WHERE u.id = syba_product.unit_id)',
                            d.product_id) AS unit_name,
       optional_lookup_text('syba_product', '(SELECT c.name FROM currency c WHERE c.id = syba_product.currency_id)',
                            d.product_id) AS currency_name,
       d.quantity * d.price AS amount, o.vat_on_prices, d.disable,
       coalesce(nullif(optional_lookup_text('syba_product', 'currency_id', d.product_id), ''),
                '0')::integer AS currency_id
FROM delivery_receipts_detail d
LEFT JOIN customer_po_detail o ON o.id = d.customerpo_detail_id;

-- syBa_spDeliveryReceiptsDetailSelectSingleItem: the line with the given id.
DROP FUNCTION IF EXISTS syba_spdeliveryreceiptsdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spdeliveryreceiptsdetailselectsingleitem(id integer)
RETURNS SETOF delivery_receipts_detail_list
LANGUAGE sql AS $$
    SELECT * FROM delivery_receipts_detail_list v WHERE v.id = $1;
$$;

-- syBa_spDeliveryReceiptsDetailSearchList: lines of a receipt, of a product, and with an id (each
-- 0 = any). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spdeliveryreceiptsdetailsearchlist CASCADE;
CREATE FUNCTION syba_spdeliveryreceiptsdetailsearchlist(
    INOUT record_count        integer DEFAULT NULL,
    delivery_receipt_id       integer DEFAULT 0,
    INOUT product_id          integer DEFAULT 0,
    INOUT id                  integer DEFAULT 0,
    OUT deliveryreceipts_id   integer,
    OUT customerpo_detail_id  integer,
    OUT quantity              integer,
    OUT price                 numeric,
    OUT remarks               text,
    OUT product_name          text,
    OUT unit_name             text,
    OUT currency_name         text,
    OUT amount                numeric,
    OUT vat_on_prices         numeric,
    OUT disable               boolean,
    OUT currency_id           integer)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_receipt_id integer := coalesce(delivery_receipt_id, 0);
    p_product_id integer := coalesce(product_id, 0);
    p_id integer := coalesce(id, 0);
BEGIN
    IF p_count_only THEN
        SELECT count(*)::integer INTO record_count
        FROM delivery_receipts_detail_list v
        WHERE (p_receipt_id = 0 OR v.deliveryreceipts_id = p_receipt_id)
          AND (p_product_id = 0 OR v.product_id = p_product_id)
          AND (p_id = 0 OR v.id = p_id);
        product_id := NULL;
        id := NULL;
        RETURN NEXT;
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.product_id, v.id, v.deliveryreceipts_id, v.customerpo_detail_id,
               v.quantity, v.price, v.remarks, v.product_name, v.unit_name, v.currency_name,
               v.amount, v.vat_on_prices, v.disable, v.currency_id
        FROM delivery_receipts_detail_list v
        WHERE (p_receipt_id = 0 OR v.deliveryreceipts_id = p_receipt_id)
          AND (p_product_id = 0 OR v.product_id = p_product_id)
          AND (p_id = 0 OR v.id = p_id)
        ORDER BY v.deliveryreceipts_id, v.id;
    END IF;
END
$$;

-- syBa_spDeliveryReceiptsDetailInsertUpdateSingleItem: id 0 inserts and returns the new id; any
-- other id updates that line. rows_affected is 0 when no line has the id.
DROP FUNCTION IF EXISTS syba_spdeliveryreceiptsdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spdeliveryreceiptsdetailinsertupdatesingleitem(
    deliveryreceipts_id   integer,
    customerpo_detail_id  integer,
    product_id            integer,
    quantity              integer,
    price                 numeric,
    remarks               text,
    INOUT id              integer,
    user_id               integer,
    OUT rows_affected     integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO delivery_receipts_detail AS d (deliveryreceipts_id, customerpo_detail_id,
                                                   product_id, quantity, price, remarks, user_id)
        VALUES (deliveryreceipts_id, customerpo_detail_id, product_id, quantity, price, remarks,
                user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE delivery_receipts_detail AS d
        SET deliveryreceipts_id = deliveryreceipts_id,
            customerpo_detail_id = customerpo_detail_id, product_id = product_id,
            quantity = quantity, price = price, remarks = remarks, user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spDeliveryReceiptsDetailDeleteSingleItem: deletes the line; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spdeliveryreceiptsdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spdeliveryreceiptsdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM delivery_receipts_detail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
