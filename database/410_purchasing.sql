-- Purchasing codes (PurchasingDB).

CREATE TABLE IF NOT EXISTS purchasing (
    id       serial PRIMARY KEY,
    code     text,
    name     text,
    post     boolean NOT NULL DEFAULT false,
    disable  boolean NOT NULL DEFAULT false,
    user_id  integer NOT NULL DEFAULT 0
);

-- syBa_spPurchasingSelectSingleItem: the purchasing with the given id.
DROP FUNCTION IF EXISTS syba_sppurchasingselectsingleitem CASCADE;
CREATE FUNCTION syba_sppurchasingselectsingleitem(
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
    SELECT d.id, coalesce(d.code, ''), coalesce(d.name, ''), d.post, d.disable
    FROM purchasing d
    WHERE d.id = p_id;
END
$$;

-- syBa_spPurchasingSearchList: purchasing codes matching code and name (partial, any case) and id
-- (0 = any). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_sppurchasingsearchlist CASCADE;
CREATE FUNCTION syba_sppurchasingsearchlist(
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
        FROM purchasing d
        WHERE (p_code IS NULL OR d.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR d.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR d.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, coalesce(d.code, ''), coalesce(d.name, ''), d.id, d.post, d.disable
        FROM purchasing d
        WHERE (p_code IS NULL OR d.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR d.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR d.id = p_id)
        ORDER BY d.code, d.id;
    END IF;
END
$$;

-- syBa_spPurchasingInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that purchasing. rows_affected is 0 when no purchasing has the id.
DROP FUNCTION IF EXISTS syba_sppurchasinginsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_sppurchasinginsertupdatesingleitem(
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
        INSERT INTO purchasing AS d (code, name, post, user_id)
        VALUES (code, name, post, user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE purchasing AS d
        SET code = code, name = name, post = post, user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spPurchasingDeleteSingleItem: deletes the purchasing; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_sppurchasingdeletesingleitem CASCADE;
CREATE FUNCTION syba_sppurchasingdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM purchasing AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
