-- PurchasingItemDetailDB's browse of purchase request lines for an order, and
-- ProductItemHistoryDataDB's histories and viewers, from the purchase requests (440), canvass
-- quotes (103), purchase orders (320), receiving lines (420), issuances (220), RSM (820),
-- suppliers (620), personnel (205), products (305) and units (603). What a request line has been
-- ordered is the quantity of the order lines (not disabled) that name it; what an order line has
-- received is 320's purchase_order_detail_received.

-- purchase_request_line: each purchase request line (not disabled) with its request, product,
-- unit, supplier (the canvass quote's, else the request's), the quote's currency, what orders
-- took of it and what those order lines received. An undated request reads 0001-01-01.
DROP VIEW IF EXISTS purchase_request_line CASCADE;
CREATE VIEW purchase_request_line AS
SELECT d.id, d.purchase_request_id, coalesce(h.date, DATE '0001-01-01')::timestamp AS date,
       coalesce(h.date_required, h.date, DATE '0001-01-01')::timestamp AS date_required, coalesce(h.number, '') AS number,
       h.requested_by_id, h.checked_by_id, h.approved_by_id, coalesce(h.payment_terms, '') AS payment_terms,
       coalesce(h.browse_btn_from, '') AS browse_btn_from, h.post,
       coalesce(h.cancelled_by, '') <> '' AS cancelled,
       d.product_id, coalesce(p.code, '') AS product_code,
       coalesce(nullif(p.name, ''), d.product_name, '') AS product_name,
       coalesce(u.name, '') AS unit_name, d.quantity, d.is_close,
       coalesce(d.closed_by, '') AS closed_by, coalesce(d.closed_remarks, '') AS closed_remarks,
       d.rsm_detail_ref_id, d.canvass_detail_supplier_id,
       coalesce(q.supplier_id, h.supplier_id) AS supplier_id,
       coalesce(s.name, '') AS supplier_name, coalesce(q.currency_id, 0) AS currency_id,
       coalesce(o.ordered, 0) AS po_quantity, coalesce(o.received, 0) AS rr_quantity
FROM syba_purchaserequestdetail d
JOIN syba_purchaserequest h ON h.id = d.purchase_request_id
LEFT JOIN syba_product p ON p.id = d.product_id
LEFT JOIN unit u ON u.id = coalesce(nullif(d.unit_id, 0), p.unit_id)
LEFT JOIN canvass_detail_supplier q ON q.id = d.canvass_detail_supplier_id
LEFT JOIN supplier s ON s.id = coalesce(q.supplier_id, h.supplier_id)
LEFT JOIN (SELECT l.purchase_request_detail_id, sum(l.quantity) AS ordered,
                  sum(purchase_order_detail_received(l.id)) AS received
           FROM purchase_order_detail l
           JOIN syba_purchaseorder o ON o.id = l.purchase_order_id
           WHERE NOT l.disable AND NOT o.disable AND coalesce(o.cancelled_by, '') = ''
           GROUP BY l.purchase_request_detail_id) o ON o.purchase_request_detail_id = d.id
WHERE NOT d.disable AND NOT h.disable;

-- The columns PurchasingItemDetailDB.FillDataRecord reads: the request is the transaction.
DROP VIEW IF EXISTS purchasing_item_detail_list CASCADE;
CREATE VIEW purchasing_item_detail_list AS
SELECT l.id, coalesce(l.supplier_id, 0) AS supplier_id, l.supplier_name,
       l.purchase_request_id AS transaction_id, l.number AS transaction_no, l.product_id,
       l.product_code, l.product_name, l.unit_name, l.quantity, l.po_quantity,
       l.canvass_detail_supplier_id, l.currency_id AS canvass_detail_currency_id,
       l.date, l.browse_btn_from, l.post, l.cancelled, l.is_close
FROM purchase_request_line l;

