-- Product types (ProductTypeDB), each under a product category (product_category, made in
-- 300_product_grouping.sql).

CREATE TABLE IF NOT EXISTS product_type (
    id           serial PRIMARY KEY,
    code         text,
    name         text,
    category_id  integer NOT NULL DEFAULT 0,
    post         boolean NOT NULL DEFAULT false,
    disable      boolean NOT NULL DEFAULT false,
    user_id      integer NOT NULL DEFAULT 0
);

-- The columns ProductTypeDB.FillDataRecord reads, text never NULL, with the category's name.
DROP VIEW IF EXISTS product_type_list CASCADE;
CREATE VIEW product_type_list AS
SELECT g.id,
       coalesce(g.code, '') AS code,
       coalesce(g.name, '') AS name,
       g.category_id,
       coalesce(c.name, '') AS category_by_name,
       g.post,
       g.disable
FROM product_type g
LEFT JOIN product_category c ON c.id = g.category_id;

-- syBa_spProductTypeSelectSingleItem: the type with the given id.
DROP FUNCTION IF EXISTS syba_spproducttypeselectsingleitem CASCADE;
CREATE FUNCTION syba_spproducttypeselectsingleitem(
    INOUT id              integer,
    OUT code              text,
    OUT name              text,
    OUT category_id       integer,
    OUT category_by_name  text,
    OUT post              boolean,
    OUT disable           boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.id, v.code, v.name, v.category_id, v.category_by_name, v.post, v.disable
    FROM product_type_list v
    WHERE v.id = p_id;
END
$$;

-- syBa_spProductTypeSearchList: types matching code and name (partial, any case) and id
-- (0 = any). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spproducttypesearchlist CASCADE;
CREATE FUNCTION syba_spproducttypesearchlist(
    INOUT record_count    integer DEFAULT NULL,
    INOUT code            text DEFAULT NULL,
    INOUT name            text DEFAULT NULL,
    INOUT id              integer DEFAULT 0,
    OUT category_id       integer,
    OUT category_by_name  text,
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
        SELECT count(*)::integer, NULL::text, NULL::text, NULL::integer, NULL::integer,
               NULL::text, NULL::boolean, NULL::boolean
        FROM product_type_list v
        WHERE (p_code IS NULL OR v.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR v.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR v.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.code, v.name, v.id, v.category_id, v.category_by_name, v.post,
               v.disable
        FROM product_type_list v
        WHERE (p_code IS NULL OR v.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR v.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR v.id = p_id)
        ORDER BY v.code, v.id;
    END IF;
END
$$;

-- syBa_spProductTypeInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that type. rows_affected is 0 when no type has the id.
DROP FUNCTION IF EXISTS syba_spproducttypeinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spproducttypeinsertupdatesingleitem(
    code               text,
    name               text,
    category_id        integer,
    post               boolean,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO product_type AS g (code, name, category_id, post, user_id)
        VALUES (code, name, category_id, post, user_id)
        RETURNING g.id INTO id;
    ELSE
        UPDATE product_type AS g
        SET code = code, name = name, category_id = category_id, post = post, user_id = user_id
        WHERE g.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spProductTypeDeleteSingleItem: deletes the type; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_spproducttypedeletesingleitem CASCADE;
CREATE FUNCTION syba_spproducttypedeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM product_type AS g WHERE g.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
