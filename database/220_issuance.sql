-- Issuances (IssuanceDB) and their lines (IssuanceDetailDB). IssuanceDB sends no number and no
-- date: a new issuance is numbered IS-000001, IS-000002, ... by its id and dated when it is made.

CREATE TABLE IF NOT EXISTS issuance (
    id             serial PRIMARY KEY,
    number         text,
    date           timestamp NOT NULL DEFAULT now(),
    department_id  integer NOT NULL DEFAULT 0,
    rsm_by_id      integer NOT NULL DEFAULT 0,
    issued_by_id   integer NOT NULL DEFAULT 0,
    issuance_type  text,
    is_inventory   boolean NOT NULL DEFAULT false,
    remarks        text,
    post           boolean NOT NULL DEFAULT false,
    disable        boolean NOT NULL DEFAULT false,
    user_id        integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS issuance_detail (
    id                   serial PRIMARY KEY,
    issuance_id          integer NOT NULL DEFAULT 0,
    search_barcode_id    integer NOT NULL DEFAULT 0,
    product_id           integer NOT NULL DEFAULT 0,
    receiving_detail_id  integer NOT NULL DEFAULT 0,
    receiving_number     text,
    jo_machine           text,
    quantity             numeric NOT NULL DEFAULT 0,
    remarks              text,
    disable              boolean NOT NULL DEFAULT false,
    user_id              integer NOT NULL DEFAULT 0
);

-- Reservations of received items for job orders (IssuanceReservationDB, 222); issuance lines
-- show how much of their receiving line is reserved.
CREATE TABLE IF NOT EXISTS issuance_reservation (
    id                   serial PRIMARY KEY,
    receiving_detail_id  integer NOT NULL DEFAULT 0,
    job_order_id         integer NOT NULL DEFAULT 0,
    quantity             integer NOT NULL DEFAULT 0,
    remarks              text,
    reserved_by          text,
    reservation_date     timestamp,
    reservation_remarks  text,
    disable              boolean NOT NULL DEFAULT false,
    user_id              integer NOT NULL DEFAULT 0
);

-- The columns IssuanceDB.FillDataRecord reads, with the names of the issuer (personnel, 205) and
-- the department.
DROP VIEW IF EXISTS issuance_list CASCADE;
CREATE VIEW issuance_list AS
SELECT i.id,
       coalesce(i.number, '') AS number,
       i.date,
       i.department_id,
       i.rsm_by_id,
       i.issued_by_id,
       coalesce(i.issuance_type, '') AS issuance_type,
       i.is_inventory,
       coalesce(i.remarks, '') AS remarks,
       concat_ws(' ', nullif(p.first_name, ''), nullif(p.middle_name, ''), nullif(p.last_name, '')) AS issued_by_name,
       coalesce(d.name, '') AS department_by_name,
       i.post
FROM issuance i
LEFT JOIN personnel p ON p.id = i.issued_by_id
LEFT JOIN department d ON d.id = i.department_id;

-- syBa_spIssuanceSelectSingleItem: the issuance with the given id.
DROP FUNCTION IF EXISTS syba_spissuanceselectsingleitem CASCADE;
CREATE FUNCTION syba_spissuanceselectsingleitem(
    INOUT id                integer,
    OUT number              text,
    OUT date                timestamp,
    OUT department_id       integer,
    OUT rsm_by_id           integer,
    OUT issued_by_id        integer,
    OUT issuance_type       text,
    OUT is_inventory        boolean,
    OUT remarks             text,
    OUT issued_by_name      text,
    OUT department_by_name  text,
    OUT post                boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM issuance_list v WHERE v.id = p_id;
END
$$;

-- syBa_spIssuanceSearchList: issuances dated from start_date to end_date (days, both ends
-- included; left out = open) and with the id (0 = any), newest first; for_is keeps only the
-- posted ones. With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spissuancesearchlist CASCADE;
CREATE FUNCTION syba_spissuancesearchlist(
    INOUT record_count      integer DEFAULT NULL,
    for_is                  boolean DEFAULT false,
    start_date              timestamp DEFAULT NULL,
    end_date                timestamp DEFAULT NULL,
    INOUT id                integer DEFAULT 0,
    OUT number              text,
    OUT date                timestamp,
    OUT department_id       integer,
    OUT rsm_by_id           integer,
    OUT issued_by_id        integer,
    OUT issuance_type       text,
    OUT is_inventory        boolean,
    OUT remarks             text,
    OUT issued_by_name      text,
    OUT department_by_name  text,
    OUT post                boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_start date := start_date::date;
    p_end date := end_date::date;
    p_id integer := coalesce(id, 0);
    p_for_is boolean := coalesce(for_is, false);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::text, NULL::timestamp, NULL::integer,
               NULL::integer, NULL::integer, NULL::text, NULL::boolean, NULL::text, NULL::text,
               NULL::text, NULL::boolean
        FROM issuance_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
          AND (p_id = 0 OR v.id = p_id)
          AND (NOT p_for_is OR v.post);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM issuance_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
          AND (p_id = 0 OR v.id = p_id)
          AND (NOT p_for_is OR v.post)
        ORDER BY v.date DESC, v.id DESC;
    END IF;
END
$$;

-- syBa_spIssuanceInsertUpdateSingleItem: id 0 inserts, numbers and dates the issuance and
-- returns the new id; any other id updates that issuance (number and date stay). rows_affected
-- is 0 when no issuance has the id.
DROP FUNCTION IF EXISTS syba_spissuanceinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spissuanceinsertupdatesingleitem(
    department_id      integer,
    rsm_by_id          integer,
    issued_by_id       integer,
    issuance_type      text,
    is_inventory       boolean,
    remarks            text,
    post               boolean,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO issuance AS t (department_id, rsm_by_id, issued_by_id, issuance_type,
                                   is_inventory, remarks, post, user_id)
        VALUES (department_id, rsm_by_id, issued_by_id, issuance_type, is_inventory, remarks,
                post, user_id)
        RETURNING t.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
        UPDATE issuance AS t SET number = 'IS-' || lpad(id::text, 6, '0') WHERE t.id = id;
    ELSE
        UPDATE issuance AS t
        SET department_id = department_id, rsm_by_id = rsm_by_id, issued_by_id = issued_by_id,
            issuance_type = issuance_type, is_inventory = is_inventory, remarks = remarks,
            post = post, user_id = user_id
        WHERE t.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spIssuanceDeleteSingleItem: deletes the issuance; rows_affected is 0 for an unknown id.
DROP FUNCTION IF EXISTS syba_spissuancedeletesingleitem CASCADE;
CREATE FUNCTION syba_spissuancedeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM issuance AS t WHERE t.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- The columns IssuanceDetailDB.FillDataRecord reads: the quantity reserved on the line's
-- receiving line, and the product's code, name and unit.
DROP VIEW IF EXISTS issuance_detail_list CASCADE;
CREATE VIEW issuance_detail_list AS
SELECT d.id,
       d.issuance_id,
       d.product_id,
       d.search_barcode_id,
       d.receiving_detail_id,
       coalesce(d.receiving_number, '') AS receiving_number,
       coalesce(d.jo_machine, '') AS jo_machine,
       d.quantity,
       coalesce((SELECT sum(r.quantity) FROM issuance_reservation r
                 WHERE r.receiving_detail_id = d.receiving_detail_id AND d.receiving_detail_id <> 0
                   AND NOT r.disable), 0)::integer AS reserved_qty,
       coalesce(d.remarks, '') AS remarks,
       d.disable,
       p.code AS product_code,
       p.name AS product_name,
       p.unit_name
FROM issuance_detail d
CROSS JOIN LATERAL product_lookup(d.product_id) p;

-- syBa_spIssuanceDetailSelectSingleItem: the line with the given id.
DROP FUNCTION IF EXISTS syba_spissuancedetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spissuancedetailselectsingleitem(
    INOUT id                 integer,
    OUT issuance_id          integer,
    OUT product_id           integer,
    OUT search_barcode_id    integer,
    OUT receiving_detail_id  integer,
    OUT receiving_number     text,
    OUT jo_machine           text,
    OUT quantity             numeric,
    OUT reserved_qty         integer,
    OUT remarks              text,
    OUT disable              boolean,
    OUT product_code         text,
    OUT product_name         text,
    OUT unit_name            text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM issuance_detail_list v WHERE v.id = p_id;
END
$$;

-- syBa_spIssuanceDetailSearchList: lines of the issuance, of the product and with the id (each
-- 0 = any). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spissuancedetailsearchlist CASCADE;
CREATE FUNCTION syba_spissuancedetailsearchlist(
    INOUT record_count         integer DEFAULT NULL,
    INOUT issuance_id          integer DEFAULT 0,
    INOUT product_id           integer DEFAULT 0,
    INOUT id                   integer DEFAULT 0,
    OUT search_barcode_id      integer,
    OUT receiving_detail_id    integer,
    OUT receiving_number       text,
    OUT jo_machine             text,
    OUT quantity               numeric,
    OUT reserved_qty           integer,
    OUT remarks                text,
    OUT disable                boolean,
    OUT product_code           text,
    OUT product_name           text,
    OUT unit_name              text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_issuance_id integer := coalesce(issuance_id, 0);
    p_product_id integer := coalesce(product_id, 0);
    p_id integer := coalesce(id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer, NULL::integer,
               NULL::integer, NULL::text, NULL::text, NULL::numeric, NULL::integer, NULL::text,
               NULL::boolean, NULL::text, NULL::text, NULL::text
        FROM issuance_detail d
        WHERE (p_issuance_id = 0 OR d.issuance_id = p_issuance_id)
          AND (p_product_id = 0 OR d.product_id = p_product_id)
          AND (p_id = 0 OR d.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.issuance_id, v.product_id, v.id, v.search_barcode_id,
               v.receiving_detail_id, v.receiving_number, v.jo_machine, v.quantity,
               v.reserved_qty, v.remarks, v.disable, v.product_code, v.product_name, v.unit_name
        FROM issuance_detail_list v
        WHERE (p_issuance_id = 0 OR v.issuance_id = p_issuance_id)
          AND (p_product_id = 0 OR v.product_id = p_product_id)
          AND (p_id = 0 OR v.id = p_id)
        ORDER BY v.issuance_id, v.id;
    END IF;
END
$$;

-- syBa_spIssuanceDetailInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that line. rows_affected is 0 when no line has the id.
DROP FUNCTION IF EXISTS syba_spissuancedetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spissuancedetailinsertupdatesingleitem(
    issuance_id          integer,
    search_barcode_id    integer,
    product_id           integer,
    receiving_detail_id  integer,
    receiving_number     text,
    jo_machine           text,
    quantity             numeric,
    remarks              text,
    INOUT id             integer,
    user_id              integer,
    OUT rows_affected    integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO issuance_detail AS t (issuance_id, search_barcode_id, product_id,
                                          receiving_detail_id, receiving_number, jo_machine,
                                          quantity, remarks, user_id)
        VALUES (issuance_id, search_barcode_id, product_id, receiving_detail_id, receiving_number,
                jo_machine, quantity, remarks, user_id)
        RETURNING t.id INTO id;
    ELSE
        UPDATE issuance_detail AS t
        SET issuance_id = issuance_id, search_barcode_id = search_barcode_id,
            product_id = product_id, receiving_detail_id = receiving_detail_id,
            receiving_number = receiving_number, jo_machine = jo_machine, quantity = quantity,
            remarks = remarks, user_id = user_id
        WHERE t.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spIssuanceDetailDeleteSingleItem: deletes the line; rows_affected is 0 for an unknown id.
DROP FUNCTION IF EXISTS syba_spissuancedetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spissuancedetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM issuance_detail AS t WHERE t.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
