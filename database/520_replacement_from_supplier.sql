-- Replacements from supplier (ReplacementFromSupplierDB) for a return to supplier, and their
-- items (ReplacementFromSupplierDetailDB), each for one returned item. Names of people, suppliers
-- and products live in tables outside these files: they are returned empty; an item's price and
-- amount are not kept here and read 0.

CREATE TABLE IF NOT EXISTS replacement_from_supplier (
    id                     serial PRIMARY KEY,
    date                   timestamp,
    number                 text,
    return_to_supplier_id  integer NOT NULL DEFAULT 0,
    prepared_by_id         integer NOT NULL DEFAULT 0,
    checked_by_id          integer NOT NULL DEFAULT 0,
    approved_by_id         integer NOT NULL DEFAULT 0,
    remarks                text,
    post                   boolean NOT NULL DEFAULT false,
    disable                boolean NOT NULL DEFAULT false,
    user_id                integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS replacement_from_supplier_detail (
    id                            serial PRIMARY KEY,
    replacement_from_supplier_id  integer NOT NULL DEFAULT 0,
    return_to_supplier_detail_id  integer NOT NULL DEFAULT 0,
    reason                        text,
    is_delivered                  boolean NOT NULL DEFAULT false,
    disable                       boolean NOT NULL DEFAULT false,
    user_id                       integer NOT NULL DEFAULT 0
);

-- The columns ReplacementFromSupplierDB.FillDataRecord reads, with the supplier and number of
-- the return to supplier.
DROP VIEW IF EXISTS replacement_from_supplier_list CASCADE;
CREATE VIEW replacement_from_supplier_list AS
SELECT r.id, r.date, r.return_to_supplier_id, coalesce(r.number, '') AS number,
       coalesce(r.remarks, '') AS remarks, r.post, r.disable,
       coalesce(t.supplier_id, 0) AS supplier_id, ''::text AS supplier_name,
       r.prepared_by_id, ''::text AS prepared_by_name,
       r.checked_by_id, ''::text AS checked_by_name,
       r.approved_by_id, ''::text AS approved_by_name,
       coalesce(t.number, '') AS return_to_supplier_no
FROM replacement_from_supplier r
LEFT JOIN return_to_supplier t ON t.id = r.return_to_supplier_id;

-- syBa_spReplacementFromSupplierSelectSingleItem: the replacement with the given id.
DROP FUNCTION IF EXISTS syba_spreplacementfromsupplierselectsingleitem CASCADE;
CREATE FUNCTION syba_spreplacementfromsupplierselectsingleitem(
    INOUT id                   integer,
    OUT date                   timestamp,
    OUT return_to_supplier_id  integer,
    OUT number                 text,
    OUT remarks                text,
    OUT post                   boolean,
    OUT disable                boolean,
    OUT supplier_id            integer,
    OUT supplier_name          text,
    OUT prepared_by_id         integer,
    OUT prepared_by_name       text,
    OUT checked_by_id          integer,
    OUT checked_by_name        text,
    OUT approved_by_id         integer,
    OUT approved_by_name       text,
    OUT return_to_supplier_no  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM replacement_from_supplier_list v WHERE v.id = p_id;
END
$$;

-- syBa_spReplacementFromSupplierSearchList: replacements dated from start_date to end_date
-- (either left out = open), newest first. With record_count given, one row whose record_count is
-- the number of them.
DROP FUNCTION IF EXISTS syba_spreplacementfromsuppliersearchlist CASCADE;
CREATE FUNCTION syba_spreplacementfromsuppliersearchlist(
    INOUT record_count         integer DEFAULT NULL,
    start_date                 timestamp DEFAULT NULL,
    end_date                   timestamp DEFAULT NULL,
    OUT id                     integer,
    OUT date                   timestamp,
    OUT return_to_supplier_id  integer,
    OUT number                 text,
    OUT remarks                text,
    OUT post                   boolean,
    OUT disable                boolean,
    OUT supplier_id            integer,
    OUT supplier_name          text,
    OUT prepared_by_id         integer,
    OUT prepared_by_name       text,
    OUT checked_by_id          integer,
    OUT checked_by_name        text,
    OUT approved_by_id         integer,
    OUT approved_by_name       text,
    OUT return_to_supplier_no  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_start date := start_date::date;
    p_end date := end_date::date;
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::timestamp, NULL::integer, NULL::text,
               NULL::text, NULL::boolean, NULL::boolean, NULL::integer, NULL::text,
               NULL::integer, NULL::text, NULL::integer, NULL::text, NULL::integer, NULL::text,
               NULL::text
        FROM replacement_from_supplier_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM replacement_from_supplier_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
        ORDER BY v.date DESC, v.id DESC;
    END IF;
END
$$;

-- syBa_spReplacementFromSupplierInsertUpdateSingleItem: id 0 inserts, numbers the replacement
-- (RFS-000123) and returns the new id; any other id updates that replacement. rows_affected is 0
-- when no replacement has the id.
DROP FUNCTION IF EXISTS syba_spreplacementfromsupplierinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spreplacementfromsupplierinsertupdatesingleitem(
    date                   timestamp,
    return_to_supplier_id  integer,
    prepared_by_id         integer,
    checked_by_id          integer,
    approved_by_id         integer,
    remarks                text,
    post                   boolean,
    INOUT id               integer,
    user_id                integer,
    OUT rows_affected      integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO replacement_from_supplier AS r (date, return_to_supplier_id, prepared_by_id,
                                                    checked_by_id, approved_by_id, remarks, post,
                                                    user_id)
        VALUES (date, return_to_supplier_id, prepared_by_id, checked_by_id, approved_by_id,
                remarks, post, user_id)
        RETURNING r.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
        UPDATE replacement_from_supplier AS r SET number = 'RFS-' || lpad(id::text, 6, '0')
        WHERE r.id = id;
    ELSE
        UPDATE replacement_from_supplier AS r
        SET date = date, return_to_supplier_id = return_to_supplier_id,
            prepared_by_id = prepared_by_id, checked_by_id = checked_by_id,
            approved_by_id = approved_by_id, remarks = remarks, post = post, user_id = user_id
        WHERE r.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spReplacementFromSupplierDeleteSingleItem: deletes the replacement; rows_affected is 0 for
-- an unknown id.
DROP FUNCTION IF EXISTS syba_spreplacementfromsupplierdeletesingleitem CASCADE;
CREATE FUNCTION syba_spreplacementfromsupplierdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM replacement_from_supplier AS r WHERE r.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- The columns ReplacementFromSupplierDetailDB.FillDataRecord reads: quantity (returned, used and
-- unused) and unit from the returned item.
DROP VIEW IF EXISTS replacement_from_supplier_detail_list CASCADE;
CREATE VIEW replacement_from_supplier_detail_list AS
SELECT d.id, d.replacement_from_supplier_id, d.return_to_supplier_detail_id,
       ''::text AS product_name,
       coalesce(t.used_quantity + t.unused_quantity, 0)::integer AS quantity,
       0::numeric AS price, t.purchase_unit AS unit_name, 0::numeric AS amount,
       coalesce(d.reason, '') AS reason, d.is_delivered, d.disable
FROM replacement_from_supplier_detail d
LEFT JOIN return_to_supplier_detail t ON t.id = d.return_to_supplier_detail_id;

-- syBa_spReplacementFromSupplierDetailSelectSingleItem: the item with the given id.
DROP FUNCTION IF EXISTS syba_spreplacementfromsupplierdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spreplacementfromsupplierdetailselectsingleitem(
    INOUT id                          integer,
    OUT replacement_from_supplier_id  integer,
    OUT return_to_supplier_detail_id  integer,
    OUT product_name                  text,
    OUT quantity                      integer,
    OUT price                         numeric,
    OUT unit_name                     text,
    OUT amount                        numeric,
    OUT reason                        text,
    OUT is_delivered                  boolean,
    OUT disable                       boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM replacement_from_supplier_detail_list v WHERE v.id = p_id;
END
$$;

-- syBa_spReplacementFromSupplierDetailSearchList: items of a replacement and/or of a returned item
-- (0 = any). With record_count given, one row whose record_count is the number of them.
DROP FUNCTION IF EXISTS syba_spreplacementfromsupplierdetailsearchlist CASCADE;
CREATE FUNCTION syba_spreplacementfromsupplierdetailsearchlist(
    INOUT record_count                  integer DEFAULT NULL,
    INOUT replacement_from_supplier_id  integer DEFAULT 0,
    INOUT return_to_supplier_detail_id  integer DEFAULT 0,
    OUT id                              integer,
    OUT product_name                    text,
    OUT quantity                        integer,
    OUT price                           numeric,
    OUT unit_name                       text,
    OUT amount                          numeric,
    OUT reason                          text,
    OUT is_delivered                    boolean,
    OUT disable                         boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_rfs_id integer := coalesce(replacement_from_supplier_id, 0);
    p_rtsd_id integer := coalesce(return_to_supplier_detail_id, 0);
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer, NULL::text,
               NULL::integer, NULL::numeric, NULL::text, NULL::numeric, NULL::text,
               NULL::boolean, NULL::boolean
        FROM replacement_from_supplier_detail_list v
        WHERE (p_rfs_id = 0 OR v.replacement_from_supplier_id = p_rfs_id)
          AND (p_rtsd_id = 0 OR v.return_to_supplier_detail_id = p_rtsd_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.replacement_from_supplier_id, v.return_to_supplier_detail_id,
               v.id, v.product_name, v.quantity, v.price, v.unit_name, v.amount, v.reason,
               v.is_delivered, v.disable
        FROM replacement_from_supplier_detail_list v
        WHERE (p_rfs_id = 0 OR v.replacement_from_supplier_id = p_rfs_id)
          AND (p_rtsd_id = 0 OR v.return_to_supplier_detail_id = p_rtsd_id)
        ORDER BY v.id;
    END IF;
END
$$;

-- syBa_spReplacementFromSupplierDetailInsertUpdateSingleItem: id 0 inserts and returns the new
-- id; any other id updates that item. rows_affected is 0 when no item has the id.
DROP FUNCTION IF EXISTS syba_spreplacementfromsupplierdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spreplacementfromsupplierdetailinsertupdatesingleitem(
    replacement_from_supplier_id  integer,
    return_to_supplier_detail_id  integer,
    reason                        text,
    is_delivered                  boolean,
    INOUT id                      integer,
    user_id                       integer,
    OUT rows_affected             integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO replacement_from_supplier_detail AS d (replacement_from_supplier_id,
                                                           return_to_supplier_detail_id, reason,
                                                           is_delivered, user_id)
        VALUES (replacement_from_supplier_id, return_to_supplier_detail_id, reason, is_delivered,
                user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE replacement_from_supplier_detail AS d
        SET replacement_from_supplier_id = replacement_from_supplier_id,
            return_to_supplier_detail_id = return_to_supplier_detail_id, reason = reason,
            is_delivered = is_delivered, user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spReplacementFromSupplierDetailDeleteSingleItem: deletes the item; rows_affected is 0 for
-- an unknown id.
DROP FUNCTION IF EXISTS syba_spreplacementfromsupplierdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spreplacementfromsupplierdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM replacement_from_supplier_detail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
