-- Service completions (ServiceCompletionDB). The DAL sends no number: a new one is numbered
-- SC-<id, six digits>. The names of the people come from PersonnelDB's personnel_list, the
-- purchase order's number from the syba_purchaseorder table, each when loaded.

CREATE TABLE IF NOT EXISTS service_completion (
    id                     serial PRIMARY KEY,
    number                 text,
    date                   timestamp,
    supplier_id            integer NOT NULL DEFAULT 0,
    purchase_order_id      integer NOT NULL DEFAULT 0,
    date_started           timestamp,
    date_finished          timestamp,
    prepared_by_id         integer NOT NULL DEFAULT 0,
    approved_by_id         integer NOT NULL DEFAULT 0,
    remarks                text,
    certificate_statement  text,
    cancelled_by           text,
    cancelled_date         timestamp,
    cancelled_remarks      text,
    is_reprinted           boolean NOT NULL DEFAULT false,
    post                   boolean NOT NULL DEFAULT false,
    disable                boolean NOT NULL DEFAULT false,
    user_id                integer NOT NULL DEFAULT 0
);

-- The columns ServiceCompletionDB.FillDataRecord reads; only the three cancellation columns may
-- be NULL.
DROP VIEW IF EXISTS service_completion_list CASCADE;
CREATE VIEW service_completion_list AS
SELECT c.id,
       coalesce(c.number, '') AS number,
       coalesce(c.date, '1900-01-01'::timestamp) AS date,
       c.supplier_id,
       c.purchase_order_id,
       coalesce(c.date_started, '1900-01-01'::timestamp) AS date_started,
       coalesce(c.date_finished, '1900-01-01'::timestamp) AS date_finished,
       c.prepared_by_id,
       c.approved_by_id,
       coalesce(c.remarks, '') AS remarks,
       coalesce(c.certificate_statement, '') AS certificate_statement,
       c.cancelled_by,
       c.cancelled_date,
       c.cancelled_remarks,
       c.is_reprinted,
       c.post,
       c.disable,
       coalesce(s.name, '') AS supplier_by_name
FROM service_completion c
LEFT JOIN supplier s ON s.id = c.supplier_id;

