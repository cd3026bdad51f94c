-- Purchase journals (PurchaseAndSalesBookDB) computed from the receiving reports (420) made against
-- purchase orders (320), and their suppliers (620). Each receiving report is one entry, dated on
-- the report's date: the received quantities at the order lines' prices (less their discount,
-- plus their purchase charge, in proportion to the quantity received; a line of no order line at
-- its own price) go to Inventory, the order lines' VAT in the same proportion to Input Tax, the
-- supplier's withholding rate (%) of the inventory amount to Withholding Tax, and inventory +
-- input tax - withholding tax to Accounts Payable - Trade. A receiving report of an order paid
-- from petty cash (its mode of payment named 'Petty Cash', any case) is in the petty cash journal,
-- any other in the purchasing journal. A NULL or empty transaction_book_name means every book,
-- otherwise the order's transaction book (its name, any case); company_id is the receiving
-- report's company. Cancelled and disabled documents count in no journal.
-- Purchase orders name their mode of payment and transaction book by id (mode_of_payment_by_id,
-- transaction_book_by_id); no DAL class keeps those lists, so their tables (id, name) are made
-- here for the names the orders look up.

CREATE TABLE IF NOT EXISTS mode_of_payment (
    id    serial PRIMARY KEY,
    name  text
);

CREATE TABLE IF NOT EXISTS transaction_book (
    id    serial PRIMARY KEY,
    name  text
);

-- purchase_journal_entry: one row per receiving report, with its amounts per account.
DROP VIEW IF EXISTS purchase_journal_entry CASCADE;
CREATE VIEW purchase_journal_entry AS
SELECT r.id, r.date,
       coalesce(s.name, '') AS name,
       coalesce(s.tin, '') AS tin,
       coalesce(p.number, '') AS po_number,
       coalesce(r.number, '') AS rr_number,
       coalesce(r.invoice_no, '') AS invoice_number,
       coalesce(r.dr_no, '') AS doc_number,
       coalesce(nullif(r.remarks, ''), p.purpose, '') AS description,
       optional_lookup_text('transaction_book', 'name', p.transaction_book_by_id) AS transaction_book_name,
       optional_lookup_text('mode_of_payment', 'name', p.mode_of_payment_by_id) ILIKE 'petty cash' AS is_petty_cash,
       r.company_names_id,
       t.inventory,
       t.input_tax,
       round(t.inventory * coalesce(s.withholding_tax, 0) / 100, 2) AS withholding_tax
FROM syba_receiving r
LEFT JOIN syba_purchaseorder p ON p.id = r.purchase_order_id
LEFT JOIN supplier s ON s.id = coalesce(nullif(r.supplier_id, 0), p.supplier_id)
CROSS JOIN LATERAL (
    SELECT coalesce(round(sum(CASE WHEN d.quantity > 0
                                   THEN rd.quantity * (d.quantity * d.price - d.discount_amount
                                                       + d.purchasecharge_amount) / d.quantity
                                   ELSE rd.quantity * rd.price END), 2), 0) AS inventory,
           coalesce(round(sum(CASE WHEN d.quantity > 0 THEN rd.quantity * d.vat_amount / d.quantity
                                   ELSE 0 END), 2), 0) AS input_tax
    FROM syba_receivingdetail rd
    LEFT JOIN purchase_order_detail d ON d.id = rd.purchase_order_detail_id AND NOT d.disable
    WHERE rd.receiving_id = r.id AND NOT rd.disable) t
WHERE NOT r.disable AND r.cancelled_date IS NULL AND coalesce(r.cancelled_by, '') = ''
  AND (p.id IS NULL OR (NOT p.disable AND p.cancelled_date IS NULL AND coalesce(p.cancelled_by, '') = ''));

-- purchase_journal_line: the entries as journal lines, one per account with an amount.
DROP FUNCTION IF EXISTS purchase_journal_line CASCADE;
CREATE FUNCTION purchase_journal_line(
    p_start_date             timestamp,
    p_end_date               timestamp,
    p_transaction_book_name  text,
    p_company_id             integer,
    p_is_petty_cash          boolean,
    OUT date                 timestamp,
    OUT name                 text,
    OUT tin                  text,
    OUT po_number            text,
    OUT rr_number            text,
    OUT invoice_number       text,
    OUT doc_number           text,
    OUT description          text,
    OUT account_title        text,
    OUT amount               numeric)
RETURNS SETOF record
LANGUAGE sql STABLE AS $$
    SELECT e.date, e.name, e.tin, e.po_number, e.rr_number, e.invoice_number, e.doc_number,
           e.description, a.account_title, a.amount
    FROM purchase_journal_entry e
    CROSS JOIN LATERAL (VALUES (1, 'Inventory', e.inventory),
                               (2, 'Input Tax', e.input_tax),
                               (3, 'Withholding Tax', e.withholding_tax),
                               (4, 'Accounts Payable - Trade', e.inventory + e.input_tax - e.withholding_tax))
                       AS a(position, account_title, amount)
    WHERE e.is_petty_cash = p_is_petty_cash AND a.amount <> 0
      AND (p_company_id IS NULL OR e.company_names_id = p_company_id)
      AND (coalesce(p_transaction_book_name, '') = '' OR e.transaction_book_name ILIKE p_transaction_book_name)
      AND e.date >= p_start_date::date AND e.date < p_end_date::date + 1
    ORDER BY e.date, e.rr_number, a.position;
