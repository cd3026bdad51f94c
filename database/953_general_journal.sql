-- The general journal and general ledger (BIRReportsDB.GetListGeneralJournal /
-- GetListGeneralLedger). The schema holds no accounting documents, so the journal's lines are a
-- table of their own in its plainest form: the date, account code and title, reference number,
-- description, and the debit and credit (double precision, as the DAL reads them with
-- GetDouble). Nothing in the program writes it: its lines are put in with SQL.

CREATE TABLE IF NOT EXISTS journal_entry_line (
    id             serial PRIMARY KEY,
    date_created   timestamp NOT NULL DEFAULT localtimestamp,
    account_code   text NOT NULL DEFAULT '',
    account_title  text NOT NULL DEFAULT '',
    trx_no         text NOT NULL DEFAULT '',
    remarks        text NOT NULL DEFAULT '',
    debit_amount   double precision NOT NULL DEFAULT 0,
    credit_amount  double precision NOT NULL DEFAULT 0
);

-- syBa_spBIRGeneralJournal: the lines dated start_date to end_date (whole days; a bound left out
-- = open), by date and reference.
DROP FUNCTION IF EXISTS syba_spbirgeneraljournal CASCADE;
CREATE FUNCTION syba_spbirgeneraljournal(
    start_date         timestamp DEFAULT NULL,
    end_date           timestamp DEFAULT NULL,
    OUT date_created   timestamp,
    OUT account_code   text,
    OUT trx_no         text,
    OUT remarks        text,
    OUT debit_amount   double precision,
    OUT credit_amount  double precision)
RETURNS SETOF record
LANGUAGE sql AS $$
    SELECT j.date_created, j.account_code, j.trx_no, j.remarks, j.debit_amount, j.credit_amount
    FROM journal_entry_line j
    WHERE ($1 IS NULL OR j.date_created >= $1::date)
      AND ($2 IS NULL OR j.date_created < $2::date + 1)
    ORDER BY j.date_created, j.trx_no, j.id;
$$;

-- syBa_spBIRGeneralLedger: the same lines by account, then date.
DROP FUNCTION IF EXISTS syba_spbirgeneralledger CASCADE;
CREATE FUNCTION syba_spbirgeneralledger(
    start_date            timestamp DEFAULT NULL,
    end_date              timestamp DEFAULT NULL,
    OUT "mDateCreated"    timestamp,
    OUT "mReferenceNo"    text,
    OUT "mDescription"    text,
    OUT "mAccountCode"    text,
    OUT "mAccountTitle"   text,
    OUT "mDebitAmount"    double precision,
    OUT "mCreditAmount"   double precision)
RETURNS SETOF record
LANGUAGE sql AS $$
    SELECT j.date_created, j.trx_no, j.remarks, j.account_code, j.account_title, j.debit_amount,
           j.credit_amount
    FROM journal_entry_line j
    WHERE ($1 IS NULL OR j.date_created >= $1::date)
      AND ($2 IS NULL OR j.date_created < $2::date + 1)
    ORDER BY j.account_code, j.date_created, j.id;
$$;
