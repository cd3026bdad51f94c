-- ReceiptsDB's inventory and report calls: inspection monitoring, non-inventory receipts, the
-- monthly inventory tracking (and the beginning entries made from it), items to reorder, the
-- receipts summary, the inventory movements, and the receiving and issuance reports. Stock moves
-- as 940's product_movements counts it; a product is non-inventory when its inventory category
-- (201, the product's inventory_type_id) is not inventoriable.

-- syBa_spReceiptsMaterialInspectionMonitoringSearchList: the receiving lines (not disabled) of
-- reports dated start_date to end_date (whole days; NULL = open), each with its latest inspection
-- (status and recommendation '' while none), its report's purchase order and supplier, the
-- product's code and name (else the line's) and the unit; the inventory quantity is the
-- received one. prepared_by_name is the inspection's preparer.
DROP FUNCTION IF EXISTS syba_spreceiptsmaterialinspectionmonitoringsearchlist CASCADE;
CREATE FUNCTION syba_spreceiptsmaterialinspectionmonitoringsearchlist(
    start_date                 timestamp DEFAULT NULL,
    end_date                   timestamp DEFAULT NULL,
    OUT receiving_id           integer,
    OUT receiving_detail_id    integer,
    OUT status                 text,
    OUT remarks                text,
    OUT date                   timestamp,
    OUT rr_no                  text,
    OUT po_no                  text,
    OUT supplier               text,
    OUT item_code              text,
    OUT item_name              text,
    OUT purchase_qty           numeric,
    OUT purchase_unit          text,
    OUT inventory_qty          numeric,
    OUT inventory_unit         text,
    OUT inspection             text,
    OUT prepared_by_name       text,
    OUT inspection_time_limit  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_start date := start_date::date;
    p_end date := end_date::date;
BEGIN
    RETURN QUERY
    SELECT r.id, d.id, coalesce(i.status, ''), coalesce(i.remarks, ''),
           coalesce(r.date, r.date_filed), coalesce(r.number, ''), coalesce(o.number, ''),
           coalesce(s.name, ''), coalesce(p.code, ''), coalesce(nullif(p.name, ''), d.product_name, ''),
           d.quantity, coalesce(nullif(d.unit_name, ''), u.name, ''), d.quantity,
           coalesce(u.name, nullif(d.unit_name, ''), ''), coalesce(i.recommendation, ''),
           coalesce(concat_ws(' ', nullif(e.first_name, ''), nullif(e.middle_name, ''), nullif(e.last_name, '')), ''),
           coalesce(d.inspection_time_limit, '')
    FROM syba_receivingdetail d
    JOIN syba_receiving r ON r.id = d.receiving_id
    LEFT JOIN syba_purchaseorder o ON o.id = r.purchase_order_id
    LEFT JOIN supplier s ON s.id = r.supplier_id
    LEFT JOIN syba_product p ON p.id = d.product_id
    LEFT JOIN unit u ON u.id = p.unit_id
    LEFT JOIN LATERAL (SELECT m.status, m.remarks, m.recommendation, m.prepared_by_id
                       FROM syba_receiptsmaterialsinspection m
                       WHERE m.receiving_detail_id = d.id AND m.disable = 0
                       ORDER BY m.id DESC LIMIT 1) i ON true
    LEFT JOIN personnel e ON e.id = i.prepared_by_id
    WHERE NOT d.disable AND NOT r.disable
      AND (p_start IS NULL OR coalesce(r.date, r.date_filed) >= p_start)
      AND (p_end IS NULL OR coalesce(r.date, r.date_filed) < p_end + 1)
    ORDER BY coalesce(r.date, r.date_filed), r.id, d.id;
END
$$;

-- syBa_GetListNonInventoryItems: the receiving lines (not disabled, of reports neither disabled
-- nor cancelled) of non-inventory products, newest first. ReceiptsDB calls it as a batch, which
-- on SQL Server does not hand the batch's start_date and end_date on to the procedure: they are
-- taken and narrow nothing.
DROP FUNCTION IF EXISTS syba_getlistnoninventoryitems CASCADE;
CREATE FUNCTION syba_getlistnoninventoryitems(
    start_date               timestamp DEFAULT NULL,
    end_date                 timestamp DEFAULT NULL,
    OUT receiving_id         integer,
    OUT receiving_detail_id  integer,
    OUT remarks              text,
    OUT date                 timestamp,
    OUT rr_no                text,
    OUT item_code            text,
    OUT purchase_qty         integer,
    OUT purchase_unit        text)
RETURNS SETOF record
LANGUAGE sql STABLE AS $$
    SELECT r.id, d.id, coalesce(d.remarks, ''), coalesce(r.date, r.date_filed),
           coalesce(r.number, ''), coalesce(p.code, ''), round(d.quantity)::integer,
           coalesce(nullif(d.unit_name, ''), u.name, '')
    FROM syba_receivingdetail d
    JOIN syba_receiving r ON r.id = d.receiving_id
    JOIN syba_product p ON p.id = d.product_id
    JOIN inventory_category c ON c.id = p.inventory_type_id
    LEFT JOIN unit u ON u.id = p.unit_id
    WHERE NOT c.is_inventoriable
      AND NOT d.disable AND NOT r.disable AND coalesce(r.cancelled_by, '') = ''
    ORDER BY coalesce(r.date, r.date_filed) DESC, r.id DESC, d.id;
$$;

-- inventory_tracking: per product (not disabled), the month p_start to p_end. Beginning: the
-- beginning entry of p_start's year and month (syba_productbeginningentry, month written in full
-- as ReceiptsDB sends it, e.g. March) when there is one, else the product's beginning quantity
-- plus what moved before p_start, at its unit cost. Received at the lines' prices; returns to
-- supplier at the received unit cost (else the beginning one); what is available for issuance
-- costs its average, and issuances, returns to warehouse, sales and the ending are valued at
-- it. No production is recorded in this schema: finished goods are 0. id is the beginning
-- entry's (0 when none).
-- The row of the inventory tracking, in the columns ReceiptsDB.FillReceiptsInventoryDataRecord
-- reads.
DROP TYPE IF EXISTS inventory_tracking_row CASCADE;
CREATE TYPE inventory_tracking_row AS (
    id                               integer,
    "ProductId"                      integer,
    "ProductCode"                    text,
    "ProductUnit"                    text,
    "BeginningQty"                   numeric,
    "BeginningUnitCost"              numeric,
    "BeginningTotalCost"             numeric,
    "ReceivedQty"                    numeric,
    "ReceivedUnitCost"               numeric,
    "ReceivedTotalCost"              numeric,
    "ReturnToSupplierQty"            numeric,
    "ReturnToSupplierTotalCost"      numeric,
    "NetPurchaseQty"                 numeric,
    "NetPurchaseTotalCost"           numeric,
    "AvailableForIssuanceQty"        numeric,
    "AvailableForIssuanceUnitCost"   numeric,
    "AvailableForIssuanceTotalCost"  numeric,
    "IssuanceQty"                    numeric,
    "IssuanceTotalCost"              numeric,
    "ReturnToWarehouseQty"           numeric,
    "ReturnToWarehouseTotalCost"     numeric,
    "NetIssuanceQty"                 numeric,
    "NetIssuanceTotalCost"           numeric,
    "EndingQty"                      numeric,
    "EndingUnitCost"                 numeric,
    "EndingTotalCost"                numeric,
    "SalesQty"                       numeric,
    "SalesUnitCost"                  numeric,
    "SalesTotalCost"                 numeric,
    "FgQty"                          numeric,
    "FgUnitCost"                     numeric,
    "FgTotalCost"                    numeric);

