-- A supplier's ratings against its category's criteria (SupplierAccreditationDetailDB), saved
-- with the supplier. The criterion's name and weight come from syba_suppliercategorydetail.

CREATE TABLE IF NOT EXISTS supplier_accreditation_detail (
    id                    serial PRIMARY KEY,
    supplier_id           integer NOT NULL DEFAULT 0,
    supplier_criteria_id  integer NOT NULL DEFAULT 0,
    rate                  integer NOT NULL DEFAULT 0,
    disable               boolean NOT NULL DEFAULT false,
    user_id               integer NOT NULL DEFAULT 0
);

-- The columns SupplierAccreditationDetailDB.FillDataRecord reads, none NULL.
DROP VIEW IF EXISTS supplier_accreditation_detail_list CASCADE;
CREATE VIEW supplier_accreditation_detail_list AS
SELECT d.id,
       d.supplier_criteria_id,
       d.rate,
       d.supplier_id,
       d.disable,
       coalesce(c.name, '') AS criteria_name,
       coalesce(round(c.percent), 0)::integer AS percentage
FROM supplier_accreditation_detail d
LEFT JOIN syba_suppliercategorydetail c ON c.id = d.supplier_criteria_id;

-- syBa_spSupplierAccreditationDetailSelectSingleItem: the rating with the given id.
DROP FUNCTION IF EXISTS syba_spsupplieraccreditationdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spsupplieraccreditationdetailselectsingleitem(
    INOUT id                  integer,
    OUT supplier_criteria_id  integer,
    OUT rate                  integer,
    OUT supplier_id           integer,
    OUT disable               boolean,
    OUT criteria_name         text,
    OUT percentage            integer)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM supplier_accreditation_detail_list v WHERE v.id = p_id;
END
$$;

-- syBa_spSupplierAccreditationDetailSearchList: the ratings of the given supplier. With
-- record_count given, one row whose record_count is their number.
DROP FUNCTION IF EXISTS syba_spsupplieraccreditationdetailsearchlist CASCADE;
CREATE FUNCTION syba_spsupplieraccreditationdetailsearchlist(
    INOUT record_count        integer DEFAULT NULL,
    INOUT supplier_id         integer DEFAULT 0,
    OUT id                    integer,
    OUT supplier_criteria_id  integer,
    OUT rate                  integer,
    OUT disable               boolean,
    OUT criteria_name         text,
    OUT percentage            integer)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_supplier_id integer := coalesce(supplier_id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer, NULL::integer,
               NULL::boolean, NULL::text, NULL::integer
        FROM supplier_accreditation_detail_list v
        WHERE v.supplier_id = p_supplier_id;
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.supplier_id, v.id, v.supplier_criteria_id, v.rate, v.disable,
               v.criteria_name, v.percentage
        FROM supplier_accreditation_detail_list v
        WHERE v.supplier_id = p_supplier_id
        ORDER BY v.id;
    END IF;
END
$$;

-- syBa_spSupplierAccreditationDetailInsertUpdateSingleItem: id 0 inserts and returns the new id;
-- any other id updates that rating. rows_affected is 0 when no rating has the id.
DROP FUNCTION IF EXISTS syba_spsupplieraccreditationdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spsupplieraccreditationdetailinsertupdatesingleitem(
    supplier_id           integer,
    supplier_criteria_id  integer,
    rate                  integer,
    INOUT id              integer,
    user_id               integer,
    OUT rows_affected     integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO supplier_accreditation_detail AS d (supplier_id, supplier_criteria_id, rate,
                                                        user_id)
        VALUES (supplier_id, supplier_criteria_id, rate, user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE supplier_accreditation_detail AS d
        SET supplier_id = supplier_id, supplier_criteria_id = supplier_criteria_id, rate = rate,
            user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spSupplierAccreditationDetailDeleteSingleItem: deletes the rating; rows_affected is 0 for
-- an unknown id.
DROP FUNCTION IF EXISTS syba_spsupplieraccreditationdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spsupplieraccreditationdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM supplier_accreditation_detail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
