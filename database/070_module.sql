-- Modules (ModuleDB), screen 13.5: the plug-in items a user can be given access to.

CREATE TABLE IF NOT EXISTS module (
    id         serial PRIMARY KEY,
    module_id  integer NOT NULL DEFAULT 0,
    title      text,
    item_key   text,
    group_key  text,
    sub_group  text,
    disable    boolean NOT NULL DEFAULT false,
    user_id    integer NOT NULL DEFAULT 0
);

-- syBa_spModuleSelectSingleItem: the module with the given id.
DROP FUNCTION IF EXISTS syba_spmoduleselectsingleitem CASCADE;
CREATE FUNCTION syba_spmoduleselectsingleitem(
    INOUT id       integer,
    OUT module_id  integer,
    OUT title      text,
    OUT item_key   text,
    OUT group_key  text,
    OUT sub_group  text,
    OUT disable    boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT m.id, m.module_id, coalesce(m.title, ''), coalesce(m.item_key, ''),
           coalesce(m.group_key, ''), coalesce(m.sub_group, ''), m.disable
    FROM module m
    WHERE m.id = p_id;
END
$$;

-- syBa_spModuleSearchList: the modules whose item key and title contain the given text (either
-- left out = any). With record_count given, one row whose record_count is their number.
DROP FUNCTION IF EXISTS syba_spmodulesearchlist CASCADE;
CREATE FUNCTION syba_spmodulesearchlist(
    INOUT record_count  integer DEFAULT NULL,
    INOUT item_key      text DEFAULT NULL,
    INOUT title         text DEFAULT NULL,
    OUT id              integer,
    OUT module_id       integer,
    OUT group_key       text,
    OUT sub_group       text,
    OUT disable         boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_item_key text := item_key;
    p_title text := title;
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::text, NULL::text, NULL::integer, NULL::integer,
               NULL::text, NULL::text, NULL::boolean
        FROM module m
        WHERE (p_item_key IS NULL OR m.item_key ILIKE '%' || p_item_key || '%')
          AND (p_title IS NULL OR m.title ILIKE '%' || p_title || '%');
    ELSE
        RETURN QUERY
        SELECT NULL::integer, coalesce(m.item_key, ''), coalesce(m.title, ''), m.id, m.module_id,
               coalesce(m.group_key, ''), coalesce(m.sub_group, ''), m.disable
        FROM module m
        WHERE (p_item_key IS NULL OR m.item_key ILIKE '%' || p_item_key || '%')
          AND (p_title IS NULL OR m.title ILIKE '%' || p_title || '%')
        ORDER BY m.module_id, m.id;
    END IF;
END
$$;

-- syBa_spModuleInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that module. rows_affected is 0 when no module has the id.
DROP FUNCTION IF EXISTS syba_spmoduleinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spmoduleinsertupdatesingleitem(
    module_id          integer,
    title              text,
    item_key           text,
    group_key          text,
    sub_group          text,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO module AS m (module_id, title, item_key, group_key, sub_group, user_id)
        VALUES (module_id, title, item_key, group_key, sub_group, user_id)
        RETURNING m.id INTO id;
    ELSE
        UPDATE module AS m
        SET module_id = module_id, title = title, item_key = item_key, group_key = group_key,
            sub_group = sub_group, user_id = user_id
        WHERE m.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spModuleDeleteSingleItem: deletes the module; rows_affected is 0 for an unknown id.
DROP FUNCTION IF EXISTS syba_spmoduledeletesingleitem CASCADE;
CREATE FUNCTION syba_spmoduledeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM module AS m WHERE m.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
