-- BIR books (BIRReportsDB) computed from the documents that hold their data: products (305),
-- receiving reports (420) and issuances (220) for the inventory book, sales invoices (022, 540)
-- and customers (030) for the sales book, purchase orders (320) and suppliers (620) for the local
-- purchase book. The general journal and general ledger (syBa_spBIRGeneralJournal,
-- syBa_spBIRGeneralLedger) read account codes, titles and debit/credit entries from the journal
-- lines of 953_general_journal.sql. Cancelled and disabled documents count in no book.

-- syBa_spBIRInventoryBook: per product (not disabled) with stock or movements up to end_date, as
-- of end_date: the beginning quantity (the product's beginning quantity plus what was received
-- and less what was issued before start_date) at the product's unit cost, what was received
-- (quantity, quantity * price) and issued from start_date to end_date (whole days), and the
-- ending quantity at the average cost (4 places) of the beginning and received stock; the issued amount is
-- at that average cost too.
DROP FUNCTION IF EXISTS syba_spbirinventorybook CASCADE;
CREATE FUNCTION syba_spbirinventorybook(
    start_date              timestamp,
    end_date                timestamp,
    OUT date                timestamp,
    OUT code                text,
    OUT name                text,
    OUT beginning_qty       integer,
    OUT beginning_amount    numeric,
    OUT received_qty        integer,
    OUT received_amount     numeric,
    OUT issued_qty          integer,
    OUT issued_price        numeric,
    OUT ending_qty          integer,
    OUT ending_unit_cost    numeric,
    OUT ending_total_cost   numeric)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_column
DECLARE
    p_start_date date := start_date::date;
    p_end_date   date := end_date::date;
BEGIN
    RETURN QUERY
    WITH moves AS (
        SELECT rd.product_id, r.date, rd.quantity, rd.quantity * rd.price AS amount
        FROM syba_receivingdetail rd
        JOIN syba_receiving r ON r.id = rd.receiving_id
        WHERE NOT rd.disable AND NOT r.disable AND r.cancelled_date IS NULL
          AND coalesce(r.cancelled_by, '') = ''
        UNION ALL
        SELECT idt.product_id, i.date, -idt.quantity, 0
        FROM issuance_detail idt
        JOIN issuance i ON i.id = idt.issuance_id
        WHERE NOT idt.disable AND NOT i.disable),
    book AS (
        SELECT pr.code, pr.name, pr.unit_cost,
               pr.beginning_qty + coalesce((SELECT sum(m.quantity) FROM moves m
                                             WHERE m.product_id = pr.id AND m.date < p_start_date), 0) AS b_qty,
               coalesce((SELECT sum(m.quantity) FROM moves m
                         WHERE m.product_id = pr.id AND m.quantity > 0
                           AND m.date >= p_start_date AND m.date < p_end_date + 1), 0) AS r_qty,
               coalesce((SELECT sum(m.amount) FROM moves m
                         WHERE m.product_id = pr.id AND m.quantity > 0
                           AND m.date >= p_start_date AND m.date < p_end_date + 1), 0) AS r_amount,
               coalesce((SELECT -sum(m.quantity) FROM moves m
                         WHERE m.product_id = pr.id AND m.quantity < 0
                           AND m.date >= p_start_date AND m.date < p_end_date + 1), 0) AS i_qty
        FROM syba_product pr
        WHERE NOT pr.disable
          AND (pr.beginning_qty <> 0
               OR EXISTS (SELECT 1 FROM moves m WHERE m.product_id = pr.id AND m.date < p_end_date + 1))),
    costed AS (
        SELECT b.*, b.b_qty * b.unit_cost AS b_amount,
               round(coalesce((b.b_qty * b.unit_cost + b.r_amount) / nullif(b.b_qty + b.r_qty, 0), b.unit_cost), 4) AS average_cost
        FROM book b)
    SELECT p_end_date::timestamp, coalesce(c.code, ''), coalesce(c.name, ''),
           round(c.b_qty)::integer, c.b_amount, round(c.r_qty)::integer, c.r_amount,
           round(c.i_qty)::integer, c.i_qty * c.average_cost,
           round(c.b_qty + c.r_qty - c.i_qty)::integer, c.average_cost,
           (c.b_qty + c.r_qty - c.i_qty) * c.average_cost
    FROM costed c
    ORDER BY c.code, c.name;
END
$$;

