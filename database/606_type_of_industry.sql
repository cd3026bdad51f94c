-- Types of industry (TypeOfIndustryDB): the save and delete that 020_type_of_industry.sql
-- leaves out (its table, list and single item stay there).

-- syBa_spTypeOfIndustryInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that type of industry. rows_affected is 0 when no type of industry has the id.
DROP FUNCTION IF EXISTS syba_sptypeofindustryinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_sptypeofindustryinsertupdatesingleitem(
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
        INSERT INTO type_of_industry AS t (code, name, post, user_id)
        VALUES (code, name, post, user_id)
        RETURNING t.id INTO id;
    ELSE
        UPDATE type_of_industry AS t
        SET code = code, name = name, post = post, user_id = user_id
        WHERE t.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spTypeOfIndustryDeleteSingleItem: deletes the type of industry; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_sptypeofindustrydeletesingleitem CASCADE;
CREATE FUNCTION syba_sptypeofindustrydeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM type_of_industry AS t WHERE t.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
