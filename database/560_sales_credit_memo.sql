-- Sales credit memos (SalesCreditMemoDB; table sales_credit_memo from 022_sales_documents.sql)
-- and their items (SalesCreditMemoDetailDB, which sends and reads the credit memo's id as
-- sales_debit_memo_id). The names of the people who prepared and approved a memo come from
-- personnel (205).

CREATE TABLE IF NOT EXISTS sales_credit_memo_detail (
    id                         serial PRIMARY KEY,
    sales_credit_memo_id       integer NOT NULL DEFAULT 0,
    service_invoice_id         integer NOT NULL DEFAULT 0,
    service_invoice_detail_id  integer NOT NULL DEFAULT 0,
    quantity                   numeric NOT NULL DEFAULT 0,
    unit_id                    integer NOT NULL DEFAULT 0,
    billed_at                  numeric NOT NULL DEFAULT 0,
    should_be                  numeric NOT NULL DEFAULT 0,
    amount                     numeric NOT NULL DEFAULT 0,
    disable                    boolean NOT NULL DEFAULT false,
    user_id                    integer NOT NULL DEFAULT 0
);

-- The columns SalesCreditMemoDB.FillDataRecord reads, with the invoice's number and the
-- customer's name.
DROP VIEW IF EXISTS sales_credit_memo_list CASCADE;
CREATE VIEW sales_credit_memo_list AS
SELECT m.id, m.date, coalesce(m.number, '') AS number, m.customer_id,
       coalesce(m.tin, '') AS tin, m.sales_invoice_id, m.currency_by_id, m.amount,
       m.attention_id, coalesce(m.attention_type, '') AS attention_type, m.prepared_by_id,
       m.approved_by_id, m.approved_date, coalesce(m.remarks, '') AS remarks, m.post, m.disable,
       m.cancelled_by, m.cancelled_date, m.cancelled_remarks,
       coalesce(m.particulars, '') AS particulars, coalesce(pa.name, '') AS approved_by_name,
       coalesce(pp.name, '') AS prepared_by_name, coalesce(s.number, '') AS salesinvoice_no,
       coalesce(c.name, '') AS customer_name
FROM sales_credit_memo m
LEFT JOIN sales_invoice s ON s.id = m.sales_invoice_id
LEFT JOIN customer c ON c.id = m.customer_id
LEFT JOIN personnel_list pa ON pa.id = m.approved_by_id
LEFT JOIN personnel_list pp ON pp.id = m.prepared_by_id;

