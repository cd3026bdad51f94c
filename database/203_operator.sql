-- Operators (OperatorDB).

CREATE TABLE IF NOT EXISTS operator (
    id       serial PRIMARY KEY,
    code     text,
    name     text,
    post     boolean NOT NULL DEFAULT false,
    disable  boolean NOT NULL DEFAULT false,
    user_id  integer NOT NULL DEFAULT 0
);

-- syBa_spOperatorSelectSingleItem: the operator with the given id.
DROP FUNCTION IF EXISTS syba_spoperatorselectsingleitem CASCADE;
CREATE FUNCTION syba_spoperatorselectsingleitem(
    INOUT id     integer,
    OUT code     text,
    OUT name     text,
    OUT post     boolean,
    OUT disable  boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT t.id, coalesce(t.code, ''), coalesce(t.name, ''), t.post, t.disable
    FROM operator t
    WHERE t.id = p_id;
END
$$;

-- syBa_spOperatorSearchList: Operators matching code and name (partial, any case) and id (0 = any).
-- With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spoperatorsearchlist CASCADE;
CREATE FUNCTION syba_spoperatorsearchlist(
    INOUT record_count  integer DEFAULT NULL,
    INOUT code          text DEFAULT NULL,
    INOUT name          text DEFAULT NULL,
    INOUT id            integer DEFAULT 0,
    OUT post            boolean,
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
        SELECT count(*)::integer, NULL::text, NULL::text, NULL::integer, NULL::boolean, NULL::boolean
        FROM operator t
        WHERE (p_code IS NULL OR t.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR t.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR t.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, coalesce(t.code, ''), coalesce(t.name, ''), t.id, t.post, t.disable
        FROM operator t
        WHERE (p_code IS NULL OR t.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR t.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR t.id = p_id)
        ORDER BY t.code, t.id;
    END IF;
END
$$;

-- syBa_spOperatorInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that operator. rows_affected is 0 when no operator has the id.
DROP FUNCTION IF EXISTS syba_spoperatorinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spoperatorinsertupdatesingleitem(
    code               text,
    name               text,
    post               boolean,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO operator AS t (code, name, post, user_id)
        VALUES (code, name, post, user_id)
        RETURNING t.id INTO id;
    ELSE
        UPDATE operator AS t
        SET code = code, name = name, post = post, user_id = user_id
        WHERE t.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spOperatorDeleteSingleItem: deletes the operator; rows_affected is 0 for an unknown id.
DROP FUNCTION IF EXISTS syba_spoperatordeletesingleitem CASCADE;
CREATE FUNCTION syba_spoperatordeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM operator AS t WHERE t.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
