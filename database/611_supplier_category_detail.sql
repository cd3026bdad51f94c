-- A supplier category's accreditation criteria (SupplierCategoryDetailDB), saved with the
-- category. The table keeps the name SupplierCategoryDetailDB.GetItemName reads in plain SQL
-- (syBa_SupplierCategoryDetail); that SELECT * reads name and percent, so neither is NULL.

CREATE TABLE IF NOT EXISTS syba_suppliercategorydetail (
    id                    serial PRIMARY KEY,
    supplier_category_id  integer NOT NULL DEFAULT 0,
    name                  text NOT NULL DEFAULT '',
    percent               numeric NOT NULL DEFAULT 0,
    disable               boolean NOT NULL DEFAULT false,
    user_id               integer NOT NULL DEFAULT 0
);

-- syBa_spSupplierCategoryDetailSelectSingleItem: the criterion with the given id.
DROP FUNCTION IF EXISTS syba_spsuppliercategorydetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spsuppliercategorydetailselectsingleitem(
    INOUT id                  integer,
    OUT supplier_category_id  integer,
    OUT name                  text,
    OUT percent               numeric,
    OUT disable               boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT d.id, d.supplier_category_id, d.name, d.percent, d.disable
    FROM syba_suppliercategorydetail d
    WHERE d.id = p_id;
END
$$;

-- syBa_spSupplierCategoryDetailSearchList: the criteria of the given category (0 = a category
-- not yet saved, which has none). With record_count given, one row whose record_count is their
-- number.
DROP FUNCTION IF EXISTS syba_spsuppliercategorydetailsearchlist CASCADE;
CREATE FUNCTION syba_spsuppliercategorydetailsearchlist(
    INOUT record_count          integer DEFAULT NULL,
    INOUT supplier_category_id  integer DEFAULT 0,
    OUT id                      integer,
    OUT name                    text,
    OUT percent                 numeric,
    OUT disable                 boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_supplier_category_id integer := coalesce(supplier_category_id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::text, NULL::numeric,
               NULL::boolean
        FROM syba_suppliercategorydetail d
        WHERE d.supplier_category_id = p_supplier_category_id;
    ELSE
        RETURN QUERY
        SELECT NULL::integer, d.supplier_category_id, d.id, d.name, d.percent, d.disable
        FROM syba_suppliercategorydetail d
        WHERE d.supplier_category_id = p_supplier_category_id
        ORDER BY d.id;
    END IF;
END
$$;

-- syBa_spSupplierCategoryDetailInsertUpdateSingleItem: id 0 inserts and returns the new id; any
-- other id updates that criterion. rows_affected is 0 when no criterion has the id.
DROP FUNCTION IF EXISTS syba_spsuppliercategorydetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spsuppliercategorydetailinsertupdatesingleitem(
    supplier_category_id  integer,
    name                  text,
    percent               numeric,
    INOUT id              integer,
    user_id               integer,
    OUT rows_affected     integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO syba_suppliercategorydetail AS d (supplier_category_id, name, percent, user_id)
        VALUES (supplier_category_id, coalesce(name, ''), coalesce(percent, 0), user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE syba_suppliercategorydetail AS d
        SET supplier_category_id = supplier_category_id, name = coalesce(name, ''),
            percent = coalesce(percent, 0), user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spSupplierCategoryDetailDeleteSingleItem: deletes the criterion; rows_affected is 0 for
-- an unknown id.
DROP FUNCTION IF EXISTS syba_spsuppliercategorydetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spsuppliercategorydetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM syba_suppliercategorydetail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
