-- Barcodes of received material (ReceiptsMaterialBarcodeDB), one row per labelled pack of a
-- receiving line (420_receiving.sql). The table keeps the name the DAL's own SQL text uses
-- (syBa_ReceiptsMaterialBarcode). A barcode reads its receiving report's number and IED number,
-- the report's purchase order number (320) and supplier (620, through optional_lookup_text of
-- 005: that file loads after this one), the product's code (206 product_lookup), the item's name
-- and unit as the receiving line keeps them (else the product's) and the quantity reserved of its
-- receiving line (issuance_reservation, 220; reservations not disabled). No table in database/
-- holds a PO batch number: po_batch_no reads ''.

CREATE TABLE IF NOT EXISTS syba_receiptsmaterialbarcode (
    id                   serial PRIMARY KEY,
    date                 timestamp NOT NULL DEFAULT now(),
    receiving_detail_id  integer NOT NULL DEFAULT 0,
    number               text,
    generated_by         text,
    generated_date       timestamp,
    generated_remarks    text,
    expiry_date          timestamp,
    date_manufactured    timestamp,
    pack_no              integer NOT NULL DEFAULT 0,
    quantity             integer NOT NULL DEFAULT 0,
    packaging            integer NOT NULL DEFAULT 0,
    generate_code        text,
    serial_no            text,
    disable              boolean NOT NULL DEFAULT false,
    user_id              integer NOT NULL DEFAULT 0
);

-- The columns ReceiptsMaterialBarcodeDB.FillDataRecord reads, with the barcode's date (filter
-- only) last.
DROP VIEW IF EXISTS receipts_material_barcode_list CASCADE;
CREATE VIEW receipts_material_barcode_list AS
SELECT b.id, b.number, b.expiry_date, b.date_manufactured, b.pack_no,
       coalesce((SELECT sum(x.quantity) FROM issuance_reservation x
                 WHERE x.receiving_detail_id = b.receiving_detail_id
                   AND b.receiving_detail_id <> 0 AND NOT x.disable),
                0)::integer AS reserved_qty,
       b.packaging, coalesce(b.generate_code, '') AS generated_code,
       coalesce(d.product_id, 0) AS product_id, b.receiving_detail_id,
       coalesce(r.number, '') AS rr_no, coalesce(o.number, '') AS po_no,
       optional_lookup_text('supplier', 'name', r.supplier_id) AS supplier,
       p.code AS item_code, coalesce(nullif(d.product_name, ''), p.name) AS item_name,
       b.quantity AS inventory_qty, coalesce(nullif(d.unit_name, ''), p.unit_name) AS unit_name,
       r.ied_no, coalesce(b.serial_no, '') AS serial_no, ''::text AS po_batch_no, b.date
FROM syba_receiptsmaterialbarcode b
LEFT JOIN syba_receivingdetail d ON d.id = b.receiving_detail_id
LEFT JOIN syba_receiving r ON r.id = d.receiving_id
LEFT JOIN syba_purchaseorder o ON o.id = r.purchase_order_id
CROSS JOIN LATERAL product_lookup(coalesce(d.product_id, 0)) p;

