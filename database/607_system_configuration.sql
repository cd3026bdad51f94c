-- System configuration settings (SystemConfigurationDB): one meta_field/meta_value pair a row.

CREATE TABLE IF NOT EXISTS system_configuration (
    id          serial PRIMARY KEY,
    meta_field  text,
    meta_value  text,
    is_used     boolean NOT NULL DEFAULT false,
    disable     boolean NOT NULL DEFAULT false,
    user_id     integer NOT NULL DEFAULT 0
);

-- syBa_spSystemConfigurationSelectSingleItem: the setting with the given id.
DROP FUNCTION IF EXISTS syba_spsystemconfigurationselectsingleitem CASCADE;
CREATE FUNCTION syba_spsystemconfigurationselectsingleitem(
    INOUT id        integer,
    OUT meta_field  text,
    OUT meta_value  text,
    OUT is_used     boolean,
    OUT disable     boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT c.id, coalesce(c.meta_field, ''), coalesce(c.meta_value, ''), c.is_used, c.disable
    FROM system_configuration c
    WHERE c.id = p_id;
END
$$;

-- syBa_spSystemConfigurationSearchList: every setting (the DAL sends no filter). With
-- record_count given, one row whose record_count is their number.
DROP FUNCTION IF EXISTS syba_spsystemconfigurationsearchlist CASCADE;
CREATE FUNCTION syba_spsystemconfigurationsearchlist(
    INOUT record_count  integer DEFAULT NULL,
    OUT id              integer,
    OUT meta_field      text,
    OUT meta_value      text,
    OUT is_used         boolean,
    OUT disable         boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::text, NULL::text, NULL::boolean,
               NULL::boolean
        FROM system_configuration c;
    ELSE
        RETURN QUERY
        SELECT NULL::integer, c.id, coalesce(c.meta_field, ''), coalesce(c.meta_value, ''),
               c.is_used, c.disable
        FROM system_configuration c
        ORDER BY c.meta_field, c.id;
    END IF;
END
$$;

-- syBa_spSystemConfigurationInsertUpdateSingleItem: id 0 inserts and returns the new id; any
-- other id updates that setting. rows_affected is 0 when no setting has the id.
DROP FUNCTION IF EXISTS syba_spsystemconfigurationinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spsystemconfigurationinsertupdatesingleitem(
    meta_field         text,
    meta_value         text,
    is_used            boolean,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO system_configuration AS c (meta_field, meta_value, is_used, user_id)
        VALUES (meta_field, meta_value, is_used, user_id)
        RETURNING c.id INTO id;
    ELSE
        UPDATE system_configuration AS c
        SET meta_field = meta_field, meta_value = meta_value, is_used = is_used,
            user_id = user_id
        WHERE c.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spSystemConfigurationDeleteSingleItem: deletes the setting; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spsystemconfigurationdeletesingleitem CASCADE;
CREATE FUNCTION syba_spsystemconfigurationdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM system_configuration AS c WHERE c.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
