-- Accounts receivable and payable as the browse lists, histories and dashboard read them.
-- An account receivable is a posted sales invoice that is neither cancelled nor disabled (022,
-- 540; its id is the invoice's id): its amount is the sum of its items' quantity x price, less
-- what the lines of collection receipts not cancelled (106) paid on it; it is due the customer's
-- terms (days, 030) after the invoice date.
-- * CollectionReceiptsDetailDB: the receivables still open dated start_date to end_date
--   (syBa_BrowseAccountsReceivableDetailsSearchList), one of them (...SelectSingleItem), its
--   items (syBa_BrowseAccountsReceivableProductDetailsSelectSingleItem) and the payments made on
--   it with the balance after each (syBa_spCollectionReceiptsDetailTransactionHitorySelectSingleItem).
-- * StatementOfAccountsDetailDB.GetArOutstandingBalanceList: the items of a customer's open
--   receivables (syBa_fnGetArOutstandingBalance); is_filter leaves out the items a statement of
--   account (631) already holds.
-- * DashboardDB: the open receivables (syBa_fnGetListDashboardArAging) and the payables
--   (syBa_fnGetListDashboardApAging: posted receiving reports not cancelled (420), at the sum of
--   their lines' quantity x price; the schema records no payments to suppliers) dated
--   start_date to end_date, whole days, a NULL bound = open.

DROP VIEW IF EXISTS accounts_receivable_list CASCADE;
CREATE VIEW accounts_receivable_list AS
SELECT s.id, s.customer_id, coalesce(s.date, '0001-01-01'::timestamp) AS date_created,
       coalesce(c.name, '') AS payee_information_name, coalesce(c.address, '') AS address,
       coalesce(c.tin_no, '') AS tin_no,
       coalesce(s.date_received, s.date, '0001-01-01'::timestamp) AS delivery_date,
       coalesce(s.date, '0001-01-01'::timestamp) + make_interval(days => coalesce(c.terms, 0)) AS due_date,
       coalesce(s.number, '') AS trx_no, coalesce(s.number, '') AS si_no,
       coalesce(d.number, '') AS dr_no,
       CASE WHEN s.is_cwt THEN round(t.total * s.cwt_value / 100, 2) ELSE 0 END AS withholding_tax,
       t.total AS total_amount, t.total - p.paid AS balance, coalesce(s.remarks, '') AS remarks
FROM sales_invoice s
LEFT JOIN customer c ON c.id = s.customer_id
LEFT JOIN delivery_receipts d ON d.id = s.delivery_receipts_id
CROSS JOIN LATERAL (SELECT coalesce(sum(i.quantity * i.price), 0)::numeric AS total
                    FROM sales_invoice_detail i
                    WHERE i.salesinvoice_id = s.id AND NOT i.disable) t
CROSS JOIN LATERAL (SELECT coalesce(sum(x.amount_paid), 0)::numeric AS paid
                    FROM collection_receipts_detail x
                    JOIN collection_receipts r ON r.id = x.collection_receipts_id
                    WHERE x.accounts_receivable_id = s.id AND NOT x.disable
                      AND coalesce(r.cancelled_by, '') = '' AND NOT r.disable) p
WHERE s.post AND coalesce(s.cancelled_by, '') = '' AND NOT s.disable;

-- syBa_BrowseAccountsReceivableDetailsSearchList: the receivables with a balance, dated
-- start_date to end_date (whole days; a bound left out = open), oldest first.
DROP FUNCTION IF EXISTS syba_browseaccountsreceivabledetailssearchlist CASCADE;
CREATE FUNCTION syba_browseaccountsreceivabledetailssearchlist(
    start_date                  timestamp DEFAULT NULL,
    end_date                    timestamp DEFAULT NULL,
    OUT id                      integer,
    OUT date_created            timestamp,
    OUT payee_information_name  text,
    OUT address                 text,
    OUT tin_no                  text,
    OUT delivery_date           timestamp,
    OUT due_date                timestamp,
    OUT trx_no                  text,
    OUT si_no                   text,
    OUT dr_no                   text,
    OUT withholding_tax         numeric,
    OUT total_amount            numeric,
    OUT balance                 numeric,
    OUT remarks                 text)
RETURNS SETOF record
LANGUAGE sql AS $$
    SELECT v.id, v.date_created, v.payee_information_name, v.address, v.tin_no, v.delivery_date,
           v.due_date, v.trx_no, v.si_no, v.dr_no, v.withholding_tax, v.total_amount, v.balance,
           v.remarks
    FROM accounts_receivable_list v
    WHERE v.balance > 0
      AND ($1 IS NULL OR v.date_created >= $1::date)
      AND ($2 IS NULL OR v.date_created < $2::date + 1)
    ORDER BY v.date_created, v.id;
$$;

-- syBa_BrowseAccountsReceivableDetailsSelectSingleItem: the receivable with the given id.
DROP FUNCTION IF EXISTS syba_browseaccountsreceivabledetailsselectsingleitem CASCADE;
CREATE FUNCTION syba_browseaccountsreceivabledetailsselectsingleitem(
    INOUT id                    integer,
    OUT date_created            timestamp,
    OUT payee_information_name  text,
    OUT address                 text,
    OUT tin_no                  text,
    OUT delivery_date           timestamp,
    OUT due_date                timestamp,
    OUT trx_no                  text,
    OUT si_no                   text,
    OUT dr_no                   text,
    OUT withholding_tax         numeric,
    OUT total_amount            numeric,
    OUT balance                 numeric,
    OUT remarks                 text)
RETURNS SETOF record
LANGUAGE sql AS $$
    SELECT v.id, v.date_created, v.payee_information_name, v.address, v.tin_no, v.delivery_date,
           v.due_date, v.trx_no, v.si_no, v.dr_no, v.withholding_tax, v.total_amount, v.balance,
           v.remarks
    FROM accounts_receivable_list v
    WHERE v.id = $1;
$$;

-- syBa_BrowseAccountsReceivableProductDetailsSelectSingleItem: the items of the receivable with
-- the given id: unit and description of the product, quantity, unit price and their product.
DROP FUNCTION IF EXISTS syba_browseaccountsreceivableproductdetailsselectsingleitem CASCADE;
CREATE FUNCTION syba_browseaccountsreceivableproductdetailsselectsingleitem(
    INOUT id               integer,
    OUT unit               text,
    OUT item_description   text,
    OUT quantity           integer,
    OUT unit_price         numeric,
    OUT total_amount       numeric)
RETURNS SETOF record
LANGUAGE sql AS $$
    SELECT i.id, (product_lookup(i.product_id)).unit_name, (product_lookup(i.product_id)).name,
           i.quantity, i.price, (i.quantity * i.price)::numeric
    FROM sales_invoice_detail i
    JOIN accounts_receivable_list v ON v.id = i.salesinvoice_id
    WHERE i.salesinvoice_id = $1 AND NOT i.disable
    ORDER BY i.id;
$$;

-- syBa_spCollectionReceiptsDetailTransactionHitorySelectSingleItem: the payments on the given
-- receivable by collection receipts not cancelled, in date order, each with the receivable's
-- balance after it.
DROP FUNCTION IF EXISTS syba_spcollectionreceiptsdetailtransactionhitoryselectsingleitem CASCADE;
CREATE FUNCTION syba_spcollectionreceiptsdetailtransactionhitoryselectsingleitem(
    accounts_receivable_id  integer,
    OUT date                timestamp,
    OUT number              text,
    OUT amount_paid         numeric,
    OUT balance             numeric)
RETURNS SETOF record
LANGUAGE sql AS $$
    SELECT coalesce(r.date, '0001-01-01'::timestamp), coalesce(r.number, ''), x.amount_paid,
           v.total_amount - sum(x.amount_paid) OVER (ORDER BY r.date, r.id, x.id)
    FROM collection_receipts_detail x
    JOIN collection_receipts r ON r.id = x.collection_receipts_id
    JOIN accounts_receivable_list v ON v.id = x.accounts_receivable_id
    WHERE x.accounts_receivable_id = $1 AND NOT x.disable
      AND coalesce(r.cancelled_by, '') = '' AND NOT r.disable
    ORDER BY r.date, r.id, x.id;
$$;

-- syBa_fnGetArOutstandingBalance: the items of the customer's (0 = every customer's) receivables
-- with a balance, with the number of the billing statement made for the invoice's delivery
-- receipt (751); with is_filter, less the items a statement of account already holds.
DROP FUNCTION IF EXISTS syba_fngetaroutstandingbalance CASCADE;
CREATE FUNCTION syba_fngetaroutstandingbalance(
    customer_id       integer,
    is_filter         boolean,
    OUT id            integer,
    OUT product_id    integer,
    OUT date_created  timestamp,
    OUT billing_no    text,
    OUT si_no         text,
    OUT trx_no        text,
    OUT quantity      numeric,
    OUT product_name  text,
    OUT product_code  text,
    OUT price         numeric,
    OUT amount        numeric,
    OUT vat           numeric,
    OUT net_of_vat    numeric)
RETURNS SETOF record
LANGUAGE sql AS $$
    SELECT i.id, i.product_id, v.date_created,
           coalesce((SELECT b.number FROM sales_billing_statement b
                     JOIN sales_invoice s ON s.delivery_receipts_id = b.delivery_receipts_id
                     WHERE s.id = v.id AND s.delivery_receipts_id <> 0
                       AND coalesce(b.cancelled_by, '') = ''
                     ORDER BY b.id LIMIT 1), ''),
           v.si_no, v.trx_no, i.quantity::numeric, (product_lookup(i.product_id)).name,
           (product_lookup(i.product_id)).code, i.price, (i.quantity * i.price)::numeric, i.vat,
           i.net_of_vat
    FROM sales_invoice_detail i
    JOIN accounts_receivable_list v ON v.id = i.salesinvoice_id
    WHERE NOT i.disable AND v.balance > 0
      AND (coalesce($1, 0) = 0 OR v.customer_id = $1)
      AND (NOT coalesce($2, false)
           OR NOT EXISTS (SELECT 1 FROM statement_of_accounts_detail a
                          JOIN statement_of_accounts h ON h.id = a.soa_id
                          WHERE a.ar_outstanding_bal_id = i.id AND NOT a.disable
                            AND NOT h.disable))
    ORDER BY v.date_created, v.id, i.id;
$$;

-- syBa_fnGetListDashboardArAging: the receivables with a balance dated start_date to end_date,
-- at their balance.
DROP FUNCTION IF EXISTS syba_fngetlistdashboardaraging CASCADE;
CREATE FUNCTION syba_fngetlistdashboardaraging(
    start_date        timestamp,
    end_date          timestamp,
    OUT id            integer,
    OUT date_created  timestamp,
    OUT amount        numeric)
RETURNS SETOF record
LANGUAGE sql AS $$
    SELECT v.id, v.date_created, v.balance
    FROM accounts_receivable_list v
    WHERE v.balance > 0
      AND ($1 IS NULL OR v.date_created >= $1::date)
      AND ($2 IS NULL OR v.date_created < $2::date + 1)
    ORDER BY v.date_created, v.id;
$$;

-- syBa_fnGetListDashboardApAging: the posted receiving reports not cancelled dated start_date to
-- end_date, at the sum of their lines' quantity x price.
DROP FUNCTION IF EXISTS syba_fngetlistdashboardapaging CASCADE;
CREATE FUNCTION syba_fngetlistdashboardapaging(
    start_date        timestamp,
    end_date          timestamp,
    OUT id            integer,
    OUT date_created  timestamp,
    OUT amount        numeric)
RETURNS SETOF record
LANGUAGE sql AS $$
    SELECT r.id, coalesce(r.date, r.date_filed),
           coalesce((SELECT sum(d.quantity * d.price) FROM syba_receivingdetail d
                     WHERE d.receiving_id = r.id AND NOT d.disable), 0)::numeric
    FROM syba_receiving r
    WHERE r.post AND coalesce(r.cancelled_by, '') = '' AND NOT r.disable
      AND ($1 IS NULL OR coalesce(r.date, r.date_filed) >= $1::date)
      AND ($2 IS NULL OR coalesce(r.date, r.date_filed) < $2::date + 1)
    ORDER BY coalesce(r.date, r.date_filed), r.id;
$$;
