-- A supplier's addresses (SupplierAddressesDetailDB), saved with the supplier.

CREATE TABLE IF NOT EXISTS supplier_addresses_detail (
    id               serial PRIMARY KEY,
    supplier_id      integer NOT NULL DEFAULT 0,
    is_default       boolean NOT NULL DEFAULT false,
    contact_address  text,
    email_address    text,
    lot_no           text,
    street           text,
    subdivision      text,
    barangay         text,
    city             text,
    province         text,
    zip_code         text,
    country          text,
    disable          boolean NOT NULL DEFAULT false,
    user_id          integer NOT NULL DEFAULT 0
);

-- syBa_spSupplierAddressesDetailSelectSingleItem: the address with the given id.
DROP FUNCTION IF EXISTS syba_spsupplieraddressesdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spsupplieraddressesdetailselectsingleitem(
    INOUT id             integer,
    OUT supplier_id      integer,
    OUT is_default       boolean,
    OUT contact_address  text,
    OUT email_address    text,
    OUT disable          boolean,
    OUT lot_no           text,
    OUT street           text,
    OUT subdivision      text,
    OUT barangay         text,
    OUT city             text,
    OUT province         text,
    OUT zip_code         text,
    OUT country          text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT d.id, d.supplier_id, d.is_default, coalesce(d.contact_address, ''),
           coalesce(d.email_address, ''), d.disable, coalesce(d.lot_no, ''),
           coalesce(d.street, ''), coalesce(d.subdivision, ''), coalesce(d.barangay, ''),
           coalesce(d.city, ''), coalesce(d.province, ''), coalesce(d.zip_code, ''),
           coalesce(d.country, '')
    FROM supplier_addresses_detail d
    WHERE d.id = p_id;
END
$$;

-- syBa_spSupplierAddressesDetailSearchList: the addresses of the given supplier (a supplier id
-- of 0, a supplier not yet saved, has none). With record_count given, one row whose
-- record_count is their number.
DROP FUNCTION IF EXISTS syba_spsupplieraddressesdetailsearchlist CASCADE;
CREATE FUNCTION syba_spsupplieraddressesdetailsearchlist(
    INOUT record_count   integer DEFAULT NULL,
    INOUT supplier_id    integer DEFAULT 0,
    OUT id               integer,
    OUT is_default       boolean,
    OUT contact_address  text,
    OUT email_address    text,
    OUT disable          boolean,
    OUT lot_no           text,
    OUT street           text,
    OUT subdivision      text,
    OUT barangay         text,
    OUT city             text,
    OUT province         text,
    OUT zip_code         text,
    OUT country          text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_supplier_id integer := coalesce(supplier_id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::boolean, NULL::text,
               NULL::text, NULL::boolean, NULL::text, NULL::text, NULL::text, NULL::text,
               NULL::text, NULL::text, NULL::text, NULL::text
        FROM supplier_addresses_detail d
        WHERE d.supplier_id = p_supplier_id;
    ELSE
        RETURN QUERY
        SELECT NULL::integer, d.supplier_id, d.id, d.is_default, coalesce(d.contact_address, ''),
               coalesce(d.email_address, ''), d.disable, coalesce(d.lot_no, ''),
               coalesce(d.street, ''), coalesce(d.subdivision, ''), coalesce(d.barangay, ''),
               coalesce(d.city, ''), coalesce(d.province, ''), coalesce(d.zip_code, ''),
               coalesce(d.country, '')
        FROM supplier_addresses_detail d
        WHERE d.supplier_id = p_supplier_id
        ORDER BY d.id;
    END IF;
END
$$;

-- syBa_spSupplierAddressesDetailInsertUpdateSingleItem: id 0 inserts and returns the new id;
-- any other id updates that address. rows_affected is 0 when no address has the id.
DROP FUNCTION IF EXISTS syba_spsupplieraddressesdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spsupplieraddressesdetailinsertupdatesingleitem(
    supplier_id        integer,
    is_default         boolean,
    contact_address    text,
    email_address      text,
    lot_no             text,
    street             text,
    subdivision        text,
    barangay           text,
    city               text,
    province           text,
    zip_code           text,
    country            text,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO supplier_addresses_detail AS d (supplier_id, is_default, contact_address,
                                                    email_address, lot_no, street, subdivision,
                                                    barangay, city, province, zip_code, country,
                                                    user_id)
        VALUES (supplier_id, is_default, contact_address, email_address, lot_no, street,
                subdivision, barangay, city, province, zip_code, country, user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE supplier_addresses_detail AS d
        SET supplier_id = supplier_id, is_default = is_default,
            contact_address = contact_address, email_address = email_address, lot_no = lot_no,
            street = street, subdivision = subdivision, barangay = barangay, city = city,
            province = province, zip_code = zip_code, country = country, user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spSupplierAddressesDetailDeleteSingleItem: deletes the address; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spsupplieraddressesdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spsupplieraddressesdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM supplier_addresses_detail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