$$;

-- purchase_journal_pivot: the entries as rows, one column per account.
DROP FUNCTION IF EXISTS purchase_journal_pivot CASCADE;
CREATE FUNCTION purchase_journal_pivot(
    p_start_date               timestamp,
    p_end_date                 timestamp,
    p_transaction_book_name    text,
    p_company_id               integer,
    p_is_petty_cash            boolean,
    OUT date                   timestamp,
    OUT name                   text,
    OUT tin                    text,
    OUT po_number              text,
    OUT rr_number              text,
    OUT invoice_number         text,
    OUT doc_number             text,
    OUT description            text,
    OUT inventory              numeric,
    OUT input_tax              numeric,
    OUT withholding_tax        numeric,
    OUT accounts_payable_trade numeric)
RETURNS SETOF record
LANGUAGE sql STABLE AS $$
    SELECT e.date, e.name, e.tin, e.po_number, e.rr_number, e.invoice_number, e.doc_number,
           e.description, e.inventory, e.input_tax, e.withholding_tax,
           e.inventory + e.input_tax - e.withholding_tax
    FROM purchase_journal_entry e
    WHERE e.is_petty_cash = p_is_petty_cash
      AND e.company_names_id = p_company_id
      AND (coalesce(p_transaction_book_name, '') = '' OR e.transaction_book_name ILIKE p_transaction_book_name)
      AND e.date >= p_start_date::date AND e.date < p_end_date::date + 1
    ORDER BY e.date, e.rr_number;
$$;

-- syBa_spPIVOTPurchasingJournal-Report: the purchasing journal's lines of the company's receiving
-- reports dated start_date to end_date (whole days) in the book.
DROP FUNCTION IF EXISTS "syba_sppivotpurchasingjournal-report" CASCADE;
CREATE FUNCTION "syba_sppivotpurchasingjournal-report"(
    start_date             timestamp,
    end_date               timestamp,
    transaction_book_name  text,
    company_id             integer,
    OUT date               timestamp,
    OUT name               text,
    OUT tin                text,
    OUT po_number          text,
    OUT rr_number          text,
    OUT invoice_number     text,
    OUT doc_number         text,
    OUT description        text,
    OUT account_title      text,
    OUT amount             numeric)
RETURNS SETOF record
LANGUAGE sql STABLE AS $$
    SELECT * FROM purchase_journal_line(start_date, end_date, transaction_book_name, company_id, false);
$$;

-- syBa_spPIVOTPurchasingJournalPettyCash-Report: the petty cash journal's lines of the receiving
-- reports (of every company) dated start_date to end_date (whole days) in the book.
DROP FUNCTION IF EXISTS "syba_sppivotpurchasingjournalpettycash-report" CASCADE;
CREATE FUNCTION "syba_sppivotpurchasingjournalpettycash-report"(
    start_date             timestamp,
    end_date               timestamp,
    transaction_book_name  text,
    OUT date               timestamp,
    OUT name               text,
    OUT tin                text,
    OUT po_number          text,
    OUT rr_number          text,
    OUT invoice_number     text,
    OUT doc_number         text,
    OUT description        text,
    OUT account_title      text,
    OUT amount             numeric)
RETURNS SETOF record
LANGUAGE sql STABLE AS $$
    SELECT * FROM purchase_journal_line(start_date, end_date, transaction_book_name, NULL, true);
$$;

-- syBa_spPIVOTPurchasingJournal: the purchasing journal of the company's receiving reports dated
-- start_date to end_date (whole days) in the book, one row per report, one column per account.
DROP FUNCTION IF EXISTS syba_sppivotpurchasingjournal CASCADE;
CREATE FUNCTION syba_sppivotpurchasingjournal(
    start_date                 timestamp,
    end_date                   timestamp,
    transaction_book_name      text,
    company_id                 integer,
    OUT date                   timestamp,
    OUT name                   text,
    OUT tin                    text,
    OUT po_number              text,
    OUT rr_number              text,
    OUT invoice_number         text,
    OUT doc_number             text,
    OUT description            text,
    OUT inventory              numeric,
    OUT input_tax              numeric,
    OUT withholding_tax        numeric,
    OUT accounts_payable_trade numeric)
RETURNS SETOF record
LANGUAGE sql STABLE AS $$
    SELECT * FROM purchase_journal_pivot(start_date, end_date, transaction_book_name, company_id, false);
$$;

-- syBa_spPIVOTPurchasingJournal-PettyCash: the same for the petty cash journal.
DROP FUNCTION IF EXISTS "syba_sppivotpurchasingjournal-pettycash" CASCADE;
CREATE FUNCTION "syba_sppivotpurchasingjournal-pettycash"(
    start_date                 timestamp,
    end_date                   timestamp,
    transaction_book_name      text,
    company_id                 integer,
    OUT date                   timestamp,
    OUT name                   text,
    OUT tin                    text,
    OUT po_number              text,
    OUT rr_number              text,
    OUT invoice_number         text,
    OUT doc_number             text,
    OUT description            text,
    OUT inventory              numeric,
    OUT input_tax              numeric,
    OUT withholding_tax        numeric,
    OUT accounts_payable_trade numeric)
RETURNS SETOF record
LANGUAGE sql STABLE AS $$
    SELECT * FROM purchase_journal_pivot(start_date, end_date, transaction_book_name, company_id, true);
$$;
