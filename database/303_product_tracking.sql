-- Product tracking modes (ProductTrackingDB).

CREATE TABLE IF NOT EXISTS product_tracking (
    id       serial PRIMARY KEY,
    code     text,
    name     text,
    post     boolean NOT NULL DEFAULT false,
    disable  boolean NOT NULL DEFAULT false,
    user_id  integer NOT NULL DEFAULT 0
);

-- The columns ProductTrackingDB.FillDataRecord reads, text never NULL.
DROP VIEW IF EXISTS product_tracking_list CASCADE;
CREATE VIEW product_tracking_list AS
SELECT t.id,
       coalesce(t.code, '') AS code,
       coalesce(t.name, '') AS name,
       t.post,
       t.disable
FROM product_tracking t;

-- syBa_spProductTrackingSelectSingleItem: the tracking mode with the given id.
DROP FUNCTION IF EXISTS syba_spproducttrackingselectsingleitem CASCADE;
CREATE FUNCTION syba_spproducttrackingselectsingleitem(
    INOUT id              integer,
    OUT code              text,
    OUT name              text,
    OUT post              boolean,
    OUT disable           boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.id, v.code, v.name, v.post, v.disable
    FROM product_tracking_list v
    WHERE v.id = p_id;
END
$$;

-- syBa_spProductTrackingSearchList: tracking modes matching code and name (partial, any case) and id
-- (0 = any). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spproducttrackingsearchlist CASCADE;
CREATE FUNCTION syba_spproducttrackingsearchlist(
    INOUT record_count    integer DEFAULT NULL,
    INOUT code            text DEFAULT NULL,
    INOUT name            text DEFAULT NULL,
    INOUT id              integer DEFAULT 0,
    OUT post              boolean,
    OUT disable           boolean)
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
        SELECT count(*)::integer, NULL::text, NULL::text, NULL::integer, NULL::boolean,
               NULL::boolean
        FROM product_tracking_list v
        WHERE (p_code IS NULL OR v.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR v.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR v.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.code, v.name, v.id, v.post, v.disable
        FROM product_tracking_list v
        WHERE (p_code IS NULL OR v.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR v.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR v.id = p_id)
        ORDER BY v.code, v.id;
    END IF;
END
$$;

-- syBa_spProductTrackingInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that tracking mode. rows_affected is 0 when no tracking mode has the id.
DROP FUNCTION IF EXISTS syba_spproducttrackinginsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spproducttrackinginsertupdatesingleitem(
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
        INSERT INTO product_tracking AS t (code, name, post, user_id)
        VALUES (code, name, post, user_id)
        RETURNING t.id INTO id;
    ELSE
        UPDATE product_tracking AS t
        SET code = code, name = name, post = post, user_id = user_id
        WHERE t.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spProductTrackingDeleteSingleItem: deletes the tracking mode; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_spproducttrackingdeletesingleitem CASCADE;
CREATE FUNCTION syba_spproducttrackingdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM product_tracking AS t WHERE t.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
