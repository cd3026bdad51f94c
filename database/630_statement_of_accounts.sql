-- Statements of account (StatementOfAccountsDB). The table is made by 022_sales_documents.sql.
-- The DAL sends neither date nor number: a new statement is dated when it is saved and numbered
-- SOA-<id, six digits>. The names of the people who prepared and approved one come from
-- PersonnelDB's personnel_list.

-- The columns StatementOfAccountsDB.FillDataRecord reads but the names of the people, none
-- NULL.
DROP VIEW IF EXISTS statement_of_accounts_list CASCADE;
CREATE VIEW statement_of_accounts_list AS
SELECT s.id,
       coalesce(s.date, '1900-01-01'::timestamp) AS date,
       coalesce(s.number, '') AS number,
       s.customer_id,
       s.prepared_by_id,
       s.approved_by_id,
       coalesce(s.attention, '') AS attention,
       coalesce(s.remarks, '') AS remarks,
       s.with_quote,
       coalesce(s.subject_for_email, '') AS subject_for_email,
       coalesce(s.notes, '') AS notes,
       s.post,
       s.disable,
       coalesce(s.required_type, '') AS required_type,
       s.is_vat,
       s.downpayment_type_value,
       coalesce(c.name, '') AS customer_name
FROM statement_of_accounts s
LEFT JOIN customer c ON c.id = s.customer_id;

-- syBa_spStatementOfAccountsSelectSingleItem: the statement with the given id.
DROP FUNCTION IF EXISTS syba_spstatementofaccountsselectsingleitem CASCADE;
CREATE FUNCTION syba_spstatementofaccountsselectsingleitem(
    INOUT id                    integer,
    OUT date                    timestamp,
    OUT number                  text,
    OUT customer_id             integer,
    OUT prepared_by_id          integer,
    OUT approved_by_id          integer,
    OUT attention               text,
    OUT remarks                 text,
    OUT with_quote              boolean,
    OUT subject_for_email       text,
    OUT notes                   text,
    OUT post                    boolean,
    OUT disable                 boolean,
    OUT required_type           text,
    OUT is_vat                  boolean,
    OUT downpayment_type_value  integer,
    OUT customer_name           text,
    OUT prepared_by_name        text,
    OUT approved_by_name        text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.*,
           optional_lookup_text('personnel_list', 'name', v.prepared_by_id),
           optional_lookup_text('personnel_list', 'name', v.approved_by_id)
    FROM statement_of_accounts_list v
    WHERE v.id = p_id;
END
$$;

-- syBa_spStatementOfAccountsSearchList: statements dated from start_date to end_date (days,
-- both included; a bound left out = open), latest first. With record_count given, one row
-- whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spstatementofaccountssearchlist CASCADE;
CREATE FUNCTION syba_spstatementofaccountssearchlist(
    INOUT record_count          integer DEFAULT NULL,
    start_date                  timestamp DEFAULT NULL,
    end_date                    timestamp DEFAULT NULL,
    OUT id                      integer,
    OUT date                    timestamp,
    OUT number                  text,
    OUT customer_id             integer,
    OUT prepared_by_id          integer,
    OUT approved_by_id          integer,
    OUT attention               text,
    OUT remarks                 text,
    OUT with_quote              boolean,
    OUT subject_for_email       text,
    OUT notes                   text,
    OUT post                    boolean,
    OUT disable                 boolean,
    OUT required_type           text,
    OUT is_vat                  boolean,
    OUT downpayment_type_value  integer,
    OUT customer_name           text,
    OUT prepared_by_name        text,
    OUT approved_by_name        text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::timestamp, NULL::text, NULL::integer,
               NULL::integer, NULL::integer, NULL::text, NULL::text, NULL::boolean, NULL::text,
               NULL::text, NULL::boolean, NULL::boolean, NULL::text, NULL::boolean,
               NULL::integer, NULL::text, NULL::text, NULL::text
        FROM statement_of_accounts_list v
        WHERE (start_date IS NULL OR v.date::date >= start_date::date)
          AND (end_date IS NULL OR v.date::date <= end_date::date);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*,
               optional_lookup_text('personnel_list', 'name', v.prepared_by_id),
               optional_lookup_text('personnel_list', 'name', v.approved_by_id)
        FROM statement_of_accounts_list v
        WHERE (start_date IS NULL OR v.date::date >= start_date::date)
          AND (end_date IS NULL OR v.date::date <= end_date::date)
        ORDER BY v.date DESC, v.id DESC;
    END IF;
END
$$;

-- syBa_spStatementOfAccountsInsertUpdateSingleItem: id 0 inserts, dated now and numbered, and
-- returns the new id; any other id updates that statement. rows_affected is 0 when no statement
-- has the id.
DROP FUNCTION IF EXISTS syba_spstatementofaccountsinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spstatementofaccountsinsertupdatesingleitem(
    customer_id             integer,
    prepared_by_id          integer,
    approved_by_id          integer,
    attention               text,
    remarks                 text,
    with_quote              boolean,
    subject_for_email       text,
    notes                   text,
    post                    boolean,
    required_type           text,
    is_vat                  boolean,
    downpayment_type_value  integer,
    INOUT id                integer,
    user_id                 integer,
    OUT rows_affected       integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO statement_of_accounts AS s (date, customer_id, prepared_by_id,
                                                approved_by_id, attention, remarks, with_quote,
                                                subject_for_email, notes, post, required_type,
                                                is_vat, downpayment_type_value, user_id)
        VALUES (localtimestamp, customer_id, prepared_by_id, approved_by_id, attention, remarks,
                with_quote, subject_for_email, notes, post, required_type, is_vat,
                downpayment_type_value, user_id)
        RETURNING s.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
        UPDATE statement_of_accounts AS s
        SET number = 'SOA-' || lpad(s.id::text, 6, '0')
        WHERE s.id = id;
    ELSE
        UPDATE statement_of_accounts AS s
        SET customer_id = customer_id, prepared_by_id = prepared_by_id,
            approved_by_id = approved_by_id, attention = attention, remarks = remarks,
            with_quote = with_quote, subject_for_email = subject_for_email, notes = notes,
            post = post, required_type = required_type, is_vat = is_vat,
            downpayment_type_value = downpayment_type_value, user_id = user_id
        WHERE s.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spStatementOfAccountsDeleteSingleItem: deletes the statement; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spstatementofaccountsdeletesingleitem CASCADE;
CREATE FUNCTION syba_spstatementofaccountsdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM statement_of_accounts AS s WHERE s.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
