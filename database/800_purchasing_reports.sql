-- Purchasing reports (PurchasingReportsDB): table functions the DAL reads with
-- SELECT * FROM syBa_fnGetList...(...), computed from the purchase orders and their lines (320),
-- purchase requests (440), receiving reports (420), suppliers (620), products (305), units (603),
-- currencies (040), personnel (205) and ATC codes (021). Text columns are never NULL. A NULL or
-- empty text filter means no filter; a cancelled or disabled document counts in no total.

-- purchase_order_report: per purchase order its total (the lines' quantity * price - discount +
-- VAT + purchase charge, plus the order's additional charges) and its status, named as the
-- purchase order counts name them (syBa_fnGetListPurchaseOrderTransactionCount).
DROP VIEW IF EXISTS purchase_order_report CASCADE;
CREATE VIEW purchase_order_report AS
SELECT p.id,
       p.addtl_charges + coalesce((SELECT sum(d.quantity * d.price - d.discount_amount + d.vat_amount
                                              + d.purchasecharge_amount)
                                   FROM purchase_order_detail d
                                   WHERE d.purchase_order_id = p.id), 0) AS total_amount,
       (p.cancelled_date IS NOT NULL OR coalesce(p.cancelled_by, '') <> '' OR p.disable) AS is_void,
       CASE WHEN p.cancelled_date IS NOT NULL OR coalesce(p.cancelled_by, '') <> '' THEN 'Cancelled'
            WHEN p.disapproved_by_id <> 0 THEN 'Disapproved'
            WHEN EXISTS (SELECT 1 FROM purchase_order_detail d WHERE d.purchase_order_id = p.id)
                 AND NOT EXISTS (SELECT 1 FROM purchase_order_detail d
                                 WHERE d.purchase_order_id = p.id
                                   AND purchase_order_detail_received(d.id) < d.quantity) THEN 'Received'
            WHEN EXISTS (SELECT 1 FROM purchase_order_detail d
                         WHERE d.purchase_order_id = p.id
                           AND purchase_order_detail_received(d.id) > 0) THEN 'Partially Received'
            WHEN p.approved_by_id <> 0 THEN 'Approved'
            WHEN p.noted_by_id <> 0 THEN 'For Approval'
            WHEN p.checked_by_id <> 0 THEN 'For Notation'
            ELSE 'For Checking'
       END AS trx_status
FROM syba_purchaseorder p;

-- syBa_fnGetListPurchaseOrderRegister: the purchase orders dated start_date to end_date (whole
-- days), with the suppliers' invoice numbers of the receiving reports made against each order.
-- An order with no good-thru date shows its order date there.
DROP FUNCTION IF EXISTS syba_fngetlistpurchaseorderregister CASCADE;
CREATE FUNCTION syba_fngetlistpurchaseorderregister(
    start_date                timestamp,
    end_date                  timestamp,
    OUT customer_invoice_no   text,
    OUT number                text,
    OUT order_date            timestamp,
    OUT good_thru_date        timestamp,
    OUT supplier_code         text,
    OUT supplier_name         text,
    OUT amount                numeric)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_column
DECLARE
    p_start_date timestamp := start_date;
    p_end_date   timestamp := end_date;
BEGIN
    RETURN QUERY
    SELECT coalesce((SELECT string_agg(r.invoice_no, ', ' ORDER BY r.id) FROM syba_receiving r
                     WHERE r.purchase_order_id = p.id AND coalesce(r.invoice_no, '') <> ''
                       AND r.cancelled_date IS NULL AND NOT r.disable), ''),
           coalesce(p.number, ''), p.date, coalesce(p.good_thru_date, p.date),
           coalesce(s.code, ''), coalesce(s.name, ''), o.total_amount
    FROM syba_purchaseorder p
    JOIN purchase_order_report o ON o.id = p.id
    LEFT JOIN supplier s ON s.id = p.supplier_id
    WHERE NOT o.is_void
      AND p.date >= p_start_date::date AND p.date < p_end_date::date + 1
    ORDER BY p.date, p.number;
END
$$;

-- syBa_fnGetListSupplierTransactionHistory: the purchase order lines of the orders dated
-- start_date to end_date whose supplier's name holds supplier_name (any case).
DROP FUNCTION IF EXISTS syba_fngetlistsuppliertransactionhistory CASCADE;
CREATE FUNCTION syba_fngetlistsuppliertransactionhistory(
    start_date              timestamp,
    end_date                timestamp,
    supplier_name           text,
    OUT number              text,
    OUT order_date          timestamp,
    OUT payment_terms       text,
    OUT item_description    text,
    OUT quantity            numeric,
    OUT unit_price          numeric,
    OUT currency            text,
    OUT amount              numeric,
    OUT supplier_by_name    text)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_column
DECLARE
    p_start_date    timestamp := start_date;
    p_end_date      timestamp := end_date;
    p_supplier_name text := supplier_name;
BEGIN
    RETURN QUERY
    SELECT coalesce(p.number, ''), p.date, coalesce(p.payment_terms, ''),
           coalesce(pr.name, d.remarks, ''), d.quantity, d.price, coalesce(c.name, ''),
           d.quantity * d.price - d.discount_amount + d.vat_amount + d.purchasecharge_amount,
           coalesce(s.name, '')
    FROM syba_purchaseorder p
    JOIN purchase_order_report o ON o.id = p.id
    JOIN purchase_order_detail d ON d.purchase_order_id = p.id
    LEFT JOIN syba_product pr ON pr.id = d.product_id
    LEFT JOIN supplier s ON s.id = p.supplier_id
    LEFT JOIN currency c ON c.id = p.currency_by_id
    WHERE NOT o.is_void AND NOT d.disable
      AND p.date >= p_start_date::date AND p.date < p_end_date::date + 1
      AND (coalesce(p_supplier_name, '') = ''
           OR coalesce(s.name, '') ILIKE '%' || p_supplier_name || '%')
    ORDER BY s.name, p.date, p.number, d.id;
END
$$;

-- syBa_fnGetListPRtoRRHistory: each purchase request line of the requests dated start_date to
-- end_date, with the purchase order lines made from it and the receiving lines made from those
-- (empty where none yet). filter_trx names the document whose number must lie from trx_no_from
-- to trx_no_to: 'PR' (purchase request), 'PO' (purchase order) or 'RR' (receiving report); an
-- empty bound leaves that side open.
DROP FUNCTION IF EXISTS syba_fngetlistprtorrhistory CASCADE;
CREATE FUNCTION syba_fngetlistprtorrhistory(
    start_date            timestamp,
    end_date              timestamp,
    filter_trx            text,
    trx_no_from           text,
    trx_no_to             text,
    OUT pr_no             text,
    OUT code              text,
    OUT pr_qty            numeric,
    OUT pr_unit           text,
    OUT po_no             text,
    OUT po_supplier_name  text,
    OUT po_qty            numeric,
    OUT rr_no             text,
    OUT rr_date           text,
    OUT rr_qty            numeric)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_column
DECLARE
    p_start_date  timestamp := start_date;
    p_end_date    timestamp := end_date;
    p_filter_trx  text := upper(coalesce(filter_trx, ''));
    p_trx_no_from text := nullif(trx_no_from, '');
    p_trx_no_to   text := nullif(trx_no_to, '');
BEGIN
    RETURN QUERY
    SELECT h.pr_no, h.code, h.pr_qty, h.pr_unit, h.po_no, h.po_supplier_name, h.po_qty,
           h.rr_no, h.rr_date, h.rr_qty
    FROM (SELECT coalesce(q.number, '') AS pr_no,
                 coalesce(pr.code, '') AS code,
                 qd.quantity AS pr_qty,
                 coalesce(u.name, '') AS pr_unit,
                 coalesce(p.number, '') AS po_no,
                 coalesce(s.name, '') AS po_supplier_name,
                 coalesce(pd.quantity, 0) AS po_qty,
                 coalesce(r.number, '') AS rr_no,
                 coalesce(to_char(r.date, 'MM/DD/YYYY'), '') AS rr_date,
                 coalesce(rd.quantity, 0) AS rr_qty,
                 q.date AS pr_date, qd.id AS pr_line, pd.id AS po_line, rd.id AS rr_line
          FROM syba_purchaserequest q
          JOIN syba_purchaserequestdetail qd ON qd.purchase_request_id = q.id AND NOT qd.disable
          LEFT JOIN syba_product pr ON pr.id = qd.product_id
          LEFT JOIN unit u ON u.id = qd.unit_id
          LEFT JOIN purchase_order_detail pd ON pd.purchase_request_detail_id = qd.id AND NOT pd.disable
          LEFT JOIN syba_purchaseorder p ON p.id = pd.purchase_order_id
          LEFT JOIN supplier s ON s.id = p.supplier_id
          LEFT JOIN syba_receivingdetail rd ON rd.purchase_order_detail_id = pd.id AND NOT rd.disable
          LEFT JOIN syba_receiving r ON r.id = rd.receiving_id
          WHERE q.cancelled_date IS NULL AND NOT q.disable
            AND q.date >= p_start_date::date AND q.date < p_end_date::date + 1) h,
         LATERAL (SELECT CASE p_filter_trx WHEN 'PR' THEN h.pr_no WHEN 'PO' THEN h.po_no
                                           WHEN 'RR' THEN h.rr_no END AS trx_no) t
    WHERE t.trx_no IS NULL
       OR ((p_trx_no_from IS NULL OR t.trx_no >= p_trx_no_from)
           AND (p_trx_no_to IS NULL OR t.trx_no <= p_trx_no_to))
    ORDER BY h.pr_date, h.pr_no, h.pr_line, h.po_line, h.rr_line;
END
$$;

-- syBa_fnGetListSupplierMasterList: the suppliers (not disabled) whose code or name holds filter
-- (any case), with the code of their ATC.
DROP FUNCTION IF EXISTS syba_fngetlistsuppliermasterlist CASCADE;
CREATE FUNCTION syba_fngetlistsuppliermasterlist(
    filter              text,
    OUT code            text,
    OUT name            text,
    OUT tin             text,
    OUT address         text,
    OUT contact_no      text,
    OUT email_address   text,
    OUT vat_registered  boolean,
    OUT atc_code        text)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_column
DECLARE
    p_filter text := filter;
BEGIN
    RETURN QUERY
    SELECT coalesce(s.code, ''), coalesce(s.name, ''), coalesce(s.tin, ''), coalesce(s.address, ''),
           coalesce(s.contact_no, ''), coalesce(s.email_address, ''), s.vat_registered,
           coalesce(a.code, '')
    FROM supplier s
    LEFT JOIN atc_code a ON a.id = s.atc_code_id
    WHERE NOT s.disable
      AND (coalesce(p_filter, '') = ''
           OR coalesce(s.code, '') ILIKE '%' || p_filter || '%'
           OR coalesce(s.name, '') ILIKE '%' || p_filter || '%')
    ORDER BY s.name, s.code;
END
$$;

-- syBa_fnGetListTopSupplierList: the suppliers by the total of their purchase orders dated
-- start_date to end_date, largest first; the first top_filter of them (all when 0).
DROP FUNCTION IF EXISTS syba_fngetlisttopsupplierlist CASCADE;
CREATE FUNCTION syba_fngetlisttopsupplierlist(
    start_date        timestamp,
    end_date          timestamp,
    top_filter        integer,
    OUT code          text,
    OUT name          text,
    OUT total_amount  numeric)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_column
DECLARE
    p_start_date timestamp := start_date;
    p_end_date   timestamp := end_date;
    p_top_filter integer := top_filter;
BEGIN
    RETURN QUERY
    SELECT coalesce(s.code, ''), coalesce(s.name, ''), sum(o.total_amount)
    FROM syba_purchaseorder p
    JOIN purchase_order_report o ON o.id = p.id
    JOIN supplier s ON s.id = p.supplier_id
    WHERE NOT o.is_void
      AND p.date >= p_start_date::date AND p.date < p_end_date::date + 1
    GROUP BY s.id, s.code, s.name
    ORDER BY sum(o.total_amount) DESC, s.name
    LIMIT CASE WHEN p_top_filter > 0 THEN p_top_filter END;
END
$$;

-- syBa_fnGetListTopItemList: the products by the total of their purchase order lines dated
-- start_date to end_date, largest first, with the quantity ordered; the first top_filter of
-- them (all when 0).
DROP FUNCTION IF EXISTS syba_fngetlisttopitemlist CASCADE;
CREATE FUNCTION syba_fngetlisttopitemlist(
    start_date          timestamp,
    end_date            timestamp,
    top_filter          integer,
    OUT code            text,
    OUT name            text,
    OUT total_quantity  numeric,
    OUT total_amount    numeric)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_column
DECLARE
    p_start_date timestamp := start_date;
    p_end_date   timestamp := end_date;
    p_top_filter integer := top_filter;
BEGIN
    RETURN QUERY
    SELECT coalesce(pr.code, ''), coalesce(pr.name, ''), sum(d.quantity),
           sum(d.quantity * d.price - d.discount_amount + d.vat_amount + d.purchasecharge_amount)
    FROM syba_purchaseorder p
    JOIN purchase_order_report o ON o.id = p.id
    JOIN purchase_order_detail d ON d.purchase_order_id = p.id
    JOIN syba_product pr ON pr.id = d.product_id
    WHERE NOT o.is_void AND NOT d.disable
      AND p.date >= p_start_date::date AND p.date < p_end_date::date + 1
    GROUP BY pr.id, pr.code, pr.name
    ORDER BY 4 DESC, 2
    LIMIT CASE WHEN p_top_filter > 0 THEN p_top_filter END;
END
$$;

-- syBa_fnGetListPurchaseOrderListing: the purchase orders (not disabled) dated start_date to
-- end_date whose supplier's name holds supplier_by_name (any case), with their total and status.
DROP FUNCTION IF EXISTS syba_fngetlistpurchaseorderlisting CASCADE;
CREATE FUNCTION syba_fngetlistpurchaseorderlisting(
    start_date              timestamp,
    end_date                timestamp,
    INOUT supplier_by_name  text,
    OUT number              text,
    OUT date                timestamp,
    OUT payment_terms       text,
    OUT total_amount        numeric,
    OUT trx_status          text)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_column
DECLARE
    p_start_date       timestamp := start_date;
    p_end_date         timestamp := end_date;
    p_supplier_by_name text := supplier_by_name;
BEGIN
    RETURN QUERY
    SELECT coalesce(s.name, ''), coalesce(p.number, ''), p.date, coalesce(p.payment_terms, ''),
           o.total_amount, o.trx_status
    FROM syba_purchaseorder p
    JOIN purchase_order_report o ON o.id = p.id
    LEFT JOIN supplier s ON s.id = p.supplier_id
    WHERE NOT p.disable
      AND p.date >= p_start_date::date AND p.date < p_end_date::date + 1
      AND (coalesce(p_supplier_by_name, '') = ''
           OR coalesce(s.name, '') ILIKE '%' || p_supplier_by_name || '%')
    ORDER BY p.date, p.number;
END
$$;

-- syBa_fnGetListReceivingListing: the receiving reports (not disabled) dated start_date to
-- end_date whose supplier's name holds supplier_by_name (any case), with who posted them and
-- their status, named as the receiving counts name them (syBa_fnGetListReceivingTransactionCount).
-- A report with no supplier of its own shows its purchase order's.
DROP FUNCTION IF EXISTS syba_fngetlistreceivinglisting CASCADE;
CREATE FUNCTION syba_fngetlistreceivinglisting(
    start_date              timestamp,
    end_date                timestamp,
    INOUT supplier_by_name  text,
    OUT number              text,
    OUT date                timestamp,
    OUT invoice_no          text,
    OUT posted_by_name      text,
    OUT trx_status          text)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_column
DECLARE
    p_start_date       timestamp := start_date;
    p_end_date         timestamp := end_date;
    p_supplier_by_name text := supplier_by_name;
BEGIN
    RETURN QUERY
    SELECT h.supplier_by_name, h.number, h.date, h.invoice_no, h.posted_by_name, h.trx_status
    FROM (SELECT coalesce(s.name, ps.name, '') AS supplier_by_name,
                 coalesce(r.number, '') AS number, r.date, coalesce(r.invoice_no, '') AS invoice_no,
                 coalesce(concat_ws(' ', nullif(e.first_name, ''), nullif(e.middle_name, ''),
                                    nullif(e.last_name, '')), '') AS posted_by_name,
                 CASE WHEN r.cancelled_date IS NOT NULL OR coalesce(r.cancelled_by, '') <> '' THEN 'Cancelled'
                      WHEN r.approved_by_id <> 0 THEN 'Approved'
                      WHEN r.checked_by_id <> 0 THEN 'For Approval'
                      ELSE 'For Checking'
                 END AS trx_status
          FROM syba_receiving r
          LEFT JOIN supplier s ON s.id = r.supplier_id
          LEFT JOIN syba_purchaseorder p ON p.id = r.purchase_order_id
          LEFT JOIN supplier ps ON ps.id = p.supplier_id
          LEFT JOIN personnel e ON e.id = r.posted_by_id
          WHERE NOT r.disable
            AND r.date >= p_start_date::date AND r.date < p_end_date::date + 1) h
    WHERE coalesce(p_supplier_by_name, '') = ''
       OR h.supplier_by_name ILIKE '%' || p_supplier_by_name || '%'
    ORDER BY h.date, h.number;
END
$$;
