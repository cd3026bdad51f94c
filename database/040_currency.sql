-- Currencies (CurrencyDB), screen 12.6.

CREATE TABLE IF NOT EXISTS currency (
    id       serial PRIMARY KEY,
    code     text,
    name     text,
    post     boolean NOT NULL DEFAULT false,
    remarks  text,
    disable  boolean NOT NULL DEFAULT false,
    user_id  integer NOT NULL DEFAULT 0
);

-- syBa_spCurrencySelectSingleItem: the currency with the given id.
DROP FUNCTION IF EXISTS syba_spcurrencyselectsingleitem CASCADE;
CREATE FUNCTION syba_spcurrencyselectsingleitem(
    INOUT id     integer,
    OUT code     text,
    OUT name     text,
    OUT post     boolean,
    OUT remarks  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT c.id, coalesce(c.code, ''), coalesce(c.name, ''), c.post, coalesce(c.remarks, '')
    FROM currency c
    WHERE c.id = p_id;
END
$$;

-- syBa_spCurrencySearchList: currencies matching code and name (partial, any case) and id
-- (0 = any). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spcurrencysearchlist CASCADE;
CREATE FUNCTION syba_spcurrencysearchlist(
    INOUT record_count  integer DEFAULT NULL,
    INOUT code          text DEFAULT NULL,
    INOUT name          text DEFAULT NULL,
    INOUT id            integer DEFAULT 0,
    OUT post            boolean,
    OUT remarks         text)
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
        SELECT count(*)::integer, NULL::text, NULL::text, NULL::integer, NULL::boolean, NULL::text
        FROM currency c
        WHERE (p_code IS NULL OR c.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR c.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR c.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, coalesce(c.code, ''), coalesce(c.name, ''), c.id, c.post,
               coalesce(c.remarks, '')
        FROM currency c
        WHERE (p_code IS NULL OR c.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR c.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR c.id = p_id)
        ORDER BY c.code, c.id;
    END IF;
END
$$;

-- syBa_spCurrencyInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that currency. rows_affected is 0 when no currency has the id.
DROP FUNCTION IF EXISTS syba_spcurrencyinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spcurrencyinsertupdatesingleitem(
    code               text,
    name               text,
    post               boolean,
    remarks            text,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO currency AS c (code, name, post, remarks, user_id)
        VALUES (code, name, post, remarks, user_id)
        RETURNING c.id INTO id;
    ELSE
        UPDATE currency AS c
        SET code = code, name = name, post = post, remarks = remarks, user_id = user_id
        WHERE c.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spCurrencyDeleteSingleItem: deletes the currency; rows_affected is 0 for an unknown id.
DROP FUNCTION IF EXISTS syba_spcurrencydeletesingleitem CASCADE;
CREATE FUNCTION syba_spcurrencydeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM currency AS c WHERE c.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