-- syBa_spSalesCreditMemoSelectSingleItem: the credit memo with the given id.
DROP FUNCTION IF EXISTS syba_spsalescreditmemoselectsingleitem CASCADE;
CREATE FUNCTION syba_spsalescreditmemoselectsingleitem(
    INOUT id               integer,
    OUT date               timestamp,
    OUT number             text,
    OUT customer_id        integer,
    OUT tin                text,
    OUT sales_invoice_id   integer,
    OUT currency_by_id     integer,
    OUT amount             numeric,
    OUT attention_id       integer,
    OUT attention_type     text,
    OUT prepared_by_id     integer,
    OUT approved_by_id     integer,
    OUT approved_date      timestamp,
    OUT remarks            text,
    OUT post               boolean,
    OUT disable            boolean,
    OUT cancelled_by       text,
    OUT cancelled_date     timestamp,
    OUT cancelled_remarks  text,
    OUT particulars        text,
    OUT approved_by_name   text,
    OUT prepared_by_name   text,
    OUT salesinvoice_no    text,
    OUT customer_name      text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM sales_credit_memo_list v WHERE v.id = p_id;
END
$$;

-- syBa_spSalesCreditMemoSearchList: credit memos dated from start_date to end_date (either left out =
-- open), newest first. With record_count given, one row whose record_count is the number of them.
DROP FUNCTION IF EXISTS syba_spsalescreditmemosearchlist CASCADE;
CREATE FUNCTION syba_spsalescreditmemosearchlist(
    INOUT record_count     integer DEFAULT NULL,
    start_date             timestamp DEFAULT NULL,
    end_date               timestamp DEFAULT NULL,
    OUT id                 integer,
    OUT date               timestamp,
    OUT number             text,
    OUT customer_id        integer,
    OUT tin                text,
    OUT sales_invoice_id   integer,
    OUT currency_by_id     integer,
    OUT amount             numeric,
    OUT attention_id       integer,
    OUT attention_type     text,
    OUT prepared_by_id     integer,
    OUT approved_by_id     integer,
    OUT approved_date      timestamp,
    OUT remarks            text,
    OUT post               boolean,
    OUT disable            boolean,
    OUT cancelled_by       text,
    OUT cancelled_date     timestamp,
    OUT cancelled_remarks  text,
    OUT particulars        text,
    OUT approved_by_name   text,
    OUT prepared_by_name   text,
    OUT salesinvoice_no    text,
    OUT customer_name      text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_start date := start_date::date;
    p_end date := end_date::date;
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::timestamp, NULL::text, NULL::integer,
               NULL::text, NULL::integer, NULL::integer, NULL::numeric, NULL::integer,
               NULL::text, NULL::integer, NULL::integer, NULL::timestamp, NULL::text,
               NULL::boolean, NULL::boolean, NULL::text, NULL::timestamp, NULL::text,
               NULL::text, NULL::text, NULL::text, NULL::text, NULL::text
        FROM sales_credit_memo_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM sales_credit_memo_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
        ORDER BY v.date DESC, v.id DESC;
    END IF;
END
$$;

-- syBa_spSalesCreditMemoInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that credit memo. rows_affected is 0 when no credit memo has the id.
DROP FUNCTION IF EXISTS syba_spsalescreditmemoinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spsalescreditmemoinsertupdatesingleitem(
    date               timestamp,
    number             text,
    customer_id        integer,
    tin                text,
    sales_invoice_id   integer,
    currency_by_id     integer,
    amount             numeric,
    attention_id       integer,
    attention_type     text,
    prepared_by_id     integer,
    approved_by_id     integer,
    approved_date      timestamp,
    remarks            text,
    post               boolean,
    cancelled_by       text,
    cancelled_date     timestamp,
    cancelled_remarks  text,
    particulars        text,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO sales_credit_memo AS m (date, number, customer_id, tin, sales_invoice_id,
                                   currency_by_id, amount, attention_id, attention_type,
                                   prepared_by_id, approved_by_id, approved_date, remarks, post,
                                   cancelled_by, cancelled_date, cancelled_remarks, particulars,
                                   user_id)
        VALUES (date, number, customer_id, tin, sales_invoice_id, currency_by_id, amount,
                attention_id, attention_type, prepared_by_id, approved_by_id, approved_date,
                remarks, post, cancelled_by, cancelled_date, cancelled_remarks, particulars,
                user_id)
        RETURNING m.id INTO id;
    ELSE
        UPDATE sales_credit_memo AS m
        SET date = date, number = number, customer_id = customer_id, tin = tin,
            sales_invoice_id = sales_invoice_id, currency_by_id = currency_by_id,
            amount = amount, attention_id = attention_id, attention_type = attention_type,
            prepared_by_id = prepared_by_id, approved_by_id = approved_by_id,
            approved_date = approved_date, remarks = remarks, post = post,
            cancelled_by = cancelled_by, cancelled_date = cancelled_date,
            cancelled_remarks = cancelled_remarks, particulars = particulars, user_id = user_id
        WHERE m.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spSalesCreditMemoDeleteSingleItem: deletes the credit memo; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_spsalescreditmemodeletesingleitem CASCADE;
CREATE FUNCTION syba_spsalescreditmemodeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM sales_credit_memo AS m WHERE m.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- The columns SalesCreditMemoDetailDB.FillDataRecord reads.
DROP VIEW IF EXISTS sales_credit_memo_detail_list CASCADE;
CREATE VIEW sales_credit_memo_detail_list AS
SELECT d.id, d.sales_credit_memo_id AS sales_debit_memo_id, d.service_invoice_id,
       d.service_invoice_detail_id, d.quantity, d.unit_id, d.billed_at, d.should_be, d.amount,
       d.disable
FROM sales_credit_memo_detail d;

-- syBa_spSalesCreditMemoDetailSelectSingleItem: the item with the given id.
DROP FUNCTION IF EXISTS syba_spsalescreditmemodetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spsalescreditmemodetailselectsingleitem(
    INOUT id                       integer,
    OUT sales_debit_memo_id       integer,
    OUT service_invoice_id        integer,
    OUT service_invoice_detail_id integer,
    OUT quantity                  numeric,
    OUT unit_id                   integer,
    OUT billed_at                 numeric,
    OUT should_be                 numeric,
    OUT amount                    numeric,
    OUT disable                   boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM sales_credit_memo_detail_list v WHERE v.id = p_id;
END
$$;

-- syBa_spSalesCreditMemoDetailSearchList: the items of the memo whose id SalesCreditMemoDetailDB sends
-- as sales_debit_memo_id (0 = every memo's). With record_count given, one row whose record_count
-- is the number of them.
DROP FUNCTION IF EXISTS syba_spsalescreditmemodetailsearchlist CASCADE;
CREATE FUNCTION syba_spsalescreditmemodetailsearchlist(
    INOUT record_count             integer DEFAULT NULL,
    OUT id                         integer,
    INOUT sales_debit_memo_id     integer DEFAULT 0,
    OUT service_invoice_id        integer,
    OUT service_invoice_detail_id integer,
    OUT quantity                  numeric,
    OUT unit_id                   integer,
    OUT billed_at                 numeric,
    OUT should_be                 numeric,
    OUT amount                    numeric,
    OUT disable                   boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_memo_id integer := coalesce(sales_debit_memo_id, 0);
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer, NULL::integer,
               NULL::numeric, NULL::integer, NULL::numeric, NULL::numeric, NULL::numeric,
               NULL::boolean
        FROM sales_credit_memo_detail_list v
        WHERE (p_memo_id = 0 OR v.sales_debit_memo_id = p_memo_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM sales_credit_memo_detail_list v
        WHERE (p_memo_id = 0 OR v.sales_debit_memo_id = p_memo_id)
        ORDER BY v.sales_debit_memo_id, v.id;
    END IF;
END
$$;

-- syBa_spSalesCreditMemoDetailInsertUpdateSingleItem: id 0 inserts and returns the new id; any other
-- id updates that item. rows_affected is 0 when no item has the id.
DROP FUNCTION IF EXISTS syba_spsalescreditmemodetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spsalescreditmemodetailinsertupdatesingleitem(
    sales_debit_memo_id        integer,
    service_invoice_id         integer,
    service_invoice_detail_id  integer,
    quantity                   numeric,
    unit_id                    integer,
    billed_at                  numeric,
    should_be                  numeric,
    amount                     numeric,
    INOUT id                   integer,
    user_id                    integer,
    OUT rows_affected          integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO sales_credit_memo_detail AS d (sales_credit_memo_id, service_invoice_id,
                                          service_invoice_detail_id, quantity, unit_id,
                                          billed_at, should_be, amount, user_id)
        VALUES (sales_debit_memo_id, service_invoice_id, service_invoice_detail_id, quantity,
                unit_id, billed_at, should_be, amount, user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE sales_credit_memo_detail AS d
        SET sales_credit_memo_id = sales_debit_memo_id, service_invoice_id = service_invoice_id,
            service_invoice_detail_id = service_invoice_detail_id, quantity = quantity,
            unit_id = unit_id, billed_at = billed_at, should_be = should_be, amount = amount,
            user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spSalesCreditMemoDetailDeleteSingleItem: deletes the item; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_spsalescreditmemodetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spsalescreditmemodetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM sales_credit_memo_detail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
