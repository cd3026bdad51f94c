-- Supplier categories (SupplierCategoryDB), each with the passing rate of its accreditation.

CREATE TABLE IF NOT EXISTS supplier_category (
    id            serial PRIMARY KEY,
    code          text,
    name          text,
    passing_rate  integer NOT NULL DEFAULT 0,
    post          boolean NOT NULL DEFAULT false,
    disable       boolean NOT NULL DEFAULT false,
    user_id       integer NOT NULL DEFAULT 0
);

-- syBa_spSupplierCategorySelectSingleItem: the category with the given id.
DROP FUNCTION IF EXISTS syba_spsuppliercategoryselectsingleitem CASCADE;
CREATE FUNCTION syba_spsuppliercategoryselectsingleitem(
    INOUT id          integer,
    OUT code          text,
    OUT name          text,
    OUT passing_rate  integer,
    OUT post          boolean,
    OUT disable       boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT c.id, coalesce(c.code, ''), coalesce(c.name, ''), c.passing_rate, c.post, c.disable
    FROM supplier_category c
    WHERE c.id = p_id;
END
$$;

-- syBa_spSupplierCategorySearchList: categories matching code and name (partial, any case) and
-- id (0 = any). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spsuppliercategorysearchlist CASCADE;
CREATE FUNCTION syba_spsuppliercategorysearchlist(
    INOUT record_count  integer DEFAULT NULL,
    INOUT code          text DEFAULT NULL,
    INOUT name          text DEFAULT NULL,
    INOUT id            integer DEFAULT 0,
    OUT passing_rate    integer,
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
        SELECT count(*)::integer, NULL::text, NULL::text, NULL::integer, NULL::integer,
               NULL::boolean, NULL::boolean
        FROM supplier_category c
        WHERE (p_code IS NULL OR c.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR c.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR c.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, coalesce(c.code, ''), coalesce(c.name, ''), c.id, c.passing_rate,
               c.post, c.disable
        FROM supplier_category c
        WHERE (p_code IS NULL OR c.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR c.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR c.id = p_id)
        ORDER BY c.code, c.id;
    END IF;
END
$$;

-- syBa_spSupplierCategoryInsertUpdateSingleItem: id 0 inserts and returns the new id; any other
-- id updates that category. rows_affected is 0 when no category has the id.
DROP FUNCTION IF EXISTS syba_spsuppliercategoryinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spsuppliercategoryinsertupdatesingleitem(
    code               text,
    name               text,
    passing_rate       integer,
    post               boolean,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO supplier_category AS c (code, name, passing_rate, post, user_id)
        VALUES (code, name, passing_rate, post, user_id)
        RETURNING c.id INTO id;
    ELSE
        UPDATE supplier_category AS c
        SET code = code, name = name, passing_rate = passing_rate, post = post,
            user_id = user_id
        WHERE c.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spSupplierCategoryDeleteSingleItem: deletes the category (its criteria stay);
-- rows_affected is 0 for an unknown id.
DROP FUNCTION IF EXISTS syba_spsuppliercategorydeletesingleitem CASCADE;
CREATE FUNCTION syba_spsuppliercategorydeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM supplier_category AS c WHERE c.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