-- syBa_spPurchasingItemDetailBrowseDetailSearchList: the request lines open for an order: of
-- posted requests, not cancelled, dated start_date to end_date (whole days; NULL = open), made
-- from browse_from (the request's browse_btn_from, any case; NULL or '' = any), neither closed
-- nor all ordered yet.
DROP FUNCTION IF EXISTS syba_sppurchasingitemdetailbrowsedetailsearchlist CASCADE;
CREATE FUNCTION syba_sppurchasingitemdetailbrowsedetailsearchlist(
    start_date                      timestamp DEFAULT NULL,
    end_date                        timestamp DEFAULT NULL,
    browse_from                     text DEFAULT NULL,
    OUT id                          integer,
    OUT supplier_id                 integer,
    OUT supplier_name               text,
    OUT transaction_id              integer,
    OUT transaction_no              text,
    OUT product_id                  integer,
    OUT product_code                text,
    OUT product_name                text,
    OUT unit_name                   text,
    OUT quantity                    numeric,
    OUT po_quantity                 numeric,
    OUT canvass_detail_supplier_id  integer,
    OUT canvass_detail_currency_id  integer)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_start date := start_date::date;
    p_end date := end_date::date;
    p_from text := nullif(browse_from, '');
BEGIN
    RETURN QUERY
    SELECT v.id, v.supplier_id, v.supplier_name, v.transaction_id, v.transaction_no,
           v.product_id, v.product_code, v.product_name, v.unit_name, v.quantity, v.po_quantity,
           v.canvass_detail_supplier_id, v.canvass_detail_currency_id
    FROM purchasing_item_detail_list v
    WHERE v.post AND NOT v.cancelled AND NOT v.is_close AND v.quantity > v.po_quantity
      AND (p_start IS NULL OR v.date >= p_start)
      AND (p_end IS NULL OR v.date < p_end + 1)
      AND (p_from IS NULL OR lower(v.browse_btn_from) = lower(p_from))
    ORDER BY v.date, v.transaction_id, v.id;
END
$$;

-- syBa_spPurchasingItemDetailBrowseDetailSelectSingleItem: the request line with the given id.
DROP FUNCTION IF EXISTS syba_sppurchasingitemdetailbrowsedetailselectsingleitem CASCADE;
CREATE FUNCTION syba_sppurchasingitemdetailbrowsedetailselectsingleitem(
    INOUT id                        integer,
    OUT supplier_id                 integer,
    OUT supplier_name               text,
    OUT transaction_id              integer,
    OUT transaction_no              text,
    OUT product_id                  integer,
    OUT product_code                text,
    OUT product_name                text,
    OUT unit_name                   text,
    OUT quantity                    numeric,
    OUT po_quantity                 numeric,
    OUT canvass_detail_supplier_id  integer,
    OUT canvass_detail_currency_id  integer)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.id, v.supplier_id, v.supplier_name, v.transaction_id, v.transaction_no,
           v.product_id, v.product_code, v.product_name, v.unit_name, v.quantity, v.po_quantity,
           v.canvass_detail_supplier_id, v.canvass_detail_currency_id
    FROM purchasing_item_detail_list v
    WHERE v.id = p_id;
END
$$;

-- syBa_IssuanceHistorySearchList: the issuance lines (not disabled) of product id (0 = any), of
-- issuances not disabled, newest first: the issuance's date and number, the department issued
-- to, the quantity and the product's unit (NULL when it has none).
DROP FUNCTION IF EXISTS syba_issuancehistorysearchlist CASCADE;
CREATE FUNCTION syba_issuancehistorysearchlist(
    id               integer DEFAULT 0,
    OUT date_issued  timestamp,
    OUT name         text,
    OUT number       text,
    OUT quantity     numeric,
    OUT unit_name    text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_product_id integer := coalesce(id, 0);
BEGIN
    RETURN QUERY
    SELECT t.date, coalesce(dp.name, ''), coalesce(t.number, ''), d.quantity, u.name
    FROM issuance_detail d
    JOIN issuance t ON t.id = d.issuance_id
    LEFT JOIN department dp ON dp.id = t.department_id
    LEFT JOIN syba_product p ON p.id = d.product_id
    LEFT JOIN unit u ON u.id = p.unit_id
    WHERE NOT d.disable AND NOT t.disable
      AND (p_product_id = 0 OR d.product_id = p_product_id)
    ORDER BY t.date DESC, t.id DESC, d.id;
END
$$;

-- syBa_PurchaseItemHistorySearchList: every purchase order line (not disabled) of orders not
-- disabled, newest first: the order's date, supplier and number, the product's name and the price
-- with the order's currency code before it (e.g. PHP 12.50). An undated order reads 0001-01-01.
DROP FUNCTION IF EXISTS syba_purchaseitemhistorysearchlist CASCADE;
CREATE FUNCTION syba_purchaseitemhistorysearchlist(
    OUT date         timestamp,
    OUT name         text,
    OUT number       text,
    OUT description  text,
    OUT price        text)
RETURNS SETOF record
LANGUAGE sql STABLE AS $$
    SELECT coalesce(o.date, TIMESTAMP '0001-01-01'), coalesce(s.name, ''), coalesce(o.number, ''),
           coalesce(p.name, ''),
           ltrim(coalesce(c.code, '') || ' ' || d.price::text)
    FROM purchase_order_detail d
    JOIN syba_purchaseorder o ON o.id = d.purchase_order_id
    LEFT JOIN supplier s ON s.id = o.supplier_id
    LEFT JOIN syba_product p ON p.id = d.product_id
    LEFT JOIN currency c ON c.id = o.currency_by_id
    WHERE NOT d.disable AND NOT o.disable
    ORDER BY o.date DESC, o.id DESC, d.id;
$$;

-- syBa_TransactionViewerSearchList: the purchase request lines of requests approved by
-- approvedById (0 = any), with the requester and checker (personnel), the quantity requested
-- and what is still to be ordered.
DROP FUNCTION IF EXISTS syba_transactionviewersearchlist CASCADE;
CREATE FUNCTION syba_transactionviewersearchlist(
    "approvedById"         integer DEFAULT 0,
    OUT date               timestamp,
    OUT date_required      timestamp,
    OUT requested_by_name  text,
    OUT number             text,
    OUT code               text,
    OUT product_name       text,
    OUT request            numeric,
    OUT on_going           numeric,
    OUT unit_name          text,
    OUT checked_by_name    text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_approved_by_id integer := coalesce("approvedById", 0);
BEGIN
    RETURN QUERY
    SELECT l.date, l.date_required,
           nullif(concat_ws(' ', nullif(r.first_name, ''), nullif(r.middle_name, ''), nullif(r.last_name, '')), ''),
           l.number, l.product_code, l.product_name, l.quantity,
           greatest(l.quantity - l.po_quantity, 0), l.unit_name,
           coalesce(concat_ws(' ', nullif(c.first_name, ''), nullif(c.middle_name, ''), nullif(c.last_name, '')), '')
    FROM purchase_request_line l
    LEFT JOIN personnel r ON r.id = l.requested_by_id
    LEFT JOIN personnel c ON c.id = l.checked_by_id
    WHERE (p_approved_by_id = 0 OR l.approved_by_id = p_approved_by_id)
    ORDER BY l.date, l.purchase_request_id, l.id;
END
$$;

-- syBa_PurchasingTransactionStatusSearchList: each purchase request line: the product, the
-- quantity requested, ordered and received, and the request's payment terms.
DROP FUNCTION IF EXISTS syba_purchasingtransactionstatussearchlist CASCADE;
CREATE FUNCTION syba_purchasingtransactionstatussearchlist(
    OUT name           text,
    OUT pr_qty         numeric,
    OUT po_qty         numeric,
    OUT rr_qty         numeric,
    OUT payment_terms  text)
RETURNS SETOF record
LANGUAGE sql STABLE AS $$
    SELECT l.product_name, l.quantity, l.po_quantity, l.rr_quantity, l.payment_terms
    FROM purchase_request_line l
    ORDER BY l.date, l.purchase_request_id, l.id;
$$;

-- syBa_ClosePRSearchList: the purchase request lines closed (isClose) or open, of requests dated
-- start_date to end_date (whole days; left out = open): the RSM quantity of the requisition a
-- line comes from (820; 0 when none), the quantity requested and what is still to be ordered.
DROP FUNCTION IF EXISTS syba_closeprsearchlist CASCADE;
CREATE FUNCTION syba_closeprsearchlist(
    "isClose"           boolean DEFAULT false,
    start_date          timestamp DEFAULT NULL,
    end_date            timestamp DEFAULT NULL,
    OUT id              integer,
    OUT date            timestamp,
    OUT number          text,
    OUT description     text,
    OUT rsm             numeric,
    OUT requested       numeric,
    OUT on_going        numeric,
    OUT unit_name       text,
    OUT is_close        boolean,
    OUT closed_remarks  text,
    OUT approved_by_id  integer,
    OUT closed_by       text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_closed boolean := coalesce("isClose", false);
    p_start date := start_date::date;
    p_end date := end_date::date;
BEGIN
    RETURN QUERY
    SELECT l.id, l.date, l.number, l.product_name, coalesce(q.rsmquantity, 0), l.quantity,
           greatest(l.quantity - l.po_quantity, 0), l.unit_name, l.is_close, l.closed_remarks,
           l.approved_by_id, l.closed_by
    FROM purchase_request_line l
    LEFT JOIN rsm q ON q.id = l.rsm_detail_ref_id
    WHERE l.is_close = p_closed
      AND (p_start IS NULL OR l.date >= p_start)
      AND (p_end IS NULL OR l.date < p_end + 1)
    ORDER BY l.date, l.purchase_request_id, l.id;
END
$$;

-- syBa_ClosePOSearchList: the purchase order lines (not disabled) closed (isClose) or open, of
-- orders not disabled dated start_date to end_date (whole days; left out = open): the quantity
-- received, ordered and still to be received, the product's unit and the order's approver.
DROP FUNCTION IF EXISTS syba_closeposearchlist CASCADE;
CREATE FUNCTION syba_closeposearchlist(
    "isClose"           boolean DEFAULT false,
    start_date          timestamp DEFAULT NULL,
    end_date            timestamp DEFAULT NULL,
    OUT id              integer,
    OUT number          text,
    OUT description     text,
    OUT received        numeric,
    OUT ordered         numeric,
    OUT on_going        numeric,
    OUT unit_name       text,
    OUT is_close        boolean,
    OUT closed_remarks  text,
    OUT approved_by_id  integer,
    OUT closed_by       text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_closed boolean := coalesce("isClose", false);
    p_start date := start_date::date;
    p_end date := end_date::date;
BEGIN
    RETURN QUERY
    SELECT d.id, coalesce(o.number, ''), coalesce(p.name, ''), r.received, d.quantity,
           greatest(d.quantity - r.received, 0), coalesce(u.name, ''), d.is_close,
           coalesce(d.closed_remarks, ''), o.approved_by_id, coalesce(d.closed_by, '')
    FROM purchase_order_detail d
    JOIN syba_purchaseorder o ON o.id = d.purchase_order_id
    LEFT JOIN syba_product p ON p.id = d.product_id
    LEFT JOIN unit u ON u.id = p.unit_id
    CROSS JOIN LATERAL (SELECT purchase_order_detail_received(d.id) AS received) r
    WHERE NOT d.disable AND NOT o.disable AND d.is_close = p_closed
      AND (p_start IS NULL OR o.date >= p_start)
      AND (p_end IS NULL OR o.date < p_end + 1)
    ORDER BY o.date, o.id, d.id;
END
$$;