DROP FUNCTION IF EXISTS inventory_tracking CASCADE;
CREATE FUNCTION inventory_tracking(
    p_start  date,
    p_end    date)
RETURNS SETOF inventory_tracking_row
LANGUAGE sql STABLE AS $$
    SELECT a.entry_id, a.product_id, a.code, a.unit,
           a.beg_qty, a.beg_unit, a.beg_total,
           a.rec_qty, a.rec_unit, a.rec_total,
           a.ret_qty, a.ret_total,
           a.rec_qty - a.ret_qty, a.rec_total - a.ret_total,
           a.avl_qty, a.avl_unit, a.avl_total,
           a.iss_qty, round(a.iss_qty * a.avl_unit, 2),
           a.rtw_qty, round(a.rtw_qty * a.avl_unit, 2),
           a.iss_qty - a.rtw_qty, round((a.iss_qty - a.rtw_qty) * a.avl_unit, 2),
           a.avl_qty - a.iss_qty + a.rtw_qty - a.sal_qty, a.avl_unit,
           round((a.avl_qty - a.iss_qty + a.rtw_qty - a.sal_qty) * a.avl_unit, 2),
           a.sal_qty, a.avl_unit, round(a.sal_qty * a.avl_unit, 2),
           0::numeric, 0::numeric, 0::numeric
    FROM (SELECT b.*,
                 b.beg_qty + b.rec_qty - b.ret_qty AS avl_qty,
                 b.beg_total + b.rec_total - b.ret_total AS avl_total,
                 coalesce(round((b.beg_total + b.rec_total - b.ret_total)
                                / nullif(b.beg_qty + b.rec_qty - b.ret_qty, 0), 4),
                          b.beg_unit) AS avl_unit
          FROM (SELECT c.*,
                       round(c.ret_qty * coalesce(c.rec_unit_or_null, c.beg_unit), 2) AS ret_total,
                       coalesce(c.rec_unit_or_null, 0) AS rec_unit
                FROM (SELECT p.id AS product_id, coalesce(p.code, '') AS code,
                             coalesce(u.name, '') AS unit, coalesce(e.id, 0) AS entry_id,
                             coalesce(e.beginning_qty,
                                      p.beginning_qty + coalesce(f.received_qty, 0)
                                      - coalesce(f.return_qty, 0) - coalesce(f.issued_qty, 0)
                                      + coalesce(f.return_to_warehouse_qty, 0)
                                      - coalesce(f.sales_qty, 0)) AS beg_qty,
                             coalesce(e.beginning_unit_cost, p.unit_cost) AS beg_unit,
                             coalesce(e.beginning_total_cost,
                                      round((p.beginning_qty + coalesce(f.received_qty, 0)
                                             - coalesce(f.return_qty, 0) - coalesce(f.issued_qty, 0)
                                             + coalesce(f.return_to_warehouse_qty, 0)
                                             - coalesce(f.sales_qty, 0)) * p.unit_cost, 2)) AS beg_total,
                             coalesce(m.received_qty, 0) AS rec_qty,
                             coalesce(m.received_cost, 0) AS rec_total,
                             round(m.received_cost / nullif(m.received_qty, 0), 4) AS rec_unit_or_null,
                             coalesce(m.return_qty, 0) AS ret_qty,
                             coalesce(m.issued_qty, 0) AS iss_qty,
                             coalesce(m.return_to_warehouse_qty, 0) AS rtw_qty,
                             coalesce(m.sales_qty, 0) AS sal_qty
                      FROM syba_product p
                      LEFT JOIN unit u ON u.id = p.unit_id
                      LEFT JOIN LATERAL (SELECT x.id, x.beginning_qty, x.beginning_unit_cost,
                                                x.beginning_total_cost
                                         FROM syba_productbeginningentry x
                                         WHERE x.product_id = p.id AND NOT x.disable
                                           AND x.ref_year = extract(year FROM p_start)::integer
                                           AND x.ref_month = to_char(p_start, 'FMMonth')
                                         ORDER BY x.id DESC LIMIT 1) e ON true
                      LEFT JOIN product_movements(NULL, p_start - 1) f ON f.product_id = p.id
                      LEFT JOIN product_movements(p_start, p_end) m ON m.product_id = p.id
                      WHERE NOT p.disable) c) b) a
    ORDER BY a.code, a.product_id;
