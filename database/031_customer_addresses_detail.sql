-- A customer's addresses (CustomerAddressesDetailDB), saved with the customer.

CREATE TABLE IF NOT EXISTS customer_addresses_detail (
    id               serial PRIMARY KEY,
    customer_id      integer NOT NULL DEFAULT 0,
    name             text,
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
    is_default       boolean NOT NULL DEFAULT false,
    disable          boolean NOT NULL DEFAULT false,
    user_id          integer NOT NULL DEFAULT 0
);

-- syBa_spCustomerAddressesDetailSelectSingleItem: the address with the given id.
DROP FUNCTION IF EXISTS syba_spcustomeraddressesdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spcustomeraddressesdetailselectsingleitem(
    INOUT id             integer,
    OUT customer_id      integer,
    OUT name             text,
    OUT contact_address  text,
    OUT disable          boolean,
    OUT email_address    text,
    OUT lot_no           text,
    OUT street           text,
    OUT subdivision      text,
    OUT barangay         text,
    OUT city             text,
    OUT province         text,
    OUT zip_code         text,
    OUT country          text,
    OUT is_default       boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT d.id, d.customer_id, coalesce(d.name, ''), coalesce(d.contact_address, ''),
           d.disable, coalesce(d.email_address, ''), coalesce(d.lot_no, ''),
           coalesce(d.street, ''), coalesce(d.subdivision, ''), coalesce(d.barangay, ''),
           coalesce(d.city, ''), coalesce(d.province, ''), coalesce(d.zip_code, ''),
           coalesce(d.country, ''), d.is_default
    FROM customer_addresses_detail d
    WHERE d.id = p_id;
END
$$;

-- syBa_spCustomerAddressesDetailSearchList: the addresses of the given customer (a customer id
-- of 0, a customer not yet saved, has none). With record_count given, one row whose
-- record_count is their number.
DROP FUNCTION IF EXISTS syba_spcustomeraddressesdetailsearchlist CASCADE;
CREATE FUNCTION syba_spcustomeraddressesdetailsearchlist(
    INOUT record_count   integer DEFAULT NULL,
    INOUT customer_id    integer DEFAULT 0,
    OUT id               integer,
    OUT name             text,
    OUT contact_address  text,
    OUT disable          boolean,
    OUT email_address    text,
    OUT lot_no           text,
    OUT street           text,
    OUT subdivision      text,
    OUT barangay         text,
    OUT city             text,
    OUT province         text,
    OUT zip_code         text,
    OUT country          text,
    OUT is_default       boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_customer_id integer := customer_id;
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::text, NULL::text,
               NULL::boolean, NULL::text, NULL::text, NULL::text, NULL::text, NULL::text,
               NULL::text, NULL::text, NULL::text, NULL::text, NULL::boolean
        FROM customer_addresses_detail d
        WHERE d.customer_id = p_customer_id;
    ELSE
        RETURN QUERY
        SELECT NULL::integer, d.customer_id, d.id, coalesce(d.name, ''),
               coalesce(d.contact_address, ''), d.disable, coalesce(d.email_address, ''),
               coalesce(d.lot_no, ''), coalesce(d.street, ''), coalesce(d.subdivision, ''),
               coalesce(d.barangay, ''), coalesce(d.city, ''), coalesce(d.province, ''),
               coalesce(d.zip_code, ''), coalesce(d.country, ''), d.is_default
        FROM customer_addresses_detail d
        WHERE d.customer_id = p_customer_id
        ORDER BY d.id;
    END IF;
END
$$;

-- syBa_spCustomerAddressesDetailInsertUpdateSingleItem: id 0 inserts and returns the new id;
-- any other id updates that address. rows_affected is 0 when no address has the id.
DROP FUNCTION IF EXISTS syba_spcustomeraddressesdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spcustomeraddressesdetailinsertupdatesingleitem(
    customer_id        integer,
    name               text,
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
    is_default         boolean,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO customer_addresses_detail AS d (customer_id, name, contact_address,
                                                    email_address, lot_no, street, subdivision,
                                                    barangay, city, province, zip_code, country,
                                                    is_default, user_id)
        VALUES (customer_id, name, contact_address, email_address, lot_no, street, subdivision,
                barangay, city, province, zip_code, country, is_default, user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE customer_addresses_detail AS d
        SET customer_id = customer_id, name = name, contact_address = contact_address,
            email_address = email_address, lot_no = lot_no, street = street,
            subdivision = subdivision, barangay = barangay, city = city, province = province,
            zip_code = zip_code, country = country, is_default = is_default, user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spCustomerAddressesDetailDeleteSingleItem: deletes the address; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spcustomeraddressesdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spcustomeraddressesdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM customer_addresses_detail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