-- syBa_spReceiptsMaterialBarcodeSelectSingleItem: the barcode with the given id.
DROP FUNCTION IF EXISTS syba_spreceiptsmaterialbarcodeselectsingleitem CASCADE;
CREATE FUNCTION syba_spreceiptsmaterialbarcodeselectsingleitem(
    INOUT id                 integer,
    OUT number               text,
    OUT expiry_date          timestamp,
    OUT date_manufactured    timestamp,
    OUT pack_no              integer,
    OUT reserved_qty         integer,
    OUT packaging            integer,
    OUT generated_code       text,
    OUT product_id           integer,
    OUT receiving_detail_id  integer,
    OUT rr_no                text,
    OUT po_no                text,
    OUT supplier             text,
    OUT item_code            text,
    OUT item_name            text,
    OUT inventory_qty        integer,
    OUT unit_name            text,
    OUT ied_no               text,
    OUT serial_no            text,
    OUT po_batch_no          text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.id, v.number, v.expiry_date, v.date_manufactured, v.pack_no, v.reserved_qty,
           v.packaging, v.generated_code, v.product_id, v.receiving_detail_id, v.rr_no, v.po_no,
           v.supplier, v.item_code, v.item_name, v.inventory_qty, v.unit_name, v.ied_no,
           v.serial_no, v.po_batch_no
    FROM receipts_material_barcode_list v
    WHERE v.id = p_id;
END
$$;

-- syBa_spReceiptsMaterialBarcodeItemSelectSingleItem: the same barcode with its item's details
-- (the row above carries them).
DROP FUNCTION IF EXISTS syba_spreceiptsmaterialbarcodeitemselectsingleitem CASCADE;
CREATE FUNCTION syba_spreceiptsmaterialbarcodeitemselectsingleitem(
    INOUT id                 integer,
    OUT number               text,
    OUT expiry_date          timestamp,
    OUT date_manufactured    timestamp,
    OUT pack_no              integer,
    OUT reserved_qty         integer,
    OUT packaging            integer,
    OUT generated_code       text,
    OUT product_id           integer,
    OUT receiving_detail_id  integer,
    OUT rr_no                text,
    OUT po_no                text,
    OUT supplier             text,
    OUT item_code            text,
    OUT item_name            text,
    OUT inventory_qty        integer,
    OUT unit_name            text,
    OUT ied_no               text,
    OUT serial_no            text,
    OUT po_batch_no          text)
RETURNS SETOF record
LANGUAGE sql AS $$
    SELECT * FROM syba_spreceiptsmaterialbarcodeselectsingleitem(id);
$$;

-- syBa_spReceiptsMaterialBarcodeSearchList: barcodes made within start_date..end_date (days,
-- both ends included; either left out or 1753-01-01 (SQL Server's smallest date, which the DAL
-- sends for a date not set) = open); is_assigned keeps only those with a generated code.
-- With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spreceiptsmaterialbarcodesearchlist CASCADE;
CREATE FUNCTION syba_spreceiptsmaterialbarcodesearchlist(
    INOUT record_count       integer DEFAULT NULL,
    start_date               timestamp DEFAULT NULL,
    end_date                 timestamp DEFAULT NULL,
    is_assigned              boolean DEFAULT false,
    OUT id                   integer,
    OUT number               text,
    OUT expiry_date          timestamp,
    OUT date_manufactured    timestamp,
    OUT pack_no              integer,
    OUT reserved_qty         integer,
    OUT packaging            integer,
    OUT generated_code       text,
    OUT product_id           integer,
    OUT receiving_detail_id  integer,
    OUT rr_no                text,
    OUT po_no                text,
    OUT supplier             text,
    OUT item_code            text,
    OUT item_name            text,
    OUT inventory_qty        integer,
    OUT unit_name            text,
    OUT ied_no               text,
    OUT serial_no            text,
    OUT po_batch_no          text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_start date := nullif(start_date, TIMESTAMP '1753-01-01')::date;
    p_end date := nullif(end_date, TIMESTAMP '1753-01-01')::date;
    p_assigned boolean := coalesce(is_assigned, false);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::text, NULL::timestamp, NULL::timestamp,
               NULL::integer, NULL::integer, NULL::integer, NULL::text, NULL::integer,
               NULL::integer, NULL::text, NULL::text, NULL::text, NULL::text, NULL::text,
               NULL::integer, NULL::text, NULL::text, NULL::text, NULL::text
        FROM receipts_material_barcode_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
          AND (NOT p_assigned OR v.generated_code <> '');
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.id, v.number, v.expiry_date, v.date_manufactured, v.pack_no,
               v.reserved_qty, v.packaging, v.generated_code, v.product_id,
               v.receiving_detail_id, v.rr_no, v.po_no, v.supplier, v.item_code, v.item_name,
               v.inventory_qty, v.unit_name, v.ied_no, v.serial_no, v.po_batch_no
        FROM receipts_material_barcode_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
          AND (NOT p_assigned OR v.generated_code <> '')
        ORDER BY v.date, v.id;
    END IF;
END
$$;

-- syBa_spReceiptsMaterialBarcodeInsertUpdateSingleItem: id 0 inserts and returns the new id; any
-- other id updates that barcode. rows_affected is 0 when no barcode has the id.
DROP FUNCTION IF EXISTS syba_spreceiptsmaterialbarcodeinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spreceiptsmaterialbarcodeinsertupdatesingleitem(
    receiving_detail_id  integer,
    number               text,
    generated_by         text,
    generated_date       timestamp,
    generated_remarks    text,
    expiry_date          timestamp,
    date_manufactured    timestamp,
    pack_no              integer,
    quantity             integer,
    packaging            integer,
    generate_code        text,
    serial_no            text,
    INOUT id             integer,
    user_id              integer,
    OUT rows_affected    integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO syba_receiptsmaterialbarcode AS b (receiving_detail_id, number, generated_by,
                                                       generated_date, generated_remarks,
                                                       expiry_date, date_manufactured, pack_no,
                                                       quantity, packaging, generate_code,
                                                       serial_no, user_id)
        VALUES (receiving_detail_id, number, generated_by, generated_date, generated_remarks,
                expiry_date, date_manufactured, pack_no, quantity, packaging, generate_code,
                serial_no, user_id)
        RETURNING b.id INTO id;
    ELSE
        UPDATE syba_receiptsmaterialbarcode AS b
        SET receiving_detail_id = receiving_detail_id, number = number,
            generated_by = generated_by, generated_date = generated_date,
            generated_remarks = generated_remarks, expiry_date = expiry_date,
            date_manufactured = date_manufactured, pack_no = pack_no, quantity = quantity,
            packaging = packaging, generate_code = generate_code, serial_no = serial_no,
            user_id = user_id
        WHERE b.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spReceiptsMaterialBarcodeDeleteSingleItem: deletes the barcode; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spreceiptsmaterialbarcodedeletesingleitem CASCADE;
CREATE FUNCTION syba_spreceiptsmaterialbarcodedeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM syba_receiptsmaterialbarcode AS b WHERE b.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
