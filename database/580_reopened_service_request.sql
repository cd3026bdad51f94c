-- Reopened service requests (ReopenedServiceRequestDB). Service completions, purchase orders,
-- suppliers and people live in tables outside this file: their numbers and names are returned
-- empty.

CREATE TABLE IF NOT EXISTS reopened_service_request (
    id                      serial PRIMARY KEY,
    date                    timestamp,
    number                  text,
    service_completion_id   integer NOT NULL DEFAULT 0,
    date_started            timestamp,
    date_finished           timestamp,
    prepared_by_id          integer NOT NULL DEFAULT 0,
    noted_by_id             integer NOT NULL DEFAULT 0,
    post                    boolean NOT NULL DEFAULT false,
    cancelled_by            text,
    cancelled_date          timestamp,
    cancelled_remarks       text,
    remarks                 text,
    problem_description     text,
    job_completion_details  text,
    disable                 boolean NOT NULL DEFAULT false,
    user_id                 integer NOT NULL DEFAULT 0
);

-- The columns ReopenedServiceRequestDB.FillDataRecord reads.
DROP VIEW IF EXISTS reopened_service_request_list CASCADE;
CREATE VIEW reopened_service_request_list AS
SELECT r.id, r.date, coalesce(r.number, '') AS number, r.service_completion_id, r.date_started,
       r.date_finished, r.prepared_by_id, r.noted_by_id, r.post, r.disable, r.cancelled_by,
       r.cancelled_date, r.cancelled_remarks, coalesce(r.remarks, '') AS remarks,
       coalesce(r.problem_description, '') AS problem_description,
       coalesce(r.job_completion_details, '') AS job_completion_details,
       ''::text AS prepared_by_name, ''::text AS noted_by_name, ''::text AS supplier_by_name,
       ''::text AS purchase_order_no, ''::text AS service_completion_no
FROM reopened_service_request r;

-- syBa_spReopenedServiceRequestSelectSingleItem: the request with the given id.
DROP FUNCTION IF EXISTS syba_spreopenedservicerequestselectsingleitem CASCADE;
CREATE FUNCTION syba_spreopenedservicerequestselectsingleitem(
    INOUT id                    integer,
    OUT date                    timestamp,
    OUT number                  text,
    OUT service_completion_id   integer,
    OUT date_started            timestamp,
    OUT date_finished           timestamp,
    OUT prepared_by_id          integer,
    OUT noted_by_id             integer,
    OUT post                    boolean,
    OUT disable                 boolean,
    OUT cancelled_by            text,
    OUT cancelled_date          timestamp,
    OUT cancelled_remarks       text,
    OUT remarks                 text,
    OUT problem_description     text,
    OUT job_completion_details  text,
    OUT prepared_by_name        text,
    OUT noted_by_name           text,
    OUT supplier_by_name        text,
    OUT purchase_order_no       text,
    OUT service_completion_no   text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM reopened_service_request_list v WHERE v.id = p_id;
END
$$;

-- syBa_spReopenedServiceRequestSearchList: requests dated from start_date to end_date (either
-- left out = open), newest first. With record_count given, one row whose record_count is the
-- number of them.
DROP FUNCTION IF EXISTS syba_spreopenedservicerequestsearchlist CASCADE;
CREATE FUNCTION syba_spreopenedservicerequestsearchlist(
    INOUT record_count          integer DEFAULT NULL,
    start_date                  timestamp DEFAULT NULL,
    end_date                    timestamp DEFAULT NULL,
    OUT id                      integer,
    OUT date                    timestamp,
    OUT number                  text,
    OUT service_completion_id   integer,
    OUT date_started            timestamp,
    OUT date_finished           timestamp,
    OUT prepared_by_id          integer,
    OUT noted_by_id             integer,
    OUT post                    boolean,
    OUT disable                 boolean,
    OUT cancelled_by            text,
    OUT cancelled_date          timestamp,
    OUT cancelled_remarks       text,
    OUT remarks                 text,
    OUT problem_description     text,
    OUT job_completion_details  text,
    OUT prepared_by_name        text,
    OUT noted_by_name           text,
    OUT supplier_by_name        text,
    OUT purchase_order_no       text,
    OUT service_completion_no   text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_start date := start_date::date;
    p_end date := end_date::date;
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::timestamp, NULL::text, NULL::integer,
               NULL::timestamp, NULL::timestamp, NULL::integer, NULL::integer, NULL::boolean,
               NULL::boolean, NULL::text, NULL::timestamp, NULL::text, NULL::text, NULL::text,
               NULL::text, NULL::text, NULL::text, NULL::text, NULL::text, NULL::text
        FROM reopened_service_request_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM reopened_service_request_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
        ORDER BY v.date DESC, v.id DESC;
    END IF;
END
$$;

-- syBa_spReopenedServiceRequestInsertUpdateSingleItem: id 0 inserts, numbers the request
-- (RSR-000123) and returns the new id; any other id updates that request. rows_affected is 0 when
-- no request has the id.
DROP FUNCTION IF EXISTS syba_spreopenedservicerequestinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spreopenedservicerequestinsertupdatesingleitem(
    date                    timestamp,
    service_completion_id   integer,
    date_started            timestamp,
    date_finished           timestamp,
    prepared_by_id          integer,
    noted_by_id             integer,
    post                    boolean,
    cancelled_by            text,
    cancelled_date          timestamp,
    cancelled_remarks       text,
    remarks                 text,
    problem_description     text,
    job_completion_details  text,
    INOUT id                integer,
    user_id                 integer,
    OUT rows_affected       integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO reopened_service_request AS r (date, service_completion_id, date_started,
                                                   date_finished, prepared_by_id, noted_by_id,
                                                   post, cancelled_by, cancelled_date,
                                                   cancelled_remarks, remarks,
                                                   problem_description, job_completion_details,
                                                   user_id)
        VALUES (date, service_completion_id, date_started, date_finished, prepared_by_id,
                noted_by_id, post, cancelled_by, cancelled_date, cancelled_remarks, remarks,
                problem_description, job_completion_details, user_id)
        RETURNING r.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
        UPDATE reopened_service_request AS r SET number = 'RSR-' || lpad(id::text, 6, '0')
        WHERE r.id = id;
    ELSE
        UPDATE reopened_service_request AS r
        SET date = date, service_completion_id = service_completion_id,
            date_started = date_started, date_finished = date_finished,
            prepared_by_id = prepared_by_id, noted_by_id = noted_by_id, post = post,
            cancelled_by = cancelled_by, cancelled_date = cancelled_date,
            cancelled_remarks = cancelled_remarks, remarks = remarks,
            problem_description = problem_description,
            job_completion_details = job_completion_details, user_id = user_id
        WHERE r.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spReopenedServiceRequestDeleteSingleItem: deletes the request; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spreopenedservicerequestdeletesingleitem CASCADE;
CREATE FUNCTION syba_spreopenedservicerequestdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM reopened_service_request AS r WHERE r.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
