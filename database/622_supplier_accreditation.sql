-- A supplier's accreditations (SupplierAccreditationDB), saved with the supplier. The names of
-- the people who prepared, checked and approved one come from PersonnelDB's personnel_list.

CREATE TABLE IF NOT EXISTS supplier_accreditation (
    id                    serial PRIMARY KEY,
    date                  timestamp,
    supplier_id           integer NOT NULL DEFAULT 0,
    supplier_category_id  integer NOT NULL DEFAULT 0,
    material              text,
    status                text,
    prepared_by_id        integer NOT NULL DEFAULT 0,
    checked_by_id         integer NOT NULL DEFAULT 0,
    approved_by_id        integer NOT NULL DEFAULT 0,
    remarks               text,
    disable               boolean NOT NULL DEFAULT false,
    user_id               integer NOT NULL DEFAULT 0
);

-- The columns SupplierAccreditationDB.FillDataRecord reads, none NULL.
DROP VIEW IF EXISTS supplier_accreditation_list CASCADE;
CREATE VIEW supplier_accreditation_list AS
SELECT a.id,
       coalesce(a.date, '1900-01-01'::timestamp) AS date,
       a.supplier_id,
       a.supplier_category_id,
       coalesce(a.status, '') AS status,
       coalesce(a.material, '') AS material,
       a.prepared_by_id,
       a.checked_by_id,
       a.approved_by_id,
       coalesce(a.remarks, '') AS remarks,
       a.disable
FROM supplier_accreditation a;

-- syBa_spSupplierAccreditationSelectSingleItem: the accreditation with the given id.
DROP FUNCTION IF EXISTS syba_spsupplieraccreditationselectsingleitem CASCADE;
CREATE FUNCTION syba_spsupplieraccreditationselectsingleitem(
    INOUT id                  integer,
    OUT date                  timestamp,
    OUT supplier_id           integer,
    OUT supplier_category_id  integer,
    OUT status                text,
    OUT material              text,
    OUT prepared_by_id        integer,
    OUT checked_by_id         integer,
    OUT approved_by_id        integer,
    OUT remarks               text,
    OUT disable               boolean,
    OUT prepared_by_name      text,
    OUT checked_by_name       text,
    OUT approved_by_name      text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.*,
           optional_lookup_text('personnel_list', 'name', v.prepared_by_id),
           optional_lookup_text('personnel_list', 'name', v.checked_by_id),
           optional_lookup_text('personnel_list', 'name', v.approved_by_id)
    FROM supplier_accreditation_list v
    WHERE v.id = p_id;
END
$$;

-- syBa_spSupplierAccreditationSearchList: the accreditations of the given supplier, latest
-- first. With record_count given, one row whose record_count is their number.
DROP FUNCTION IF EXISTS syba_spsupplieraccreditationsearchlist CASCADE;
CREATE FUNCTION syba_spsupplieraccreditationsearchlist(
    INOUT record_count        integer DEFAULT NULL,
    INOUT supplier_id         integer DEFAULT 0,
    OUT id                    integer,
    OUT date                  timestamp,
    OUT supplier_category_id  integer,
    OUT status                text,
    OUT material              text,
    OUT prepared_by_id        integer,
    OUT checked_by_id         integer,
    OUT approved_by_id        integer,
    OUT remarks               text,
    OUT disable               boolean,
    OUT prepared_by_name      text,
    OUT checked_by_name       text,
    OUT approved_by_name      text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_supplier_id integer := coalesce(supplier_id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::timestamp, NULL::integer,
               NULL::text, NULL::text, NULL::integer, NULL::integer, NULL::integer, NULL::text,
               NULL::boolean, NULL::text, NULL::text, NULL::text
        FROM supplier_accreditation_list v
        WHERE v.supplier_id = p_supplier_id;
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.supplier_id, v.id, v.date, v.supplier_category_id, v.status,
               v.material, v.prepared_by_id, v.checked_by_id, v.approved_by_id, v.remarks,
               v.disable,
               optional_lookup_text('personnel_list', 'name', v.prepared_by_id),
               optional_lookup_text('personnel_list', 'name', v.checked_by_id),
               optional_lookup_text('personnel_list', 'name', v.approved_by_id)
        FROM supplier_accreditation_list v
        WHERE v.supplier_id = p_supplier_id
        ORDER BY v.date DESC, v.id DESC;
    END IF;
END
$$;

-- syBa_spSupplierAccreditationInsertUpdateSingleItem: id 0 inserts and returns the new id; any
-- other id updates that accreditation. rows_affected is 0 when no accreditation has the id.
DROP FUNCTION IF EXISTS syba_spsupplieraccreditationinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spsupplieraccreditationinsertupdatesingleitem(
    date                  timestamp,
    supplier_id           integer,
    supplier_category_id  integer,
    material              text,
    status                text,
    prepared_by_id        integer,
    checked_by_id         integer,
    approved_by_id        integer,
    remarks               text,
    INOUT id              integer,
    user_id               integer,
    OUT rows_affected     integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO supplier_accreditation AS a (date, supplier_id, supplier_category_id,
                                                 material, status, prepared_by_id,
                                                 checked_by_id, approved_by_id, remarks, user_id)
        VALUES (date, supplier_id, supplier_category_id, material, status, prepared_by_id,
                checked_by_id, approved_by_id, remarks, user_id)
        RETURNING a.id INTO id;
    ELSE
        UPDATE supplier_accreditation AS a
        SET date = date, supplier_id = supplier_id, supplier_category_id = supplier_category_id,
            material = material, status = status, prepared_by_id = prepared_by_id,
            checked_by_id = checked_by_id, approved_by_id = approved_by_id, remarks = remarks,
            user_id = user_id
        WHERE a.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spSupplierAccreditationDeleteSingleItem: deletes the accreditation; rows_affected is 0
-- for an unknown id.
DROP FUNCTION IF EXISTS syba_spsupplieraccreditationdeletesingleitem CASCADE;
CREATE FUNCTION syba_spsupplieraccreditationdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM supplier_accreditation AS a WHERE a.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
