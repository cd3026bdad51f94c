-- Inventory items (InventoryDB).

CREATE TABLE IF NOT EXISTS inventory (
    id       serial PRIMARY KEY,
    code     text,
    name     text,
    post     boolean NOT NULL DEFAULT false,
    disable  boolean NOT NULL DEFAULT false,
    user_id  integer NOT NULL DEFAULT 0
);

-- syBa_spInventorySelectSingleItem: the item with the given id.
DROP FUNCTION IF EXISTS syba_spinventoryselectsingleitem CASCADE;
CREATE FUNCTION syba_spinventoryselectsingleitem(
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
    FROM inventory t
    WHERE t.id = p_id;
END
$$;

-- syBa_spInventorySearchList: Items matching code and name (partial, any case) and id (0 = any).
-- With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spinventorysearchlist CASCADE;
CREATE FUNCTION syba_spinventorysearchlist(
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
        FROM inventory t
        WHERE (p_code IS NULL OR t.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR t.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR t.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, coalesce(t.code, ''), coalesce(t.name, ''), t.id, t.post, t.disable
        FROM inventory t
        WHERE (p_code IS NULL OR t.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR t.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR t.id = p_id)
        ORDER BY t.code, t.id;
    END IF;
END
$$;

-- syBa_spInventoryInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that item. rows_affected is 0 when no item has the id.
DROP FUNCTION IF EXISTS syba_spinventoryinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spinventoryinsertupdatesingleitem(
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
        INSERT INTO inventory AS t (code, name, post, user_id)
        VALUES (code, name, post, user_id)
        RETURNING t.id INTO id;
    ELSE
        UPDATE inventory AS t
        SET code = code, name = name, post = post, user_id = user_id
        WHERE t.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spInventoryDeleteSingleItem: deletes the item; rows_affected is 0 for an unknown id.
DROP FUNCTION IF EXISTS syba_spinventorydeletesingleitem CASCADE;
CREATE FUNCTION syba_spinventorydeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM inventory AS t WHERE t.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
