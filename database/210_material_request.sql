-- Material requests (MaterialRequestDB) and their lines (MaterialRequestDetailDB). The requests
-- are searched by number, the lines by their request.

CREATE TABLE IF NOT EXISTS material_request (
    id                serial PRIMARY KEY,
    number            text,
    date              timestamp,
    project_id        integer NOT NULL DEFAULT 0,
    department_id     integer NOT NULL DEFAULT 0,
    priority_level    text,
    is_non_inventory  boolean NOT NULL DEFAULT false,
    requested_by_id   integer NOT NULL DEFAULT 0,
    checked_by_id     integer NOT NULL DEFAULT 0,
    approved_by_id    integer NOT NULL DEFAULT 0,
    post              boolean NOT NULL DEFAULT false,
    disable           boolean NOT NULL DEFAULT false,
    user_id           integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS material_request_detail (
    id                   serial PRIMARY KEY,
    material_request_id  integer NOT NULL DEFAULT 0,
    product_id           integer NOT NULL DEFAULT 0,
    quantity             numeric NOT NULL DEFAULT 0,
    unit_id              integer NOT NULL DEFAULT 0,
    current_stock_lvl    numeric NOT NULL DEFAULT 0,
    expiry_date          timestamp,
    receiving_id         integer NOT NULL DEFAULT 0,
    remarks              text,
    disable              boolean NOT NULL DEFAULT false,
    user_id              integer NOT NULL DEFAULT 0
);

-- syBa_spMaterialRequestSelectSingleItem: the request with the given id.
DROP FUNCTION IF EXISTS syba_spmaterialrequestselectsingleitem CASCADE;
CREATE FUNCTION syba_spmaterialrequestselectsingleitem(
    INOUT id              integer,
    OUT number            text,
    OUT date              timestamp,
    OUT project_id        integer,
    OUT department_id     integer,
    OUT priority_level    text,
    OUT is_non_inventory  boolean,
    OUT requested_by_id   integer,
    OUT checked_by_id     integer,
    OUT approved_by_id    integer,
    OUT post              boolean,
    OUT disable           boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT t.id, coalesce(t.number, ''), coalesce(t.date, TIMESTAMP '0001-01-01'), t.project_id,
           t.department_id, coalesce(t.priority_level, ''), t.is_non_inventory,
           t.requested_by_id, t.checked_by_id, t.approved_by_id, t.post, t.disable
    FROM material_request t
    WHERE t.id = p_id;
END
$$;

-- syBa_spMaterialRequestSearchList: the requests whose number contains the given text (left out =
-- any), newest first. With record_count given, one row whose record_count is their number.
DROP FUNCTION IF EXISTS syba_spmaterialrequestsearchlist CASCADE;
CREATE FUNCTION syba_spmaterialrequestsearchlist(
    INOUT record_count    integer DEFAULT NULL,
    INOUT number          text DEFAULT NULL,
    OUT id                integer,
    OUT date              timestamp,
    OUT project_id        integer,
    OUT department_id     integer,
    OUT priority_level    text,
    OUT is_non_inventory  boolean,
    OUT requested_by_id   integer,
    OUT checked_by_id     integer,
    OUT approved_by_id    integer,
    OUT post              boolean,
    OUT disable           boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_number text := number;
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::text, NULL::integer, NULL::timestamp, NULL::integer,
               NULL::integer, NULL::text, NULL::boolean, NULL::integer, NULL::integer,
               NULL::integer, NULL::boolean, NULL::boolean
        FROM material_request t
        WHERE (p_number IS NULL OR t.number ILIKE '%' || p_number || '%');
    ELSE
        RETURN QUERY
        SELECT NULL::integer, coalesce(t.number, ''), t.id, coalesce(t.date, TIMESTAMP '0001-01-01'),
               t.project_id, t.department_id, coalesce(t.priority_level, ''), t.is_non_inventory,
               t.requested_by_id, t.checked_by_id, t.approved_by_id, t.post, t.disable
        FROM material_request t
        WHERE (p_number IS NULL OR t.number ILIKE '%' || p_number || '%')
        ORDER BY t.date DESC, t.id DESC;
    END IF;
END
$$;

-- syBa_spMaterialRequestInsertUpdateSingleItem: id 0 inserts and returns the new id; any other
-- id updates that request. rows_affected is 0 when no request has the id.
DROP FUNCTION IF EXISTS syba_spmaterialrequestinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spmaterialrequestinsertupdatesingleitem(
    number             text,
    date               timestamp,
    project_id         integer,
    department_id      integer,
    priority_level     text,
    is_non_inventory   boolean,
    requested_by_id    integer,
    checked_by_id      integer,
    approved_by_id     integer,
    post               boolean,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO material_request AS t (number, date, project_id, department_id,
                                           priority_level, is_non_inventory, requested_by_id,
                                           checked_by_id, approved_by_id, post, user_id)
        VALUES (number, date, project_id, department_id, priority_level, is_non_inventory,
                requested_by_id, checked_by_id, approved_by_id, post, user_id)
        RETURNING t.id INTO id;
    ELSE
        UPDATE material_request AS t
        SET number = number, date = date, project_id = project_id,
            department_id = department_id, priority_level = priority_level,
            is_non_inventory = is_non_inventory, requested_by_id = requested_by_id,
            checked_by_id = checked_by_id, approved_by_id = approved_by_id, post = post,
            user_id = user_id
        WHERE t.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spMaterialRequestDeleteSingleItem: deletes the request; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_spmaterialrequestdeletesingleitem CASCADE;
CREATE FUNCTION syba_spmaterialrequestdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM material_request AS t WHERE t.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spMaterialRequestDetailSelectSingleItem: the line with the given id.
DROP FUNCTION IF EXISTS syba_spmaterialrequestdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spmaterialrequestdetailselectsingleitem(
    INOUT id                 integer,
    OUT material_request_id  integer,
    OUT product_id           integer,
    OUT quantity             numeric,
    OUT unit_id              integer,
    OUT current_stock_lvl    numeric,
    OUT expiry_date          timestamp,
    OUT receiving_id         integer,
    OUT remarks              text,
    OUT disable              boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT t.id, t.material_request_id, t.product_id, t.quantity, t.unit_id, t.current_stock_lvl,
           coalesce(t.expiry_date, TIMESTAMP '0001-01-01'), t.receiving_id,
           coalesce(t.remarks, ''), t.disable
    FROM material_request_detail t
    WHERE t.id = p_id;
END
$$;

-- syBa_spMaterialRequestDetailSearchList: the lines of the given request (0 = every request's),
-- by request. With record_count given, one row whose record_count is the number of lines.
DROP FUNCTION IF EXISTS syba_spmaterialrequestdetailsearchlist CASCADE;
CREATE FUNCTION syba_spmaterialrequestdetailsearchlist(
    INOUT record_count         integer DEFAULT NULL,
    INOUT material_request_id  integer DEFAULT 0,
    OUT id                     integer,
    OUT product_id           integer,
    OUT quantity             numeric,
    OUT unit_id              integer,
    OUT current_stock_lvl    numeric,
    OUT expiry_date          timestamp,
    OUT receiving_id         integer,
    OUT remarks              text,
    OUT disable              boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_request_id integer := coalesce(material_request_id, 0);
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer, NULL::numeric,
               NULL::integer, NULL::numeric, NULL::timestamp, NULL::integer, NULL::text,
               NULL::boolean
        FROM material_request_detail t
        WHERE (p_request_id = 0 OR t.material_request_id = p_request_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, t.material_request_id, t.id, t.product_id, t.quantity, t.unit_id,
               t.current_stock_lvl, coalesce(t.expiry_date, TIMESTAMP '0001-01-01'),
               t.receiving_id, coalesce(t.remarks, ''), t.disable
        FROM material_request_detail t
        WHERE (p_request_id = 0 OR t.material_request_id = p_request_id)
        ORDER BY t.material_request_id, t.id;
    END IF;
END
$$;

-- syBa_spMaterialRequestDetailInsertUpdateSingleItem: id 0 inserts and returns the new id; any
-- other id updates that line. rows_affected is 0 when no line has the id.
DROP FUNCTION IF EXISTS syba_spmaterialrequestdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spmaterialrequestdetailinsertupdatesingleitem(
    material_request_id  integer,
    product_id           integer,
    quantity             numeric,
    unit_id              integer,
    current_stock_lvl    numeric,
    expiry_date          timestamp,
    receiving_id         integer,
    remarks              text,
    INOUT id             integer,
    user_id              integer,
    OUT rows_affected    integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO material_request_detail AS t (material_request_id, product_id, quantity,
                                                  unit_id, current_stock_lvl, expiry_date,
                                                  receiving_id, remarks, user_id)
        VALUES (material_request_id, product_id, quantity, unit_id, current_stock_lvl,
                expiry_date, receiving_id, remarks, user_id)
        RETURNING t.id INTO id;
    ELSE
        UPDATE material_request_detail AS t
        SET material_request_id = material_request_id, product_id = product_id,
            quantity = quantity, unit_id = unit_id, current_stock_lvl = current_stock_lvl,
            expiry_date = expiry_date, receiving_id = receiving_id, remarks = remarks,
            user_id = user_id
        WHERE t.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spMaterialRequestDetailDeleteSingleItem: deletes the line; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spmaterialrequestdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spmaterialrequestdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM material_request_detail AS t WHERE t.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
