-- Inventory categories (InventoryCategoryDB): code, name, item category and whether its items
-- are kept in inventory.

CREATE TABLE IF NOT EXISTS inventory_category (
    id                serial PRIMARY KEY,
    code              text,
    name              text,
    post              boolean NOT NULL DEFAULT false,
    item_category_id  integer NOT NULL DEFAULT 0,
    is_inventoriable  boolean NOT NULL DEFAULT false,
    disable           boolean NOT NULL DEFAULT false,
    user_id           integer NOT NULL DEFAULT 0
);

-- syBa_spInventoryCategorySelectSingleItem: the category with the given id.
DROP FUNCTION IF EXISTS syba_spinventorycategoryselectsingleitem CASCADE;
CREATE FUNCTION syba_spinventorycategoryselectsingleitem(
    INOUT id               integer,
    OUT code               text,
    OUT name               text,
    OUT post               boolean,
    OUT item_category_id   integer,
    OUT is_inventoriable   boolean,
    OUT disable            boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT t.id, coalesce(t.code, ''), coalesce(t.name, ''), t.post, t.item_category_id,
           t.is_inventoriable, t.disable
    FROM inventory_category t
    WHERE t.id = p_id;
END
$$;

-- syBa_spInventoryCategorySearchList: categories matching code and name (partial, any case) and
-- id (0 = any). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spinventorycategorysearchlist CASCADE;
CREATE FUNCTION syba_spinventorycategorysearchlist(
    INOUT record_count     integer DEFAULT NULL,
    INOUT code             text DEFAULT NULL,
    INOUT name             text DEFAULT NULL,
    INOUT id               integer DEFAULT 0,
    OUT post               boolean,
    OUT item_category_id   integer,
    OUT is_inventoriable   boolean,
    OUT disable            boolean)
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
               NULL::integer, NULL::boolean, NULL::boolean
        FROM inventory_category t
        WHERE (p_code IS NULL OR t.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR t.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR t.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, coalesce(t.code, ''), coalesce(t.name, ''), t.id, t.post,
               t.item_category_id, t.is_inventoriable, t.disable
        FROM inventory_category t
        WHERE (p_code IS NULL OR t.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR t.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR t.id = p_id)
        ORDER BY t.code, t.id;
    END IF;
END
$$;

-- syBa_spInventoryCategoryInsertUpdateSingleItem: id 0 inserts and returns the new id; any other
-- id updates that category. rows_affected is 0 when no category has the id.
DROP FUNCTION IF EXISTS syba_spinventorycategoryinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spinventorycategoryinsertupdatesingleitem(
    code               text,
    name               text,
    post               boolean,
    item_category_id   integer,
    is_inventoriable   boolean,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO inventory_category AS t (code, name, post, item_category_id, is_inventoriable,
                                             user_id)
        VALUES (code, name, post, item_category_id, is_inventoriable, user_id)
        RETURNING t.id INTO id;
    ELSE
        UPDATE inventory_category AS t
        SET code = code, name = name, post = post, item_category_id = item_category_id,
            is_inventoriable = is_inventoriable, user_id = user_id
        WHERE t.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spInventoryCategoryDeleteSingleItem: deletes the category; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spinventorycategorydeletesingleitem CASCADE;
CREATE FUNCTION syba_spinventorycategorydeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM inventory_category AS t WHERE t.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
