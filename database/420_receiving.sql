-- Receiving reports (ReceivingDB) and their lines (ReceivingDetailDB). The tables keep the names
-- the DAL's own SQL text uses (UPDATE syBa_Receiving / syBa_ReceivingDetail ...); is_reprinted
-- is a smallint because that text sets it to 1. A report reads its order's number from
-- 320_purchase_order.sql, its supplier's name from 620_supplier.sql (optional_lookup_text, 005:
-- that file loads after this one) and the names and signatures of its people from personnel
-- (205). A line reads its product's code from 305_product.sql and the quantity its order line
-- ordered and still awaits from 320's order lines. A line browsed singly takes its order's
-- number, supplier and product from 320_purchase_order.sql, 620_supplier.sql, 305_product.sql and
-- 603_unit.sql as 943_receiving_browse.sql's list does.

CREATE TABLE IF NOT EXISTS syba_receiving (
    id                 serial PRIMARY KEY,
    date_filed         timestamp NOT NULL DEFAULT now(),
    date               timestamp DEFAULT now(),
    number             text,
    purchase_order_id  integer NOT NULL DEFAULT 0,
    supplier_id        integer NOT NULL DEFAULT 0,
    invoice_no         text,
    dr_no              text,
    ied_no             text,
    prepared_by_id     integer NOT NULL DEFAULT 0,
    checked_by_id      integer NOT NULL DEFAULT 0,
    approved_by_id     integer NOT NULL DEFAULT 0,
    posted_by_id       integer NOT NULL DEFAULT 0,
    post               boolean NOT NULL DEFAULT false,
    remarks            text,
    others_status      text,
    cancelled_by       text,
    cancelled_date     timestamp,
    cancelled_remarks  text,
    company_names_id   integer NOT NULL DEFAULT 0,
    is_reprinted       smallint NOT NULL DEFAULT 0,
    disable            boolean NOT NULL DEFAULT false,
    user_id            integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS syba_receivingdetail (
    id                        serial PRIMARY KEY,
    receiving_id              integer NOT NULL DEFAULT 0,
    purchase_order_detail_id  integer NOT NULL DEFAULT 0,
    product_id                integer NOT NULL DEFAULT 0,
    product_name              text,
    quantity                  numeric NOT NULL DEFAULT 0,
    price                     numeric NOT NULL DEFAULT 0,
    unit_name                 text,
    expire_date               timestamp,
    remarks                   text,
    inspection_time_limit     text,
    disable                   boolean NOT NULL DEFAULT false,
    user_id                   integer NOT NULL DEFAULT 0
);

-- The columns ReceivingDB.FillDataRecord reads, text it reads unchecked never NULL.
DROP VIEW IF EXISTS receiving_list CASCADE;
CREATE VIEW receiving_list AS
SELECT r.id, r.date_filed, r.date, coalesce(r.number, '') AS number,
       coalesce(o.number, '') AS purchase_order_no, r.purchase_order_id, r.supplier_id,
       optional_lookup_text('supplier', 'name', r.supplier_id) AS supplier_name,
       coalesce(r.invoice_no, '') AS invoice_no, coalesce(r.dr_no, '') AS dr_no,
       coalesce(r.ied_no, '') AS ied_no,
       coalesce(pp.name, '') AS prepared_by_name, r.prepared_by_id,
       coalesce(pc.name, '') AS checked_by_name, r.checked_by_id,
       coalesce(pa.name, '') AS approved_by_name, r.approved_by_id,
       coalesce(ps.name, '') AS posted_by_name, r.posted_by_id,
       r.post, coalesce(r.remarks, '') AS remarks, coalesce(r.others_status, '') AS others_status,
       r.cancelled_by, r.cancelled_date, r.cancelled_remarks,
       pp.signature_img AS prepared_by_signature, pa.signature_img AS approved_by_signature,
       pc.signature_img AS checked_by_signature,
       r.is_reprinted <> 0 AS is_reprinted, r.company_names_id
FROM syba_receiving r
LEFT JOIN syba_purchaseorder o ON o.id = r.purchase_order_id
LEFT JOIN personnel_list pp ON pp.id = r.prepared_by_id
LEFT JOIN personnel_list pc ON pc.id = r.checked_by_id
LEFT JOIN personnel_list pa ON pa.id = r.approved_by_id
LEFT JOIN personnel_list ps ON ps.id = r.posted_by_id;

-- syBa_spReceivingSelectSingleItem: the receiving report with the given id.
DROP FUNCTION IF EXISTS syba_spreceivingselectsingleitem CASCADE;
CREATE FUNCTION syba_spreceivingselectsingleitem(
    INOUT id                   integer,
    OUT date_filed             timestamp,
    OUT date                   timestamp,
    OUT number                 text,
    OUT purchase_order_no      text,
    OUT purchase_order_id      integer,
    OUT supplier_id            integer,
    OUT supplier_name          text,
    OUT invoice_no             text,
    OUT dr_no                  text,
    OUT ied_no                 text,
    OUT prepared_by_name       text,
    OUT prepared_by_id         integer,
    OUT checked_by_name        text,
    OUT checked_by_id          integer,
    OUT approved_by_name       text,
    OUT approved_by_id         integer,
    OUT posted_by_name         text,
    OUT posted_by_id           integer,
    OUT post                   boolean,
    OUT remarks                text,
    OUT others_status          text,
    OUT cancelled_by           text,
    OUT cancelled_date         timestamp,
    OUT cancelled_remarks      text,
    OUT prepared_by_signature  bytea,
    OUT approved_by_signature  bytea,
    OUT checked_by_signature   bytea,
    OUT is_reprinted           boolean,
    OUT company_names_id       integer)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM receiving_list v WHERE v.id = p_id;
END
$$;

-- syBa_spReceivingSearchList: receiving reports dated from start_date to end_date (days, both
-- ends included; either left out = open); for_dm keeps only the posted ones, those a debit memo
-- may take. current_user is taken and filters nothing (the count does not send it, so list and
-- count agree). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spreceivingsearchlist CASCADE;
CREATE FUNCTION syba_spreceivingsearchlist(
    INOUT record_count         integer DEFAULT NULL,
    start_date                 timestamp DEFAULT NULL,
    end_date                   timestamp DEFAULT NULL,
    for_dm                     boolean DEFAULT false,
    "current_user"             integer DEFAULT 0,
    OUT id                     integer,
    OUT date_filed             timestamp,
    OUT date                   timestamp,
    OUT number                 text,
    OUT purchase_order_no      text,
    OUT purchase_order_id      integer,
    OUT supplier_id            integer,
    OUT supplier_name          text,
    OUT invoice_no             text,
    OUT dr_no                  text,
    OUT ied_no                 text,
    OUT prepared_by_name       text,
    OUT prepared_by_id         integer,
    OUT checked_by_name        text,
    OUT checked_by_id          integer,
    OUT approved_by_name       text,
    OUT approved_by_id         integer,
    OUT posted_by_name         text,
    OUT posted_by_id           integer,
    OUT post                   boolean,
    OUT remarks                text,
    OUT others_status          text,
    OUT cancelled_by           text,
    OUT cancelled_date         timestamp,
    OUT cancelled_remarks      text,
    OUT prepared_by_signature  bytea,
    OUT approved_by_signature  bytea,
    OUT checked_by_signature   bytea,
    OUT is_reprinted           boolean,
    OUT company_names_id       integer)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_start date := start_date::date;
    p_end date := end_date::date;
    p_for_dm boolean := coalesce(for_dm, false);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::timestamp, NULL::timestamp, NULL::text,
               NULL::text, NULL::integer, NULL::integer, NULL::text, NULL::text, NULL::text,
               NULL::text, NULL::text, NULL::integer, NULL::text, NULL::integer, NULL::text,
               NULL::integer, NULL::text, NULL::integer, NULL::boolean, NULL::text, NULL::text,
               NULL::text, NULL::timestamp, NULL::text, NULL::bytea, NULL::bytea, NULL::bytea,
               NULL::boolean, NULL::integer
        FROM receiving_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
          AND (NOT p_for_dm OR v.post);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM receiving_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
          AND (NOT p_for_dm OR v.post)
        ORDER BY v.date, v.id;
    END IF;
END
$$;

-- syBa_spReceivingInsertUpdateSingleItem: id 0 inserts a report filed and dated now with the
-- next number (RR-000001 ...); any other id updates that report. rows_affected is 0 when no
-- report has the id.
DROP FUNCTION IF EXISTS syba_spreceivinginsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spreceivinginsertupdatesingleitem(
    purchase_order_id  integer,
    invoice_no         text,
    dr_no              text,
    ied_no             text,
    prepared_by_id     integer,
    checked_by_id      integer,
    approved_by_id     integer,
    posted_by_id       integer,
    supplier_id        integer,
    post               boolean,
    remarks            text,
    others_status      text,
    cancelled_by       text,
    cancelled_date     timestamp,
    cancelled_remarks  text,
    company_names_id   integer,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO syba_receiving AS r (purchase_order_id, invoice_no, dr_no, ied_no,
                                         prepared_by_id, checked_by_id, approved_by_id,
                                         posted_by_id, supplier_id, post, remarks, others_status,
                                         cancelled_by, cancelled_date, cancelled_remarks,
                                         company_names_id, user_id)
        VALUES (purchase_order_id, invoice_no, dr_no, ied_no, prepared_by_id, checked_by_id,
                approved_by_id, posted_by_id, supplier_id, post, remarks, others_status,
                cancelled_by, cancelled_date, cancelled_remarks, company_names_id, user_id)
        RETURNING r.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
        UPDATE syba_receiving AS r SET number = 'RR-' || lpad(id::text, 6, '0') WHERE r.id = id;
    ELSE
        UPDATE syba_receiving AS r
        SET purchase_order_id = purchase_order_id, invoice_no = invoice_no, dr_no = dr_no,
            ied_no = ied_no, prepared_by_id = prepared_by_id, checked_by_id = checked_by_id,
            approved_by_id = approved_by_id, posted_by_id = posted_by_id,
            supplier_id = supplier_id, post = post, remarks = remarks,
            others_status = others_status, cancelled_by = cancelled_by,
            cancelled_date = cancelled_date, cancelled_remarks = cancelled_remarks,
            company_names_id = company_names_id, user_id = user_id
        WHERE r.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spReceivingDeleteSingleItem: deletes the report and its lines; rows_affected counts the
-- report (0 for an unknown id).
DROP FUNCTION IF EXISTS syba_spreceivingdeletesingleitem CASCADE;
CREATE FUNCTION syba_spreceivingdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM syba_receiving AS r WHERE r.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
    DELETE FROM syba_receivingdetail AS d WHERE d.receiving_id = id;
END
$$;

-- The columns ReceivingDetailDB.FillDataRecord reads; amount is quantity times price. The
-- ordered quantity is that of the line's purchase order line (320), the ongoing one what that
-- order line still awaits (ordered less received by every receiving line, never below 0); 0 for
-- a line taken from no order line.
DROP VIEW IF EXISTS receiving_detail_list CASCADE;
CREATE VIEW receiving_detail_list AS
SELECT d.id, d.receiving_id, d.purchase_order_detail_id, d.product_id, d.quantity,
       coalesce(d.product_name, '') AS product_name, coalesce(p.code, '') AS product_code,
       coalesce(d.unit_name, '') AS unit_name, d.price, d.quantity * d.price AS amount,
       d.quantity AS inventory_qty, coalesce(d.unit_name, '') AS inventory_unit, d.expire_date,
       coalesce(o.quantity, 0) AS ordered_quantity,
       coalesce(greatest(o.quantity - purchase_order_detail_received(o.id), 0), 0) AS ongoing_quantity,
       coalesce(d.remarks, '') AS remarks
FROM syba_receivingdetail d
LEFT JOIN syba_product p ON p.id = d.product_id
LEFT JOIN purchase_order_detail o ON o.id = d.purchase_order_detail_id;

-- syBa_spReceivingDetailSelectSingleItem: the line with the given id.
DROP FUNCTION IF EXISTS syba_spreceivingdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spreceivingdetailselectsingleitem(
    INOUT id                      integer,
    OUT receiving_id              integer,
    OUT purchase_order_detail_id  integer,
    OUT product_id                integer,
    OUT quantity                  numeric,
    OUT product_name              text,
    OUT product_code              text,
    OUT unit_name                 text,
    OUT price                     numeric,
    OUT amount                    numeric,
    OUT inventory_qty             numeric,
    OUT inventory_unit            text,
    OUT expire_date               timestamp,
    OUT ordered_quantity          numeric,
    OUT ongoing_quantity          numeric,
    OUT remarks                   text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM receiving_detail_list v WHERE v.id = p_id;
END
$$;

-- syBa_spReceivingDetailSearchList: the lines of receiving_id and of purchase_order_detail_id
-- (0 = any). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spreceivingdetailsearchlist CASCADE;
CREATE FUNCTION syba_spreceivingdetailsearchlist(
    INOUT record_count              integer DEFAULT NULL,
    INOUT receiving_id              integer DEFAULT 0,
    INOUT purchase_order_detail_id  integer DEFAULT 0,
    OUT id                          integer,
    OUT product_id                  integer,
    OUT quantity                    numeric,
    OUT product_name                text,
    OUT product_code                text,
    OUT unit_name                   text,
    OUT price                       numeric,
    OUT amount                      numeric,
    OUT inventory_qty               numeric,
    OUT inventory_unit              text,
    OUT expire_date                 timestamp,
    OUT ordered_quantity            numeric,
    OUT ongoing_quantity            numeric,
    OUT remarks                     text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_receiving_id integer := coalesce(receiving_id, 0);
    p_po_detail_id integer := coalesce(purchase_order_detail_id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer, NULL::integer,
               NULL::numeric, NULL::text, NULL::text, NULL::text, NULL::numeric, NULL::numeric,
               NULL::numeric, NULL::text, NULL::timestamp, NULL::numeric, NULL::numeric,
               NULL::text
        FROM receiving_detail_list v
        WHERE (p_receiving_id = 0 OR v.receiving_id = p_receiving_id)
          AND (p_po_detail_id = 0 OR v.purchase_order_detail_id = p_po_detail_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.receiving_id, v.purchase_order_detail_id, v.id, v.product_id,
               v.quantity, v.product_name, v.product_code, v.unit_name, v.price, v.amount,
               v.inventory_qty, v.inventory_unit, v.expire_date, v.ordered_quantity,
               v.ongoing_quantity, v.remarks
        FROM receiving_detail_list v
        WHERE (p_receiving_id = 0 OR v.receiving_id = p_receiving_id)
          AND (p_po_detail_id = 0 OR v.purchase_order_detail_id = p_po_detail_id)
        ORDER BY v.id;
    END IF;
END
$$;

-- syBa_spReceivingDetailBrowseSelectSingleItem: one line with its report's date, number and
-- invoice, its order's number, the supplier and TIN and the product, as the browse list shows it.
DROP FUNCTION IF EXISTS syba_spreceivingdetailbrowseselectsingleitem CASCADE;
CREATE FUNCTION syba_spreceivingdetailbrowseselectsingleitem(
    INOUT id           integer,
    OUT r_id           integer,
    OUT date_posted    timestamp,
    OUT po_number      text,
    OUT rr_number      text,
    OUT supplier_name  text,
    OUT tin_no         text,
    OUT invoice_no     text,
    OUT product_id     integer,
    OUT item_code      text,
    OUT item_name      text,
    OUT quantity       numeric,
    OUT unit_name      text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT d.id, r.id, coalesce(r.date, r.date_filed), coalesce(o.number, ''),
           coalesce(r.number, ''), coalesce(s.name, ''), coalesce(s.tin, ''),
           coalesce(r.invoice_no, ''), d.product_id, coalesce(p.code, ''),
           coalesce(nullif(p.name, ''), d.product_name, ''), d.quantity,
           coalesce(nullif(d.unit_name, ''), u.name, '')
    FROM syba_receivingdetail d
    JOIN syba_receiving r ON r.id = d.receiving_id
    LEFT JOIN syba_purchaseorder o ON o.id = r.purchase_order_id
    LEFT JOIN supplier s ON s.id = r.supplier_id
    LEFT JOIN syba_product p ON p.id = d.product_id
    LEFT JOIN unit u ON u.id = p.unit_id
    WHERE d.id = p_id;
END
$$;

-- syBa_spReceivingDetailInsertUpdateSingleItem: id 0 inserts and returns the new id; any other
-- id updates that line. rows_affected is 0 when no line has the id.
DROP FUNCTION IF EXISTS syba_spreceivingdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spreceivingdetailinsertupdatesingleitem(
    receiving_id              integer,
    purchase_order_detail_id  integer,
    product_id                integer,
    quantity                  numeric,
    price                     numeric,
    unit_name                 text,
    product_name              text,
    expire_date               timestamp,
    remarks                   text,
    INOUT id                  integer,
    user_id                   integer,
    OUT rows_affected         integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO syba_receivingdetail AS d (receiving_id, purchase_order_detail_id,
                                               product_id, quantity, price, unit_name,
                                               product_name, expire_date, remarks, user_id)
        VALUES (receiving_id, purchase_order_detail_id, product_id, quantity, price, unit_name,
                product_name, expire_date, remarks, user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE syba_receivingdetail AS d
        SET receiving_id = receiving_id, purchase_order_detail_id = purchase_order_detail_id,
            product_id = product_id, quantity = quantity, price = price, unit_name = unit_name,
            product_name = product_name, expire_date = expire_date, remarks = remarks,
            user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spReceivingDetailDeleteSingleItem: deletes the line; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_spreceivingdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spreceivingdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM syba_receivingdetail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
