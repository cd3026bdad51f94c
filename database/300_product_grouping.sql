-- Product groupings (ProductGroupingDB), each under a product category. The category table has
-- the columns ProductCategoryDB writes; ProductCategoryDB's own functions are not made here.

CREATE TABLE IF NOT EXISTS product_category (
    id                     serial PRIMARY KEY,
    code                   text,
    name                   text,
    post                   boolean NOT NULL DEFAULT false,
    inventory_category_id  integer NOT NULL DEFAULT 0,
    disable                boolean NOT NULL DEFAULT false,
    user_id                integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS product_grouping (
    id           serial PRIMARY KEY,
    code         text,
    name         text,
    category_id  integer NOT NULL DEFAULT 0,
    post         boolean NOT NULL DEFAULT false,
    disable      boolean NOT NULL DEFAULT false,
    user_id      integer NOT NULL DEFAULT 0
);

-- The columns ProductGroupingDB.FillDataRecord reads, text never NULL, with the category's name.
DROP VIEW IF EXISTS product_grouping_list CASCADE;
CREATE VIEW product_grouping_list AS
SELECT g.id,
       coalesce(g.code, '') AS code,
       coalesce(g.name, '') AS name,
       g.category_id,
       coalesce(c.name, '') AS category_by_name,
       g.post,
       g.disable
FROM product_grouping g
LEFT JOIN product_category c ON c.id = g.category_id;

-- syBa_spProductGroupingSelectSingleItem: the grouping with the given id.
DROP FUNCTION IF EXISTS syba_spproductgroupingselectsingleitem CASCADE;
CREATE FUNCTION syba_spproductgroupingselectsingleitem(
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
    FROM product_grouping_list v
    WHERE v.id = p_id;
END
$$;

-- syBa_spProductGroupingSearchList: groupings matching code and name (partial, any case) and id
-- (0 = any). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spproductgroupingsearchlist CASCADE;
CREATE FUNCTION syba_spproductgroupingsearchlist(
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
        FROM product_grouping_list v
        WHERE (p_code IS NULL OR v.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR v.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR v.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.code, v.name, v.id, v.category_id, v.category_by_name, v.post,
               v.disable
        FROM product_grouping_list v
        WHERE (p_code IS NULL OR v.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR v.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR v.id = p_id)
        ORDER BY v.code, v.id;
    END IF;
END
$$;

-- syBa_spProductGroupingInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that grouping. rows_affected is 0 when no grouping has the id.
DROP FUNCTION IF EXISTS syba_spproductgroupinginsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spproductgroupinginsertupdatesingleitem(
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
        INSERT INTO product_grouping AS g (code, name, category_id, post, user_id)
        VALUES (code, name, category_id, post, user_id)
        RETURNING g.id INTO id;
    ELSE
        UPDATE product_grouping AS g
        SET code = code, name = name, category_id = category_id, post = post, user_id = user_id
        WHERE g.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spProductGroupingDeleteSingleItem: deletes the grouping; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_spproductgroupingdeletesingleitem CASCADE;
CREATE FUNCTION syba_spproductgroupingdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM product_grouping AS g WHERE g.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
