-- Sales journal (SalesJournalDB) computed from the sales invoices (022, 540) and their customers
-- (030): one row per invoice dated start_date to end_date (whole days), with the customer's TIN,
-- name and address, the invoice's remarks and number, and over its items the gross amount
-- (quantity * price), discount, VAT and net of VAT. Cancelled and disabled invoices and items
-- count in no journal. Text columns are never NULL.

-- sales_journal_entry: the invoices of a date range with their totals.
DROP FUNCTION IF EXISTS sales_journal_entry CASCADE;
CREATE FUNCTION sales_journal_entry(
    p_start_date        timestamp,
    p_end_date          timestamp,
    OUT date            timestamp,
    OUT tin_no          text,
    OUT customer_name   text,
    OUT address         text,
    OUT description     text,
    OUT ref_no          text,
    OUT amount          numeric,
    OUT discount        numeric,
    OUT vat             numeric,
    OUT net_sales       numeric)
RETURNS SETOF record
LANGUAGE sql STABLE AS $$
    SELECT s.date, coalesce(c.tin_no, ''), coalesce(c.name, ''), coalesce(c.address, ''),
           coalesce(s.remarks, ''), coalesce(s.number, ''),
           t.amount, t.discount, t.vat, t.net_sales
    FROM sales_invoice s
    LEFT JOIN customer c ON c.id = s.customer_id
    CROSS JOIN LATERAL (
        SELECT coalesce(sum(d.quantity * d.price), 0)::numeric AS amount,
               coalesce(sum(d.discount_amount), 0) AS discount,
               coalesce(sum(d.vat), 0) AS vat,
               coalesce(sum(d.net_of_vat), 0) AS net_sales
        FROM sales_invoice_detail d
        WHERE d.salesinvoice_id = s.id AND NOT d.disable) t
    WHERE NOT s.disable AND s.cancelled_date IS NULL AND coalesce(s.cancelled_by, '') = ''
      AND s.date >= p_start_date::date AND s.date < p_end_date::date + 1
    ORDER BY s.date, s.number;
$$;

-- dbo.usp_GetSalesJournal: the columns SalesJournalDB.FillDataRecord reads.
DROP FUNCTION IF EXISTS usp_getsalesjournal CASCADE;
CREATE FUNCTION usp_getsalesjournal(
    start_date          timestamp,
    end_date            timestamp,
    OUT date            timestamp,
    OUT tin_no          text,
    OUT customer_name   text,
    OUT address         text,
    OUT description     text,
    OUT ref_no          text,
    OUT amount          numeric,
    OUT discount        numeric,
    OUT vat             numeric,
    OUT net_sales       numeric)
RETURNS SETOF record
LANGUAGE sql STABLE AS $$
    SELECT * FROM sales_journal_entry(start_date, end_date);
$$;

-- syBa_spPIVOTSalesJournal: one row per invoice, one column per account: Accounts Receivable -
-- Trade (gross amount less discount), Sales - Local (net of VAT) and Output Tax (VAT).
DROP FUNCTION IF EXISTS syba_sppivotsalesjournal CASCADE;
CREATE FUNCTION syba_sppivotsalesjournal(
    start_date                     timestamp,
    end_date                       timestamp,
    OUT date                       timestamp,
    OUT customer_name              text,
    OUT tin_no                     text,
    OUT address                    text,
    OUT ref_no                     text,
    OUT description                text,
    OUT accounts_receivable_trade  numeric,
    OUT sales_local                numeric,
    OUT output_tax                 numeric)
RETURNS SETOF record
LANGUAGE sql STABLE AS $$
    SELECT e.date, e.customer_name, e.tin_no, e.address, e.ref_no, e.description,
           e.amount - e.discount, e.net_sales, e.vat
    FROM sales_journal_entry(start_date, end_date) e;
$$;