-- syBa_spServiceCompletionSelectSingleItem: the service completion with the given id.
DROP FUNCTION IF EXISTS syba_spservicecompletionselectsingleitem CASCADE;
CREATE FUNCTION syba_spservicecompletionselectsingleitem(
    INOUT id                   integer,
    OUT number                 text,
    OUT date                   timestamp,
    OUT supplier_id            integer,
    OUT purchase_order_id      integer,
    OUT date_started           timestamp,
    OUT date_finished          timestamp,
    OUT prepared_by_id         integer,
    OUT approved_by_id         integer,
    OUT remarks                text,
    OUT certificate_statement  text,
    OUT cancelled_by           text,
    OUT cancelled_date         timestamp,
    OUT cancelled_remarks      text,
    OUT is_reprinted           boolean,
    OUT post                   boolean,
    OUT disable                boolean,
    OUT supplier_by_name       text,
    OUT prepared_by_name       text,
    OUT approved_by_name       text,
    OUT purchase_order_no      text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.*,
           optional_lookup_text('personnel_list', 'name', v.prepared_by_id),
           optional_lookup_text('personnel_list', 'name', v.approved_by_id),
           optional_lookup_text('syba_purchaseorder', 'number', v.purchase_order_id)
    FROM service_completion_list v
    WHERE v.id = p_id;
END
$$;

-- syBa_spServiceCompletionSearchList: service completions dated from start_date to end_date
-- (days, both included; a bound left out = open), latest first; for_rsr keeps only the posted,
-- not cancelled ones. With record_count given, one row whose record_count is the number of
-- matches.
DROP FUNCTION IF EXISTS syba_spservicecompletionsearchlist CASCADE;
CREATE FUNCTION syba_spservicecompletionsearchlist(
    INOUT record_count         integer DEFAULT NULL,
    start_date                 timestamp DEFAULT NULL,
    end_date                   timestamp DEFAULT NULL,
    for_rsr                    boolean DEFAULT false,
    OUT id                     integer,
    OUT number                 text,
    OUT date                   timestamp,
    OUT supplier_id            integer,
    OUT purchase_order_id      integer,
    OUT date_started           timestamp,
    OUT date_finished          timestamp,
    OUT prepared_by_id         integer,
    OUT approved_by_id         integer,
    OUT remarks                text,
    OUT certificate_statement  text,
    OUT cancelled_by           text,
    OUT cancelled_date         timestamp,
    OUT cancelled_remarks      text,
    OUT is_reprinted           boolean,
    OUT post                   boolean,
    OUT disable                boolean,
    OUT supplier_by_name       text,
    OUT prepared_by_name       text,
    OUT approved_by_name       text,
    OUT purchase_order_no      text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_for_rsr boolean := coalesce(for_rsr, false);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::text, NULL::timestamp, NULL::integer,
               NULL::integer, NULL::timestamp, NULL::timestamp, NULL::integer, NULL::integer,
               NULL::text, NULL::text, NULL::text, NULL::timestamp, NULL::text, NULL::boolean,
               NULL::boolean, NULL::boolean, NULL::text, NULL::text, NULL::text, NULL::text
        FROM service_completion_list v
        WHERE (start_date IS NULL OR v.date::date >= start_date::date)
          AND (end_date IS NULL OR v.date::date <= end_date::date)
          AND (NOT p_for_rsr OR (v.post AND coalesce(v.cancelled_by, '') = ''));
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*,
               optional_lookup_text('personnel_list', 'name', v.prepared_by_id),
               optional_lookup_text('personnel_list', 'name', v.approved_by_id),
               optional_lookup_text('syba_purchaseorder', 'number', v.purchase_order_id)
        FROM service_completion_list v
        WHERE (start_date IS NULL OR v.date::date >= start_date::date)
          AND (end_date IS NULL OR v.date::date <= end_date::date)
          AND (NOT p_for_rsr OR (v.post AND coalesce(v.cancelled_by, '') = ''))
        ORDER BY v.date DESC, v.id DESC;
    END IF;
END
$$;

-- syBa_spServiceCompletionInsertUpdateSingleItem: id 0 inserts, numbered, and returns the new
-- id; any other id updates that service completion. rows_affected is 0 when none has the id.
DROP FUNCTION IF EXISTS syba_spservicecompletioninsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spservicecompletioninsertupdatesingleitem(
    date                   timestamp,
    supplier_id            integer,
    purchase_order_id      integer,
    date_started           timestamp,
    date_finished          timestamp,
    prepared_by_id         integer,
    approved_by_id         integer,
    remarks                text,
    certificate_statement  text,
    cancelled_by           text,
    cancelled_date         timestamp,
    cancelled_remarks      text,
    is_reprinted           boolean,
    post                   boolean,
    INOUT id               integer,
    user_id                integer,
    OUT rows_affected      integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO service_completion AS c (date, supplier_id, purchase_order_id, date_started,
                                             date_finished, prepared_by_id, approved_by_id,
                                             remarks, certificate_statement, cancelled_by,
                                             cancelled_date, cancelled_remarks, is_reprinted,
                                             post, user_id)
        VALUES (date, supplier_id, purchase_order_id, date_started, date_finished,
                prepared_by_id, approved_by_id, remarks, certificate_statement, cancelled_by,
                cancelled_date, cancelled_remarks, is_reprinted, post, user_id)
        RETURNING c.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
        UPDATE service_completion AS c
        SET number = 'SC-' || lpad(c.id::text, 6, '0')
        WHERE c.id = id;
    ELSE
        UPDATE service_completion AS c
        SET date = date, supplier_id = supplier_id, purchase_order_id = purchase_order_id,
            date_started = date_started, date_finished = date_finished,
            prepared_by_id = prepared_by_id, approved_by_id = approved_by_id, remarks = remarks,
            certificate_statement = certificate_statement, cancelled_by = cancelled_by,
            cancelled_date = cancelled_date, cancelled_remarks = cancelled_remarks,
            is_reprinted = is_reprinted, post = post, user_id = user_id
        WHERE c.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spServiceCompletionDeleteSingleItem: deletes the service completion; rows_affected is 0
-- for an unknown id.
DROP FUNCTION IF EXISTS syba_spservicecompletiondeletesingleitem CASCADE;
CREATE FUNCTION syba_spservicecompletiondeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM service_completion AS c WHERE c.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
