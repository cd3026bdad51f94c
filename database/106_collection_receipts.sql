-- Collection receipts (CollectionReceiptsDB) and their lines (CollectionReceiptsDetailDB). A new
-- receipt is numbered CR-000001 and so on. An account receivable is a sales invoice (its id is
-- the invoice's, 951): the customer's name, address and TIN are its invoice's customer's (022,
-- 030), a line shows its invoice's number, delivery receipt number and gross amount (540's
-- sales_invoice_list). The people are personnel (205: name, the preparer's signature). 205 and
-- 540 load after this file, so the views read them through optional_lookup_text (005). crv_no,
-- the number of a cash receipt voucher, stays empty: no table in database/ holds vouchers.

CREATE TABLE IF NOT EXISTS collection_receipts (
    id                      serial PRIMARY KEY,
    number                  text,
    date                    timestamp,
    accounts_receivable_id  integer NOT NULL DEFAULT 0,
    payment_type_id         integer NOT NULL DEFAULT 0,
    bank_id                 integer NOT NULL DEFAULT 0,
    check_date              timestamp,
    check_no                text,
    prepared_by_id          integer NOT NULL DEFAULT 0,
    checked_by_id           integer NOT NULL DEFAULT 0,
    approved_by_id          integer NOT NULL DEFAULT 0,
    payment_for             text,
    remarks                 text,
    post                    boolean NOT NULL DEFAULT false,
    cancelled_by            text,
    cancelled_date          timestamp,
    cancelled_remarks       text,
    disable                 boolean NOT NULL DEFAULT false,
    user_id                 integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS collection_receipts_detail (
    id                      serial PRIMARY KEY,
    collection_receipts_id  integer NOT NULL DEFAULT 0,
    accounts_receivable_id  integer NOT NULL DEFAULT 0,
    amount_paid             numeric NOT NULL DEFAULT 0,
    withholding_tax         numeric NOT NULL DEFAULT 0,
    amount                  numeric NOT NULL DEFAULT 0,
    balance                 numeric NOT NULL DEFAULT 0,
    disable                 boolean NOT NULL DEFAULT false,
    user_id                 integer NOT NULL DEFAULT 0
);

-- The columns CollectionReceiptsDB.FillDataRecord reads, text never NULL (the cancellation
-- columns and the signature may be NULL). The signature goes through optional_lookup_text as hex.
DROP VIEW IF EXISTS collection_receipts_list CASCADE;
CREATE VIEW collection_receipts_list AS
SELECT r.id, coalesce(r.number, '') AS number, coalesce(r.date, '0001-01-01'::timestamp) AS date,
       r.accounts_receivable_id, r.payment_type_id, r.bank_id,
       coalesce(r.check_date, '0001-01-01'::timestamp) AS check_date,
       coalesce(r.check_no, '') AS check_no,
       r.prepared_by_id, optional_lookup_text('personnel_list', 'name', r.prepared_by_id) AS prepared_by_name,
       r.checked_by_id, optional_lookup_text('personnel_list', 'name', r.checked_by_id) AS checked_by_name,
       r.approved_by_id, optional_lookup_text('personnel_list', 'name', r.approved_by_id) AS approved_by_name,
       coalesce(r.payment_for, '') AS payment_for, coalesce(r.remarks, '') AS remarks,
       r.post, r.disable, coalesce(c.name, '') AS customer_name,
       coalesce(c.address, '') AS address, coalesce(c.tin_no, '') AS tin_no,
       r.cancelled_by, r.cancelled_date, r.cancelled_remarks,
       decode(nullif(optional_lookup_text('personnel', 'encode(signature_img, ''hex'')', r.prepared_by_id), ''),
              'hex') AS prepared_by_signature,
       ''::text AS crv_no
FROM collection_receipts r
LEFT JOIN sales_invoice s ON s.id = r.accounts_receivable_id
LEFT JOIN customer c ON c.id = s.customer_id;

-- syBa_spCollectionReceiptsSelectSingleItem: the receipt with the given id.
DROP FUNCTION IF EXISTS syba_spcollectionreceiptsselectsingleitem CASCADE;
CREATE FUNCTION syba_spcollectionreceiptsselectsingleitem(id integer)
RETURNS SETOF collection_receipts_list
LANGUAGE sql AS $$
    SELECT * FROM collection_receipts_list v WHERE v.id = $1;
$$;

-- syBa_spCollectionReceiptsSearchList: receipts dated from start_date to end_date (either left
-- out = no bound). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spcollectionreceiptssearchlist CASCADE;
CREATE FUNCTION syba_spcollectionreceiptssearchlist(
    INOUT record_count          integer DEFAULT NULL,
    start_date                  timestamp DEFAULT NULL,
    end_date                    timestamp DEFAULT NULL,
    OUT id                      integer,
    OUT number                  text,
    OUT date                    timestamp,
    OUT accounts_receivable_id  integer,
    OUT payment_type_id         integer,
    OUT bank_id                 integer,
    OUT check_date              timestamp,
    OUT check_no                text,
    OUT prepared_by_id          integer,
    OUT prepared_by_name        text,
    OUT checked_by_id           integer,
    OUT checked_by_name         text,
    OUT approved_by_id          integer,
    OUT approved_by_name        text,
    OUT payment_for             text,
    OUT remarks                 text,
    OUT post                    boolean,
    OUT disable                 boolean,
    OUT customer_name           text,
    OUT address                 text,
    OUT tin_no                  text,
    OUT cancelled_by            text,
    OUT cancelled_date          timestamp,
    OUT cancelled_remarks       text,
    OUT prepared_by_signature   bytea,
    OUT crv_no                  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_start date := start_date::date;
    p_end date := end_date::date;
BEGIN
    IF p_count_only THEN
        SELECT count(*)::integer INTO record_count
        FROM collection_receipts_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1);
        RETURN NEXT;
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM collection_receipts_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
        ORDER BY v.date, v.id;
    END IF;
END
$$;

-- syBa_spCollectionReceiptsInsertUpdateSingleItem: id 0 inserts, numbers the receipt and returns
-- the new id; any other id updates that receipt. rows_affected is 0 when no receipt has the id.
DROP FUNCTION IF EXISTS syba_spcollectionreceiptsinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spcollectionreceiptsinsertupdatesingleitem(
    date                    timestamp,
    accounts_receivable_id  integer,
    payment_type_id         integer,
    bank_id                 integer,
    check_date              timestamp,
    check_no                text,
    prepared_by_id          integer,
    checked_by_id           integer,
    approved_by_id          integer,
    payment_for             text,
    remarks                 text,
    post                    boolean,
    cancelled_by            text,
    cancelled_date          timestamp,
    cancelled_remarks       text,
    INOUT id                integer,
    user_id                 integer,
    OUT rows_affected       integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO collection_receipts AS r (date, accounts_receivable_id, payment_type_id,
                                              bank_id, check_date, check_no, prepared_by_id,
                                              checked_by_id, approved_by_id, payment_for, remarks,
                                              post, cancelled_by, cancelled_date,
                                              cancelled_remarks, user_id)
        VALUES (date, accounts_receivable_id, payment_type_id,
                bank_id, check_date, check_no, prepared_by_id,
                checked_by_id, approved_by_id, payment_for, remarks,
                post, cancelled_by, cancelled_date,
                cancelled_remarks, user_id)
        RETURNING r.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
        UPDATE collection_receipts AS r SET number = 'CR-' || lpad(r.id::text, 6, '0') WHERE r.id = id;
    ELSE
        UPDATE collection_receipts AS r
        SET date = date, accounts_receivable_id = accounts_receivable_id,
            payment_type_id = payment_type_id, bank_id = bank_id, check_date = check_date,
            check_no = check_no, prepared_by_id = prepared_by_id, checked_by_id = checked_by_id,
            approved_by_id = approved_by_id, payment_for = payment_for, remarks = remarks,
            post = post, cancelled_by = cancelled_by, cancelled_date = cancelled_date,
            cancelled_remarks = cancelled_remarks, user_id = user_id
        WHERE r.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spCollectionReceiptsDeleteSingleItem: deletes the receipt; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spcollectionreceiptsdeletesingleitem CASCADE;
CREATE FUNCTION syba_spcollectionreceiptsdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM collection_receipts AS r WHERE r.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- The columns CollectionReceiptsDetailDB.FillDataRecord reads; total_amount is the amount saved,
-- trx_no and si_no are the invoice's number (as 951 gives them), dr_no its delivery receipt's.
DROP VIEW IF EXISTS collection_receipts_detail_list CASCADE;
CREATE VIEW collection_receipts_detail_list AS
SELECT d.id, d.collection_receipts_id, d.accounts_receivable_id, d.amount_paid,
       d.withholding_tax, d.amount AS total_amount, d.balance, d.disable,
       coalesce(s.number, '') AS trx_no, coalesce(s.number, '') AS si_no,
       coalesce(r.number, '') AS dr_no,
       coalesce(nullif(optional_lookup_text('sales_invoice_list', 'gross_amount', d.accounts_receivable_id), ''),
                '0')::numeric AS sales_invoice_amount
FROM collection_receipts_detail d
LEFT JOIN sales_invoice s ON s.id = d.accounts_receivable_id
LEFT JOIN delivery_receipts r ON r.id = s.delivery_receipts_id;

-- syBa_spCollectionReceiptsDetailSelectSingleItem: the line with the given id.
DROP FUNCTION IF EXISTS syba_spcollectionreceiptsdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spcollectionreceiptsdetailselectsingleitem(id integer)
RETURNS SETOF collection_receipts_detail_list
LANGUAGE sql AS $$
    SELECT * FROM collection_receipts_detail_list v WHERE v.id = $1;
$$;

-- syBa_spCollectionReceiptsDetailSearchList: lines of a receipt and with an id (each 0 = any).
-- With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spcollectionreceiptsdetailsearchlist CASCADE;
CREATE FUNCTION syba_spcollectionreceiptsdetailsearchlist(
    INOUT record_count            integer DEFAULT NULL,
    INOUT collection_receipts_id  integer DEFAULT 0,
    INOUT id                      integer DEFAULT 0,
    OUT accounts_receivable_id    integer,
    OUT amount_paid               numeric,
    OUT withholding_tax           numeric,
    OUT total_amount              numeric,
    OUT balance                   numeric,
    OUT disable                   boolean,
    OUT trx_no                    text,
    OUT si_no                     text,
    OUT dr_no                     text,
    OUT sales_invoice_amount      numeric)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_receipt_id integer := coalesce(collection_receipts_id, 0);
    p_id integer := coalesce(id, 0);
BEGIN
    IF p_count_only THEN
        SELECT count(*)::integer INTO record_count
        FROM collection_receipts_detail_list v
        WHERE (p_receipt_id = 0 OR v.collection_receipts_id = p_receipt_id)
          AND (p_id = 0 OR v.id = p_id);
        collection_receipts_id := NULL;
        id := NULL;
        RETURN NEXT;
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.collection_receipts_id, v.id, v.accounts_receivable_id,
               v.amount_paid, v.withholding_tax, v.total_amount, v.balance, v.disable, v.trx_no,
               v.si_no, v.dr_no, v.sales_invoice_amount
        FROM collection_receipts_detail_list v
        WHERE (p_receipt_id = 0 OR v.collection_receipts_id = p_receipt_id)
          AND (p_id = 0 OR v.id = p_id)
        ORDER BY v.collection_receipts_id, v.id;
    END IF;
END
$$;

-- syBa_spCollectionReceiptsDetailInsertUpdateSingleItem: id 0 inserts and returns the new id; any
-- other id updates that line. rows_affected is 0 when no line has the id.
DROP FUNCTION IF EXISTS syba_spcollectionreceiptsdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spcollectionreceiptsdetailinsertupdatesingleitem(
    collection_receipts_id  integer,
    accounts_receivable_id  integer,
    amount_paid             numeric,
    amount                  numeric,
    balance                 numeric,
    INOUT id                integer,
    user_id                 integer,
    OUT rows_affected       integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO collection_receipts_detail AS d (collection_receipts_id,
                                                     accounts_receivable_id, amount_paid, amount,
                                                     balance, user_id)
        VALUES (collection_receipts_id, accounts_receivable_id, amount_paid, amount, balance,
                user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE collection_receipts_detail AS d
        SET collection_receipts_id = collection_receipts_id,
            accounts_receivable_id = accounts_receivable_id, amount_paid = amount_paid,
            amount = amount, balance = balance, user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spCollectionReceiptsDetailDeleteSingleItem: deletes the line; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spcollectionreceiptsdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spcollectionreceiptsdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM collection_receipts_detail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