$$;

-- syBa_spGetInventoryTrackingSearchList: the inventory tracking of start_date to end_date.
DROP FUNCTION IF EXISTS syba_spgetinventorytrackingsearchlist CASCADE;
CREATE FUNCTION syba_spgetinventorytrackingsearchlist(
    start_date  timestamp,
    end_date    timestamp)
RETURNS SETOF inventory_tracking_row
LANGUAGE sql STABLE AS $$
    SELECT * FROM inventory_tracking(start_date::date, end_date::date);
$$;

-- save_beginning_entry: writes one product's figures as its beginning entry of p_year and
-- p_month (updating the entry there is, else adding one); the item is "code - name".
DROP FUNCTION IF EXISTS save_beginning_entry CASCADE;
CREATE FUNCTION save_beginning_entry(
    p_year   integer,
    p_month  text,
    t        inventory_tracking_row)
RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    p_item text;
BEGIN
    SELECT coalesce(p.code, '') || ' - ' || coalesce(p.name, '') INTO p_item
    FROM syba_product p WHERE p.id = t."ProductId";
    UPDATE syba_productbeginningentry AS e
    SET item_codeanddescription = p_item, beginning_qty = t."BeginningQty",
        beginning_unit_cost = t."BeginningUnitCost", beginning_total_cost = t."BeginningTotalCost",
        received_qty = t."ReceivedQty", received_unit_cost = t."ReceivedUnitCost",
        received_total_cost = t."ReceivedTotalCost", return_qty = t."ReturnToSupplierQty",
        return_total_cost = t."ReturnToSupplierTotalCost", net_purchase_qty = t."NetPurchaseQty",
        net_purchase_total_cost = t."NetPurchaseTotalCost",
        available_issuance_qty = t."AvailableForIssuanceQty",
        available_issuance_unit_cost = t."AvailableForIssuanceUnitCost",
        available_issuance_total_cost = t."AvailableForIssuanceTotalCost",
        issued_qty = t."IssuanceQty", issued_unit_cost = t."AvailableForIssuanceUnitCost",
        issued_total_cost = t."IssuanceTotalCost",
        return_to_warehouse_qty = t."ReturnToWarehouseQty",
        return_to_warehouse_unit_cost = t."AvailableForIssuanceUnitCost",
        return_to_warehouse_total_cost = t."ReturnToWarehouseTotalCost",
        net_issuance_qty = t."NetIssuanceQty", net_issuance_total_cost = t."NetIssuanceTotalCost",
        sales_qty = t."SalesQty", sales_unit_cost = t."SalesUnitCost",
        sales_total_cost = t."SalesTotalCost", ending_qty = t."EndingQty",
        ending_unit_cost = t."EndingUnitCost", ending_total_cost = t."EndingTotalCost",
        fg_qty = t."FgQty", fg_unit_cost = t."FgUnitCost", fg_total_cost = t."FgTotalCost"
    WHERE e.product_id = t."ProductId" AND e.ref_year = p_year AND e.ref_month = p_month
      AND NOT e.disable;
    IF NOT FOUND THEN
        INSERT INTO syba_productbeginningentry (
            product_id, ref_year, ref_month, item_codeanddescription, beginning_qty,
            beginning_unit_cost, beginning_total_cost, received_qty, received_unit_cost,
            received_total_cost, return_qty, return_total_cost, net_purchase_qty,
            net_purchase_total_cost, available_issuance_qty, available_issuance_unit_cost,
            available_issuance_total_cost, issued_qty, issued_unit_cost, issued_total_cost,
            return_to_warehouse_qty, return_to_warehouse_unit_cost,
            return_to_warehouse_total_cost, net_issuance_qty, net_issuance_total_cost, sales_qty,
            sales_unit_cost, sales_total_cost, ending_qty, ending_unit_cost, ending_total_cost,
            fg_qty, fg_unit_cost, fg_total_cost, remarks)
        VALUES (
            t."ProductId", p_year, p_month, p_item, t."BeginningQty", t."BeginningUnitCost",
            t."BeginningTotalCost", t."ReceivedQty", t."ReceivedUnitCost", t."ReceivedTotalCost",
            t."ReturnToSupplierQty", t."ReturnToSupplierTotalCost", t."NetPurchaseQty",
            t."NetPurchaseTotalCost", t."AvailableForIssuanceQty",
            t."AvailableForIssuanceUnitCost", t."AvailableForIssuanceTotalCost", t."IssuanceQty",
            t."AvailableForIssuanceUnitCost", t."IssuanceTotalCost", t."ReturnToWarehouseQty",
            t."AvailableForIssuanceUnitCost", t."ReturnToWarehouseTotalCost", t."NetIssuanceQty",
            t."NetIssuanceTotalCost", t."SalesQty", t."SalesUnitCost", t."SalesTotalCost",
            t."EndingQty", t."EndingUnitCost", t."EndingTotalCost", t."FgQty", t."FgUnitCost",
            t."FgTotalCost", '');
    END IF;
