-- ReceivingDB's inspection time limits and transaction viewer, and ReceivingDetailDB's
-- non-inventory lines and browse of received lines, from the receiving reports and lines (420),
-- purchase orders (320), suppliers (620) and products (305, 940).

-- syBa_GetInspectionTimeLimitData: the receiving lines (not disabled) of reports dated
-- start_date to end_date (whole days; NULL = open), each with its inspection time limit ('' while
-- none is set); id is the line's, the one ReceivingManager.SaveInspectionTimeLimit takes.
DROP FUNCTION IF EXISTS syba_getinspectiontimelimitdata CASCADE;
CREATE FUNCTION syba_getinspectiontimelimitdata(
    start_date                 timestamp DEFAULT NULL,
    end_date                   timestamp DEFAULT NULL,
    OUT id                     integer,
    OUT inspection_time_limit  text,
    OUT date                   timestamp,
    OUT number                 text,
    OUT supplier_name          text,
    OUT item_code              text,
    OUT item_name              text,
    OUT unit_name              text,
    OUT quantity               numeric)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_start date := start_date::date;
    p_end date := end_date::date;
BEGIN
    RETURN QUERY
    SELECT d.id, coalesce(d.inspection_time_limit, ''), coalesce(r.date, r.date_filed),
           coalesce(r.number, ''), coalesce(s.name, ''), coalesce(p.code, ''),
           coalesce(nullif(p.name, ''), d.product_name, ''),
           coalesce(nullif(d.unit_name, ''), u.name, ''), d.quantity
    FROM syba_receivingdetail d
    JOIN syba_receiving r ON r.id = d.receiving_id
    LEFT JOIN supplier s ON s.id = r.supplier_id
    LEFT JOIN syba_product p ON p.id = d.product_id
    LEFT JOIN unit u ON u.id = p.unit_id
    WHERE NOT d.disable AND NOT r.disable
      AND (p_start IS NULL OR coalesce(r.date, r.date_filed) >= p_start)
      AND (p_end IS NULL OR coalesce(r.date, r.date_filed) < p_end + 1)
    ORDER BY coalesce(r.date, r.date_filed), r.id, d.id;
END
$$;

-- syBa_GetTransactionViewerData: the purchase orders (not disabled) dated start_date to
-- end_date (whole days; NULL = open) of the transaction type given (Local, Import ..., any case;
-- '' or NULL = all): supplier, number, date, delivery date as the date required, and payment
-- terms. An undated order reads 0001-01-01.
DROP FUNCTION IF EXISTS syba_gettransactionviewerdata CASCADE;
CREATE FUNCTION syba_gettransactionviewerdata(
    start_date                  timestamp DEFAULT NULL,
    end_date                    timestamp DEFAULT NULL,
    INOUT transaction_type      text DEFAULT '',
    OUT id                      integer,
    OUT supplier_name           text,
    OUT number                  text,
    OUT date                    timestamp,
    OUT date_required           timestamp,
    OUT payments                text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_start date := start_date::date;
    p_end date := end_date::date;
    p_type text := nullif(transaction_type, '');
BEGIN
    RETURN QUERY
    SELECT coalesce(o.transaction_type, ''), o.id, coalesce(s.name, ''), coalesce(o.number, ''),
           coalesce(o.date, TIMESTAMP '0001-01-01'),
           coalesce(o.delivery_date, o.date, TIMESTAMP '0001-01-01'), coalesce(o.payment_terms, '')
    FROM syba_purchaseorder o
    LEFT JOIN supplier s ON s.id = o.supplier_id
    WHERE NOT o.disable
      AND (p_start IS NULL OR o.date >= p_start)
      AND (p_end IS NULL OR o.date < p_end + 1)
      AND (p_type IS NULL OR lower(o.transaction_type) = lower(p_type))
    ORDER BY o.date, o.id;
END
$$;

-- syBa_fnGetNonInventoryList: the receiving lines (not disabled, of reports neither disabled nor
-- cancelled) of products whose inventory category is not inventoriable, with the report's
-- number.
DROP FUNCTION IF EXISTS syba_fngetnoninventorylist CASCADE;
CREATE FUNCTION syba_fngetnoninventorylist()
RETURNS TABLE (id integer, receiving_id integer, number text, quantity numeric,
               product_name text, unit_name text)
LANGUAGE sql STABLE AS $$
    SELECT d.id, r.id, coalesce(r.number, ''), d.quantity,
           coalesce(nullif(p.name, ''), d.product_name, ''), coalesce(nullif(d.unit_name, ''), u.name)
    FROM syba_receivingdetail d
    JOIN syba_receiving r ON r.id = d.receiving_id
    JOIN syba_product p ON p.id = d.product_id
    JOIN inventory_category c ON c.id = p.inventory_type_id
    LEFT JOIN unit u ON u.id = p.unit_id
    WHERE NOT c.is_inventoriable
      AND NOT d.disable AND NOT r.disable AND coalesce(r.cancelled_by, '') = ''
    ORDER BY r.id, d.id;
$$;

-- syBa_spReceivingDetailBrowseSearchList: the lines open for the next document: lines (not
-- disabled) of posted reports, neither disabled nor cancelled, dated start_date to end_date
-- (whole days; left out = open), whose purchase order is of the transaction type given (any
-- case; NULL or '' = any); for_lc keeps the lines no landed cost line (230, not disabled) has taken yet. With the
-- order's number, the supplier and TIN, the invoice and the product.
DROP FUNCTION IF EXISTS syba_spreceivingdetailbrowsesearchlist CASCADE;
CREATE FUNCTION syba_spreceivingdetailbrowsesearchlist(
    start_date         timestamp DEFAULT NULL,
    end_date           timestamp DEFAULT NULL,
    for_lc             boolean DEFAULT false,
    transaction_type   text DEFAULT NULL,
    OUT id             integer,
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
    p_start date := start_date::date;
    p_end date := end_date::date;
    p_for_lc boolean := coalesce(for_lc, false);
    p_type text := nullif(transaction_type, '');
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
    WHERE NOT d.disable AND r.post AND NOT r.disable AND coalesce(r.cancelled_by, '') = ''
      AND (p_start IS NULL OR coalesce(r.date, r.date_filed) >= p_start)
      AND (p_end IS NULL OR coalesce(r.date, r.date_filed) < p_end + 1)
      AND (p_type IS NULL OR lower(o.transaction_type) = lower(p_type))
      AND (NOT p_for_lc OR NOT EXISTS (SELECT 1 FROM syba_landedcostdetail l
                                       WHERE l.receiving_detail_id = d.id AND l.disable = 0))
    ORDER BY coalesce(r.date, r.date_filed), r.id, d.id;
END
$$;
