-- Statuses (StatusDB).

CREATE TABLE IF NOT EXISTS status (
    id       serial PRIMARY KEY,
    code     text,
    name     text,
    post     boolean NOT NULL DEFAULT false,
    remarks  text,
    disable  boolean NOT NULL DEFAULT false,
    user_id  integer NOT NULL DEFAULT 0
);

-- syBa_spStatusSelectSingleItem: the status with the given id.
DROP FUNCTION IF EXISTS syba_spstatusselectsingleitem CASCADE;
CREATE FUNCTION syba_spstatusselectsingleitem(
    INOUT id     integer,
    OUT code     text,
    OUT name     text,
    OUT post     boolean,
    OUT remarks  text,
    OUT disable  boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT s.id, coalesce(s.code, ''), coalesce(s.name, ''), s.post, coalesce(s.remarks, ''),
           s.disable
    FROM status s
    WHERE s.id = p_id;
END
$$;

-- syBa_spStatusSearchList: statuses matching code and name (partial, any case) and id (0 = any).
-- With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spstatussearchlist CASCADE;
CREATE FUNCTION syba_spstatussearchlist(
    INOUT record_count  integer DEFAULT NULL,
    INOUT code          text DEFAULT NULL,
    INOUT name          text DEFAULT NULL,
    INOUT id            integer DEFAULT 0,
    OUT post            boolean,
    OUT remarks         text,
    OUT disable         boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_code text := code;
    p_name text := name;
    p_id integer := coalesce(id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::text, NULL::text, NULL::integer, NULL::boolean, NULL::text,
               NULL::boolean
        FROM status s
        WHERE (p_code IS NULL OR s.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR s.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR s.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, coalesce(s.code, ''), coalesce(s.name, ''), s.id, s.post,
               coalesce(s.remarks, ''), s.disable
        FROM status s
        WHERE (p_code IS NULL OR s.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR s.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR s.id = p_id)
        ORDER BY s.code, s.id;
    END IF;
END
$$;

-- syBa_spStatusInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id updates
-- that status. rows_affected is 0 when no status has the id.
DROP FUNCTION IF EXISTS syba_spstatusinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spstatusinsertupdatesingleitem(
    code               text,
    name               text,
    post               boolean,
    remarks            text,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO status AS s (code, name, post, remarks, user_id)
        VALUES (code, name, post, remarks, user_id)
        RETURNING s.id INTO id;
    ELSE
        UPDATE status AS s
        SET code = code, name = name, post = post, remarks = remarks, user_id = user_id
        WHERE s.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spStatusDeleteSingleItem: deletes the status; rows_affected is 0 for an unknown id.
DROP FUNCTION IF EXISTS syba_spstatusdeletesingleitem CASCADE;
CREATE FUNCTION syba_spstatusdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM status AS s WHERE s.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