END
$$;

-- syBa_spGetInventoryTrackingInsertUpdateSelectSingleItemForBeginning: the inventory tracking of
-- start_date to end_date; with is_insert_to_beginning, each product's ending also becomes its
-- beginning entry of the month after end_date (beginning quantity, unit and total cost).
DROP FUNCTION IF EXISTS syba_spgetinventorytrackinginsertupdateselectsingleitemforbeginning CASCADE;
CREATE FUNCTION syba_spgetinventorytrackinginsertupdateselectsingleitemforbeginning(
    start_date              timestamp,
    end_date                timestamp,
    is_insert_to_beginning  boolean DEFAULT false)
RETURNS SETOF inventory_tracking_row
LANGUAGE plpgsql AS $$
DECLARE
    p_next date := end_date::date + 1;
    p_row inventory_tracking_row;
    p_beginning inventory_tracking_row;
BEGIN
    FOR p_row IN SELECT * FROM inventory_tracking(start_date::date, end_date::date) LOOP
        IF coalesce(is_insert_to_beginning, false) THEN
            p_beginning := NULL;
            p_beginning."ProductId" := p_row."ProductId";
            p_beginning."BeginningQty" := p_row."EndingQty";
            p_beginning."BeginningUnitCost" := p_row."EndingUnitCost";
            p_beginning."BeginningTotalCost" := p_row."EndingTotalCost";
            p_beginning."ReceivedQty" := 0; p_beginning."ReceivedUnitCost" := 0;
            p_beginning."ReceivedTotalCost" := 0; p_beginning."ReturnToSupplierQty" := 0;
            p_beginning."ReturnToSupplierTotalCost" := 0; p_beginning."NetPurchaseQty" := 0;
            p_beginning."NetPurchaseTotalCost" := 0;
            p_beginning."AvailableForIssuanceQty" := p_row."EndingQty";
            p_beginning."AvailableForIssuanceUnitCost" := p_row."EndingUnitCost";
            p_beginning."AvailableForIssuanceTotalCost" := p_row."EndingTotalCost";
            p_beginning."IssuanceQty" := 0; p_beginning."IssuanceTotalCost" := 0;
            p_beginning."ReturnToWarehouseQty" := 0; p_beginning."ReturnToWarehouseTotalCost" := 0;
            p_beginning."NetIssuanceQty" := 0; p_beginning."NetIssuanceTotalCost" := 0;
            p_beginning."EndingQty" := p_row."EndingQty";
            p_beginning."EndingUnitCost" := p_row."EndingUnitCost";
            p_beginning."EndingTotalCost" := p_row."EndingTotalCost";
            p_beginning."SalesQty" := 0; p_beginning."SalesUnitCost" := 0;
            p_beginning."SalesTotalCost" := 0; p_beginning."FgQty" := 0;
            p_beginning."FgUnitCost" := 0; p_beginning."FgTotalCost" := 0;
            PERFORM save_beginning_entry(extract(year FROM p_next)::integer,
                                         to_char(p_next, 'FMMonth'), p_beginning);
        END IF;
        RETURN NEXT p_row;
    END LOOP;