-- syBa_spBIRSalesJournal: per sales invoice dated start_date to end_date (whole days): the
-- customer's TIN, name and address, the invoice's remarks and number, and over its items the
-- gross amount (quantity * price), discount, VAT on prices, net of VAT and VAT (output VAT); the
-- withholding tax is the invoice's creditable withholding rate (cwt_value %) of the net sales.
DROP FUNCTION IF EXISTS syba_spbirsalesjournal CASCADE;
CREATE FUNCTION syba_spbirsalesjournal(
    start_date            timestamp,
    end_date              timestamp,
    OUT date              timestamp,
    OUT tin_no            text,
    OUT customer_name     text,
    OUT address           text,
    OUT description       text,
    OUT ref_no            text,
    OUT amount            numeric,
    OUT discount          numeric,
    OUT vat               numeric,
    OUT net_sales         numeric,
    OUT withholding_tax   numeric,
    OUT output_vat        numeric)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_column
DECLARE
    p_start_date date := start_date::date;
    p_end_date   date := end_date::date;
BEGIN
    RETURN QUERY
    SELECT s.date, coalesce(c.tin_no, ''), coalesce(c.name, ''), coalesce(c.address, ''),
           coalesce(s.remarks, ''), coalesce(s.number, ''),
           t.amount, t.discount, t.vat_on_prices, t.net_of_vat,
           CASE WHEN s.is_cwt THEN round(t.net_of_vat * s.cwt_value / 100, 2) ELSE 0 END, t.vat
    FROM sales_invoice s
    LEFT JOIN customer c ON c.id = s.customer_id
    CROSS JOIN LATERAL (
        SELECT coalesce(sum(d.quantity * d.price), 0)::numeric AS amount,
               coalesce(sum(d.discount_amount), 0) AS discount,
               coalesce(sum(d.vat_on_prices), 0) AS vat_on_prices,
               coalesce(sum(d.net_of_vat), 0) AS net_of_vat,
               coalesce(sum(d.vat), 0) AS vat
        FROM sales_invoice_detail d
        WHERE d.salesinvoice_id = s.id AND NOT d.disable) t
    WHERE NOT s.disable AND s.cancelled_date IS NULL AND coalesce(s.cancelled_by, '') = ''
      AND s.date >= p_start_date AND s.date < p_end_date + 1
    ORDER BY s.date, s.number;
END
$$;

-- syBa_spBIRPurchaseJournal: per local purchase order (transaction type 'Local' or not set) dated
-- start_date to end_date (whole days): the supplier's TIN, name and address, the order's purpose
-- and number, and over its lines the gross amount (quantity * price), discount, VAT (also the
-- input VAT) and net of VAT; the withholding tax is the supplier's withholding rate (%) of the
-- net purchase.
DROP FUNCTION IF EXISTS syba_spbirpurchasejournal CASCADE;
CREATE FUNCTION syba_spbirpurchasejournal(
    start_date            timestamp,
    end_date              timestamp,
    OUT date              timestamp,
    OUT tin_no            text,
    OUT supplier_name     text,
    OUT address           text,
    OUT description       text,
    OUT ref_no            text,
    OUT amount            numeric,
    OUT discount          numeric,
    OUT vat               numeric,
    OUT net_purchase      numeric,
    OUT withholding_tax   numeric,
    OUT input_vat         numeric)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_column
DECLARE
    p_start_date date := start_date::date;
    p_end_date   date := end_date::date;
BEGIN
    RETURN QUERY
    SELECT p.date, coalesce(s.tin, ''), coalesce(s.name, ''), coalesce(s.address, ''),
           coalesce(p.purpose, ''), coalesce(p.number, ''),
           t.amount, t.discount, t.vat, t.net_purchase,
           round(t.net_purchase * coalesce(s.withholding_tax, 0) / 100, 2), t.vat
    FROM syba_purchaseorder p
    LEFT JOIN supplier s ON s.id = p.supplier_id
    CROSS JOIN LATERAL (
        SELECT coalesce(sum(d.quantity * d.price), 0) AS amount,
               coalesce(sum(d.discount_amount), 0) AS discount,
               coalesce(sum(d.vat_amount), 0) AS vat,
               coalesce(sum(d.net_amount_vat), 0) AS net_purchase
        FROM purchase_order_detail d
        WHERE d.purchase_order_id = p.id AND NOT d.disable) t
    WHERE NOT p.disable AND p.cancelled_date IS NULL AND coalesce(p.cancelled_by, '') = ''
      AND (coalesce(p.transaction_type, '') = '' OR p.transaction_type ILIKE 'local')
      AND p.date >= p_start_date AND p.date < p_end_date + 1
    ORDER BY p.date, p.number;
END
$$;
