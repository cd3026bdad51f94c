-- Types of industry (TypeOfIndustryDB): read by the Customer screen (list and single item).

CREATE TABLE IF NOT EXISTS type_of_industry (
    id       serial PRIMARY KEY,
    code     text,
    name     text,
    post     boolean NOT NULL DEFAULT false,
    disable  boolean NOT NULL DEFAULT false,
    user_id  integer NOT NULL DEFAULT 0
);

-- syBa_spTypeOfIndustrySelectSingleItem: the row with the given id.
DROP FUNCTION IF EXISTS syba_sptypeofindustryselectsingleitem CASCADE;
CREATE FUNCTION syba_sptypeofindustryselectsingleitem(
    INOUT id      integer,
    OUT code      text,
    OUT name      text,
    OUT post      boolean,
    OUT disable   boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT t.id, coalesce(t.code, ''), coalesce(t.name, ''), t.post, t.disable
    FROM type_of_industry t
    WHERE t.id = p_id;
END
$$;

-- syBa_spTypeOfIndustrySearchList: rows matching code and name (partial, any case) and id
-- (0 = any). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_sptypeofindustrysearchlist CASCADE;
CREATE FUNCTION syba_sptypeofindustrysearchlist(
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
        FROM type_of_industry t
        WHERE (p_code IS NULL OR t.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR t.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR t.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, coalesce(t.code, ''), coalesce(t.name, ''), t.id, t.post, t.disable
        FROM type_of_industry t
        WHERE (p_code IS NULL OR t.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR t.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR t.id = p_id)
        ORDER BY t.code, t.id;
    END IF;
END
$$;