END
$$;

-- syBa_spProductBeginningEntryInsertFromReceiptsInventory: keeps the inventory tracking of
-- start_date to end_date as the beginning entries (the month's logs) of start_date's year and
-- month, one per product, replacing the figures of entries already there. rows_affected counts
-- the products.
DROP FUNCTION IF EXISTS syba_spproductbeginningentryinsertfromreceiptsinventory CASCADE;
CREATE FUNCTION syba_spproductbeginningentryinsertfromreceiptsinventory(
    start_date         date,
    end_date           date,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
DECLARE
    p_row inventory_tracking_row;
BEGIN
    rows_affected := 0;
    FOR p_row IN SELECT * FROM inventory_tracking(start_date, end_date) LOOP
        PERFORM save_beginning_entry(extract(year FROM start_date)::integer,
                                     to_char(start_date, 'FMMonth'), p_row);
        rows_affected := rows_affected + 1;
    END LOOP;
END
$$;

-- syBa_GetInventoryItemsForReorderData: the products (not disabled) with a reorder level whose
-- stock on hand is at or below it, with the lowest stock wanted, the buffer and what is in
-- transit (940's product_stock).
DROP FUNCTION IF EXISTS syba_getinventoryitemsforreorderdata CASCADE;
CREATE FUNCTION syba_getinventoryitemsforreorderdata(
    OUT id             integer,
    OUT item_code      text,
    OUT item_name      text,
    OUT reorder_level  numeric,
    OUT minimum_qty    numeric,
    OUT onhand_qty     numeric,
    OUT buffer_qty     numeric,
    OUT git_qty        numeric)
RETURNS SETOF record
LANGUAGE sql STABLE AS $$
    SELECT p.id, coalesce(p.code, ''), coalesce(p.name, ''), p.reorder_level, s.minimum_qty,
           s.onhand_qty, s.buffer_qty, s.git_qty
    FROM syba_product p
    JOIN product_stock s ON s.product_id = p.id
    WHERE NOT p.disable AND p.reorder_level > 0 AND s.onhand_qty <= p.reorder_level
    ORDER BY p.code, p.id;
$$;

-- syBa_spReceiptsInventorySearchList: the received line id (not disabled), as
-- ReceiptsManager keys an inspection, with its latest inspection: the inspection's id, status,
-- remarks, recommendation and signatories (0 and '' while the line is not inspected), the
-- report's number and the product's code and name (else the line's). Names of people come
-- from personnel (205), NULL when there is none.
DROP FUNCTION IF EXISTS syba_spreceiptsinventorysearchlist CASCADE;
CREATE FUNCTION syba_spreceiptsinventorysearchlist(
    INOUT id                 integer,
    OUT receiving_id         integer,
    OUT receiving_detail_id  integer,
    OUT rr_no                text,
    OUT item_code            text,
    OUT item_name            text,
    OUT status               text,
    OUT remarks              text,
    OUT recommendation       text,
    OUT prepared_by_id       integer,
    OUT prepared_by_name     text,
    OUT recommended_by_id    integer,
    OUT recommended_by_name  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_receiving_detail_id integer := id;
BEGIN
    RETURN QUERY
    SELECT coalesce(i.id, 0), d.receiving_id, d.id, coalesce(r.number, ''), coalesce(p.code, ''),
           coalesce(nullif(p.name, ''), d.product_name, ''), coalesce(i.status, ''),
           coalesce(i.remarks, ''), coalesce(i.recommendation, ''),
           coalesce(i.prepared_by_id, 0),
           nullif(concat_ws(' ', nullif(a.first_name, ''), nullif(a.middle_name, ''), nullif(a.last_name, '')), ''),
           coalesce(i.recommended_by_id, 0),
           nullif(concat_ws(' ', nullif(b.first_name, ''), nullif(b.middle_name, ''), nullif(b.last_name, '')), '')
    FROM syba_receivingdetail d
    LEFT JOIN syba_receiving r ON r.id = d.receiving_id
    LEFT JOIN syba_product p ON p.id = d.product_id
    LEFT JOIN LATERAL (SELECT m.* FROM syba_receiptsmaterialsinspection m
                       WHERE m.receiving_detail_id = d.id AND m.disable = 0
                       ORDER BY m.id DESC LIMIT 1) i ON true
    LEFT JOIN personnel a ON a.id = i.prepared_by_id
    LEFT JOIN personnel b ON b.id = i.recommended_by_id
    WHERE d.id = p_receiving_detail_id AND NOT d.disable;
END
$$;

-- inventory_movement: every stock movement of a product, one row per document line: Receiving
-- (received_qty), Return to Supplier (return_qty), Reservation (reserved_qty, job orders'
-- reservations of a received line) and Issuance (issued_qty), with the document's date and
-- number, the other party's name (supplier or department), the purchase order and debit memo
-- numbers of a receipt and the receiving report a line comes from.
DROP VIEW IF EXISTS inventory_movement CASCADE;
CREATE VIEW inventory_movement AS
SELECT d.id, coalesce(r.date, r.date_filed) AS date, d.product_id,
       coalesce(nullif(d.product_name, ''), '') AS line_name, coalesce(s.name, '') AS name,
       coalesce(d.remarks, '') AS remarks, coalesce(r.number, '') AS rr_no,
       coalesce(o.number, '') AS po_no,
       coalesce((SELECT string_agg(m.number, ', ' ORDER BY m.id)
                 FROM purchase_debit_memo_detail md
                 JOIN purchase_debit_memo m ON m.id = md.debit_memo_id
                 WHERE md.receiving_detail_id = d.id AND NOT md.disable AND NOT m.disable), '') AS dm_no,
       ''::text AS reservation_no, ''::text AS joborder_no, ''::text AS issuance_no,
       d.quantity AS received_qty, 0::numeric AS return_qty, 0::numeric AS reserved_qty,
       0::numeric AS issued_qty, 'Receiving'::text AS inventory_data
FROM syba_receivingdetail d
JOIN syba_receiving r ON r.id = d.receiving_id
LEFT JOIN syba_purchaseorder o ON o.id = r.purchase_order_id
LEFT JOIN supplier s ON s.id = r.supplier_id
WHERE NOT d.disable AND NOT r.disable AND coalesce(r.cancelled_by, '') = ''
UNION ALL
SELECT d.id, coalesce(t.date, TIMESTAMP '0001-01-01'), d.product_id, '', coalesce(s.name, ''),
       coalesce(d.remarks, ''), '',
       coalesce(t.purchase_order_no, ''), '', '', '', coalesce(t.number, ''), 0,
       d.used_quantity + d.unused_quantity, 0, 0, 'Return to Supplier'
FROM return_to_supplier_detail d
JOIN return_to_supplier t ON t.id = d.return_to_supplier_id
LEFT JOIN supplier s ON s.id = t.supplier_id
WHERE NOT d.disable AND NOT t.disable AND coalesce(t.cancelled_by, '') = ''
UNION ALL
SELECT v.id, coalesce(v.reservation_date, h.date, h.date_filed, TIMESTAMP '0001-01-01'), d.product_id,
       coalesce(d.product_name, ''), coalesce(v.reserved_by, ''), coalesce(v.remarks, ''),
       coalesce(h.number, ''), '', '', 'RES-' || lpad(v.id::text, 6, '0'),
       v.job_order_id::text, '', 0, 0, v.quantity, 0, 'Reservation'
FROM issuance_reservation v
JOIN syba_receivingdetail d ON d.id = v.receiving_detail_id
LEFT JOIN syba_receiving h ON h.id = d.receiving_id
WHERE NOT v.disable
UNION ALL
SELECT d.id, t.date, d.product_id, '', coalesce(dp.name, ''), coalesce(d.remarks, ''),
       coalesce(d.receiving_number, ''), '', '', '', coalesce(d.jo_machine, ''),
       coalesce(t.number, ''), 0, 0, 0, d.quantity, 'Issuance'
FROM issuance_detail d
JOIN issuance t ON t.id = d.issuance_id
LEFT JOIN department dp ON dp.id = t.department_id
WHERE NOT d.disable AND NOT t.disable;

-- syBa_spReceiptsInventoryDetailSearchList: the stock movements dated start_date to end_date
-- (whole days; NULL = open) of the kind inventory_data (Receiving, Return to Supplier,
-- Reservation or Issuance, any case; NULL or '' = all) and of the products whose code holds
-- item_code (any case; NULL or '' = all), with the product's code, name and unit; name is the
-- other party's.
DROP FUNCTION IF EXISTS syba_spreceiptsinventorydetailsearchlist CASCADE;
CREATE FUNCTION syba_spreceiptsinventorydetailsearchlist(
    start_date          timestamp DEFAULT NULL,
    end_date            timestamp DEFAULT NULL,
    INOUT inventory_data  text DEFAULT NULL,
    INOUT item_code       text DEFAULT NULL,
    OUT id              integer,
    OUT date            timestamp,
    OUT item_name       text,
    OUT unit_name       text,
    OUT name            text,
    OUT remarks         text,
    OUT rr_no           text,
    OUT po_no           text,
    OUT dm_no           text,
    OUT reservation_no  text,
    OUT joborder_no     text,
    OUT issuance_no     text,
    OUT received_qty    numeric,
    OUT return_qty      numeric,
    OUT reserved_qty    numeric,
    OUT issued_qty      numeric)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_start date := start_date::date;
    p_end date := end_date::date;
    p_kind text := nullif($3, '');
    p_code text := nullif($4, '');
BEGIN
    RETURN QUERY
    SELECT m.inventory_data, coalesce(p.code, ''), m.id, m.date,
           coalesce(nullif(p.name, ''), m.line_name), coalesce(u.name, ''), m.name, m.remarks,
           m.rr_no, m.po_no, m.dm_no, m.reservation_no, m.joborder_no, m.issuance_no,
           m.received_qty, m.return_qty, m.reserved_qty, m.issued_qty
    FROM inventory_movement m
    LEFT JOIN syba_product p ON p.id = m.product_id
    LEFT JOIN unit u ON u.id = p.unit_id
    WHERE (p_start IS NULL OR m.date >= p_start)
      AND (p_end IS NULL OR m.date < p_end + 1)
      AND (p_kind IS NULL OR lower(m.inventory_data) = lower(p_kind))
      AND (p_code IS NULL OR p.code ILIKE '%' || p_code || '%')
    ORDER BY m.date, m.inventory_data, m.id;
END
$$;

-- usp_GetReceiptsSummary: each product received (lines of reports neither disabled nor
-- cancelled) with its average cost: what its receipts cost over the quantity received.
DROP FUNCTION IF EXISTS usp_getreceiptssummary CASCADE;
CREATE FUNCTION usp_getreceiptssummary(
    OUT product_code  text,
    OUT product_name  text,
    OUT average_cost  numeric)
RETURNS SETOF record
LANGUAGE sql STABLE AS $$
    SELECT coalesce(p.code, ''), coalesce(p.name, ''),
           round(sum(d.quantity * d.price) / sum(d.quantity), 4)
    FROM syba_receivingdetail d
    JOIN syba_receiving r ON r.id = d.receiving_id
    JOIN syba_product p ON p.id = d.product_id
    WHERE NOT d.disable AND NOT r.disable AND coalesce(r.cancelled_by, '') = ''
    GROUP BY p.id, p.code, p.name
    HAVING sum(d.quantity) <> 0
    ORDER BY p.code, p.id;
$$;

-- syBa_GetListReceivingReport: the receiving lines of reports (neither disabled nor cancelled)
-- dated start_date to end_date (whole days; NULL = open), with the supplier, purchase order,
-- product code and unit, and what remains of each line: received less issued from it (220).
DROP FUNCTION IF EXISTS syba_getlistreceivingreport CASCADE;
CREATE FUNCTION syba_getlistreceivingreport(
    start_date            timestamp DEFAULT NULL,
    end_date              timestamp DEFAULT NULL,
    OUT date              timestamp,
    OUT supplier_name     text,
    OUT rr_no             text,
    OUT po_no             text,
    OUT code              text,
    OUT unit              text,
    OUT quantity          numeric,
    OUT remaining_stocks  numeric)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_start date := start_date::date;
    p_end date := end_date::date;
BEGIN
    RETURN QUERY
    SELECT coalesce(r.date, r.date_filed), coalesce(s.name, ''), coalesce(r.number, ''),
           coalesce(o.number, ''), coalesce(p.code, ''),
           coalesce(nullif(d.unit_name, ''), u.name, ''), d.quantity,
           d.quantity - coalesce((SELECT sum(i.quantity) FROM issuance_detail i
                                  JOIN issuance h ON h.id = i.issuance_id
                                  WHERE i.receiving_detail_id = d.id AND NOT i.disable
                                    AND NOT h.disable), 0)
    FROM syba_receivingdetail d
    JOIN syba_receiving r ON r.id = d.receiving_id
    LEFT JOIN syba_purchaseorder o ON o.id = r.purchase_order_id
    LEFT JOIN supplier s ON s.id = r.supplier_id
    LEFT JOIN syba_product p ON p.id = d.product_id
    LEFT JOIN unit u ON u.id = p.unit_id
    WHERE NOT d.disable AND NOT r.disable AND coalesce(r.cancelled_by, '') = ''
      AND (p_start IS NULL OR coalesce(r.date, r.date_filed) >= p_start)
      AND (p_end IS NULL OR coalesce(r.date, r.date_filed) < p_end + 1)
    ORDER BY coalesce(r.date, r.date_filed), r.id, d.id;
END
$$;

-- syBa_GetListIssuanceReport: the issuance lines (not disabled) of issuances dated start_date to
-- end_date (whole days; NULL = open) charged to the department named project_by_name (any case;
-- NULL or '' = all; no project table exists, the issuance's department stands for it), with
-- the product's code and unit, what the department's material requests (210) asked of the
-- product and how much of that is still to be issued.
DROP FUNCTION IF EXISTS syba_getlistissuancereport CASCADE;
CREATE FUNCTION syba_getlistissuancereport(
    start_date            timestamp DEFAULT NULL,
    end_date              timestamp DEFAULT NULL,
    INOUT project_by_name text DEFAULT NULL,
    OUT date              timestamp,
    OUT number            text,
    OUT code              text,
    OUT quantity          numeric,
    OUT unit              text,
    OUT qty_material_req  numeric,
    OUT qty_ongoing_req   numeric)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_start date := start_date::date;
    p_end date := end_date::date;
    p_project text := nullif($3, '');
BEGIN
    RETURN QUERY
    SELECT coalesce(dp.name, ''), t.date, coalesce(t.number, ''), coalesce(p.code, ''), d.quantity,
           coalesce(u.name, ''), q.requested, greatest(q.requested - q.issued, 0)
    FROM issuance_detail d
    JOIN issuance t ON t.id = d.issuance_id
    LEFT JOIN department dp ON dp.id = t.department_id
    LEFT JOIN syba_product p ON p.id = d.product_id
    LEFT JOIN unit u ON u.id = p.unit_id
    CROSS JOIN LATERAL (
        SELECT coalesce((SELECT sum(l.quantity) FROM material_request_detail l
                         JOIN material_request h ON h.id = l.material_request_id
                         WHERE l.product_id = d.product_id AND h.department_id = t.department_id
                           AND NOT l.disable AND NOT h.disable), 0) AS requested,
               coalesce((SELECT sum(l.quantity) FROM issuance_detail l
                         JOIN issuance h ON h.id = l.issuance_id
                         WHERE l.product_id = d.product_id AND h.department_id = t.department_id
                           AND NOT l.disable AND NOT h.disable), 0) AS issued) q
    WHERE NOT d.disable AND NOT t.disable
      AND (p_start IS NULL OR t.date >= p_start)
      AND (p_end IS NULL OR t.date < p_end + 1)
      AND (p_project IS NULL OR lower(dp.name) = lower(p_project))
    ORDER BY t.date, t.id, d.id;
END
$$;
