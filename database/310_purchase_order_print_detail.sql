-- Printouts of a purchase order (PurchaseOrderPrintDetailDB). The table keeps the name the DAL's
-- SQL text uses (syBa_PurchaseOrderPrintDetail), which reads the highest printed_count so far.

CREATE TABLE IF NOT EXISTS syba_purchaseorderprintdetail (
    id                 serial PRIMARY KEY,
    purchase_order_id  integer NOT NULL DEFAULT 0,
    datetime_printed   timestamp,
    printed_count      integer NOT NULL DEFAULT 0,
    printed_by         text,
    status             text,
    disable            boolean NOT NULL DEFAULT false,
    user_id            integer NOT NULL DEFAULT 0
);

-- syBa_spPurchaseOrderPrintDetailSelectSingleItem: the printout with the given id.
DROP FUNCTION IF EXISTS syba_sppurchaseorderprintdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_sppurchaseorderprintdetailselectsingleitem(
    INOUT id               integer,
    OUT purchase_order_id  integer,
    OUT datetime_printed   timestamp,
    OUT printed_count      integer,
    OUT printed_by         text,
    OUT status             text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT d.id, d.purchase_order_id, d.datetime_printed, d.printed_count,
           coalesce(d.printed_by, ''), coalesce(d.status, '')
    FROM syba_purchaseorderprintdetail d
    WHERE d.id = p_id;
END
$$;

-- syBa_spPurchaseOrderPrintDetailSearchList: the printouts of the given order (0 = every order's),
-- latest first. With record_count given, one row whose record_count is the number of printouts.
DROP FUNCTION IF EXISTS syba_sppurchaseorderprintdetailsearchlist CASCADE;
CREATE FUNCTION syba_sppurchaseorderprintdetailsearchlist(
    INOUT record_count       integer DEFAULT NULL,
    INOUT purchase_order_id  integer DEFAULT 0,
    OUT id                   integer,
    OUT datetime_printed   timestamp,
    OUT printed_count      integer,
    OUT printed_by         text,
    OUT status             text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_order_id integer := coalesce(purchase_order_id, 0);
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::timestamp, NULL::integer,
               NULL::text, NULL::text
        FROM syba_purchaseorderprintdetail d
        WHERE (p_order_id = 0 OR d.purchase_order_id = p_order_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, d.purchase_order_id, d.id, d.datetime_printed, d.printed_count,
               coalesce(d.printed_by, ''), coalesce(d.status, '')
        FROM syba_purchaseorderprintdetail d
        WHERE (p_order_id = 0 OR d.purchase_order_id = p_order_id)
        ORDER BY d.purchase_order_id DESC, d.printed_count DESC, d.id DESC;
    END IF;
END
$$;

-- syBa_spPurchaseOrderPrintDetailInsertUpdateSingleItem: id 0 inserts and returns the new id;
-- any other id updates that printout. rows_affected is 0 when no printout has the id.
DROP FUNCTION IF EXISTS syba_sppurchaseorderprintdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_sppurchaseorderprintdetailinsertupdatesingleitem(
    purchase_order_id  integer,
    datetime_printed   timestamp,
    printed_count      integer,
    printed_by         text,
    status             text,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO syba_purchaseorderprintdetail AS d (purchase_order_id, datetime_printed,
                                                        printed_count, printed_by, status, user_id)
        VALUES (purchase_order_id, datetime_printed, printed_count, printed_by, status, user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE syba_purchaseorderprintdetail AS d
        SET purchase_order_id = purchase_order_id, datetime_printed = datetime_printed,
            printed_count = printed_count, printed_by = printed_by, status = status,
            user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spPurchaseOrderPrintDetailDeleteSingleItem: deletes the printout; rows_affected is 0 for
-- an unknown id.
DROP FUNCTION IF EXISTS syba_sppurchaseorderprintdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_sppurchaseorderprintdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM syba_purchaseorderprintdetail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
