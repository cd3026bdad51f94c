-- Purchase charges (PurchaseChargesDB).

CREATE TABLE IF NOT EXISTS purchase_charges (
    id       serial PRIMARY KEY,
    code     text,
    name     text,
    post     boolean NOT NULL DEFAULT false,
    disable  boolean NOT NULL DEFAULT false,
    user_id  integer NOT NULL DEFAULT 0
);

-- The columns PurchaseChargesDB.FillDataRecord reads, text never NULL.
DROP VIEW IF EXISTS purchase_charges_list CASCADE;
CREATE VIEW purchase_charges_list AS
SELECT c.id,
       coalesce(c.code, '') AS code,
       coalesce(c.name, '') AS name,
       c.post,
       c.disable
FROM purchase_charges c;

-- syBa_spPurchaseChargesSelectSingleItem: the charge with the given id.
DROP FUNCTION IF EXISTS syba_sppurchasechargesselectsingleitem CASCADE;
CREATE FUNCTION syba_sppurchasechargesselectsingleitem(
    INOUT id              integer,
    OUT code              text,
    OUT name              text,
    OUT post              boolean,
    OUT disable           boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.id, v.code, v.name, v.post, v.disable
    FROM purchase_charges_list v
    WHERE v.id = p_id;
END
$$;

-- syBa_spPurchaseChargesSearchList: charges matching code and name (partial, any case) and id
-- (0 = any). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_sppurchasechargessearchlist CASCADE;
CREATE FUNCTION syba_sppurchasechargessearchlist(
    INOUT record_count    integer DEFAULT NULL,
    INOUT code            text DEFAULT NULL,
    INOUT name            text DEFAULT NULL,
    INOUT id              integer DEFAULT 0,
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
        SELECT count(*)::integer, NULL::text, NULL::text, NULL::integer, NULL::boolean,
               NULL::boolean
        FROM purchase_charges_list v
        WHERE (p_code IS NULL OR v.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR v.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR v.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.code, v.name, v.id, v.post, v.disable
        FROM purchase_charges_list v
        WHERE (p_code IS NULL OR v.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR v.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR v.id = p_id)
        ORDER BY v.code, v.id;
    END IF;
END
$$;

-- syBa_spPurchaseChargesInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that charge. rows_affected is 0 when no charge has the id.
DROP FUNCTION IF EXISTS syba_sppurchasechargesinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_sppurchasechargesinsertupdatesingleitem(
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
        INSERT INTO purchase_charges AS c (code, name, post, user_id)
        VALUES (code, name, post, user_id)
        RETURNING c.id INTO id;
    ELSE
        UPDATE purchase_charges AS c
        SET code = code, name = name, post = post, user_id = user_id
        WHERE c.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spPurchaseChargesDeleteSingleItem: deletes the charge; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_sppurchasechargesdeletesingleitem CASCADE;
CREATE FUNCTION syba_sppurchasechargesdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM purchase_charges AS c WHERE c.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
