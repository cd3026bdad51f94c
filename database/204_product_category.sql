-- Product categories (ProductCategoryDB), each under an inventory category (201).

CREATE TABLE IF NOT EXISTS product_category (
    id                     serial PRIMARY KEY,
    code                   text,
    name                   text,
    post                   boolean NOT NULL DEFAULT false,
    inventory_category_id  integer NOT NULL DEFAULT 0,
    disable                boolean NOT NULL DEFAULT false,
    user_id                integer NOT NULL DEFAULT 0
);

-- syBa_spProductCategorySelectSingleItem: the category with the given id, with the name of its
-- inventory category.
DROP FUNCTION IF EXISTS syba_spproductcategoryselectsingleitem CASCADE;
CREATE FUNCTION syba_spproductcategoryselectsingleitem(
    INOUT id                     integer,
    OUT code                     text,
    OUT name                     text,
    OUT post                     boolean,
    OUT disable                  boolean,
    OUT inventory_category_id    integer,
    OUT inventory_category_name  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT t.id, coalesce(t.code, ''), coalesce(t.name, ''), t.post, t.disable,
           t.inventory_category_id, coalesce(i.name, '')
    FROM product_category t
    LEFT JOIN inventory_category i ON i.id = t.inventory_category_id
    WHERE t.id = p_id;
END
$$;

-- syBa_spProductCategorySearchList: categories matching code and name (partial, any case) and id
-- (0 = any); post true lists only posted categories (false = any). With record_count given, one
-- row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spproductcategorysearchlist CASCADE;
CREATE FUNCTION syba_spproductcategorysearchlist(
    INOUT record_count           integer DEFAULT NULL,
    INOUT code                   text DEFAULT NULL,
    INOUT name                   text DEFAULT NULL,
    INOUT id                     integer DEFAULT 0,
    INOUT post                   boolean DEFAULT false,
    OUT disable                  boolean,
    OUT inventory_category_id    integer,
    OUT inventory_category_name  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_code text := code;
    p_name text := name;
    p_id integer := coalesce(id, 0);
    p_post boolean := coalesce(post, false);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::text, NULL::text, NULL::integer, NULL::boolean,
               NULL::boolean, NULL::integer, NULL::text
        FROM product_category t
        WHERE (p_code IS NULL OR t.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR t.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR t.id = p_id)
          AND (NOT p_post OR t.post);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, coalesce(t.code, ''), coalesce(t.name, ''), t.id, t.post, t.disable,
               t.inventory_category_id, coalesce(i.name, '')
        FROM product_category t
        LEFT JOIN inventory_category i ON i.id = t.inventory_category_id
        WHERE (p_code IS NULL OR t.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR t.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR t.id = p_id)
          AND (NOT p_post OR t.post)
        ORDER BY t.code, t.id;
    END IF;
END
$$;

-- syBa_spProductCategoryInsertUpdateSingleItem: id 0 inserts and returns the new id; any other
-- id updates that category. rows_affected is 0 when no category has the id.
DROP FUNCTION IF EXISTS syba_spproductcategoryinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spproductcategoryinsertupdatesingleitem(
    code                   text,
    name                   text,
    post                   boolean,
    inventory_category_id  integer,
    INOUT id               integer,
    user_id                integer,
    OUT rows_affected      integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO product_category AS t (code, name, post, inventory_category_id, user_id)
        VALUES (code, name, post, inventory_category_id, user_id)
        RETURNING t.id INTO id;
    ELSE
        UPDATE product_category AS t
        SET code = code, name = name, post = post, inventory_category_id = inventory_category_id,
            user_id = user_id
        WHERE t.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spProductCategoryDeleteSingleItem: deletes the category; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spproductcategorydeletesingleitem CASCADE;
CREATE FUNCTION syba_spproductcategorydeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM product_category AS t WHERE t.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
