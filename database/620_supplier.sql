-- Suppliers (SupplierDB), and the count of a supplier's transactions (usp_GetSupplierCountChecker)
-- that keeps a supplier with transactions from being deleted.

CREATE TABLE IF NOT EXISTS supplier (
    id                    serial PRIMARY KEY,
    code                  text,
    name                  text,
    address               text,
    tin                   text,
    contact_no            text,
    sales_person          text,
    vat_registered        boolean NOT NULL DEFAULT false,
    vat_rate              numeric NOT NULL DEFAULT 0,
    withholding_tax       numeric NOT NULL DEFAULT 0,
    business_style        text,
    post                  boolean NOT NULL DEFAULT false,
    email_address         text,
    terms_and_conditions  text,
    fax_no                text,
    atc_code_id           integer NOT NULL DEFAULT 0,
    type_of_industry_id   integer NOT NULL DEFAULT 0,
    bank_id               integer NOT NULL DEFAULT 0,
    account_no            text,
    payable_to            text,
    payment_type_id       integer NOT NULL DEFAULT 0,
    terms                 integer NOT NULL DEFAULT 0,
    is_individual         boolean NOT NULL DEFAULT false,
    lastname              text,
    firstname             text,
    middlename            text,
    disable               boolean NOT NULL DEFAULT false,
    user_id               integer NOT NULL DEFAULT 0
);

-- The columns SupplierDB.FillDataRecord reads, text never NULL, but supplier_accreditation_id:
-- the functions add it, the supplier's latest accreditation (0 = none).
DROP VIEW IF EXISTS supplier_list CASCADE;
CREATE VIEW supplier_list AS
SELECT s.id,
       coalesce(s.name, '') AS name,
       coalesce(s.address, '') AS address,
       coalesce(s.tin, '') AS tin,
       coalesce(s.contact_no, '') AS contact_no,
       coalesce(s.sales_person, '') AS sales_person,
       s.vat_registered,
       s.vat_rate,
       s.withholding_tax,
       coalesce(s.business_style, '') AS business_style,
       s.post,
       s.disable,
       coalesce(s.email_address, '') AS email_address,
       coalesce(s.terms_and_conditions, '') AS terms_and_conditions,
       coalesce(s.code, '') AS code,
       coalesce(s.fax_no, '') AS fax_no,
       s.atc_code_id,
       s.type_of_industry_id,
       s.bank_id,
       coalesce(s.account_no, '') AS account_no,
       coalesce(s.payable_to, '') AS payable_to,
       s.terms,
       s.payment_type_id,
       s.is_individual,
       coalesce(s.firstname, '') AS firstname,
       coalesce(s.lastname, '') AS lastname,
       coalesce(s.middlename, '') AS middlename
FROM supplier s;

-- syBa_spSupplierSelectSingleItem: the supplier with the given id.
DROP FUNCTION IF EXISTS syba_spsupplierselectsingleitem CASCADE;
CREATE FUNCTION syba_spsupplierselectsingleitem(
    INOUT id                       integer,
    OUT name                       text,
    OUT address                    text,
    OUT tin                        text,
    OUT contact_no                 text,
    OUT sales_person               text,
    OUT vat_registered             boolean,
    OUT vat_rate                   numeric,
    OUT withholding_tax            numeric,
    OUT business_style             text,
    OUT post                       boolean,
    OUT disable                    boolean,
    OUT email_address              text,
    OUT terms_and_conditions       text,
    OUT code                       text,
    OUT fax_no                     text,
    OUT atc_code_id                integer,
    OUT type_of_industry_id        integer,
    OUT bank_id                    integer,
    OUT account_no                 text,
    OUT supplier_accreditation_id  integer,
    OUT payable_to                 text,
    OUT terms                      integer,
    OUT payment_type_id            integer,
    OUT is_individual              boolean,
    OUT firstname                  text,
    OUT lastname                   text,
    OUT middlename                 text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.id, v.name, v.address, v.tin, v.contact_no, v.sales_person, v.vat_registered,
           v.vat_rate, v.withholding_tax, v.business_style, v.post, v.disable, v.email_address,
           v.terms_and_conditions, v.code, v.fax_no, v.atc_code_id, v.type_of_industry_id,
           v.bank_id, v.account_no,
           coalesce((SELECT max(a.id) FROM supplier_accreditation a WHERE a.supplier_id = v.id), 0),
           v.payable_to, v.terms, v.payment_type_id, v.is_individual, v.firstname, v.lastname,
           v.middlename
    FROM supplier_list v
    WHERE v.id = p_id;
END
$$;

-- syBa_spSupplierSearchList: suppliers matching the tax number (partial, any case) and id
-- (0 = any). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spsuppliersearchlist CASCADE;
CREATE FUNCTION syba_spsuppliersearchlist(
    INOUT record_count             integer DEFAULT NULL,
    INOUT tin                      text DEFAULT NULL,
    INOUT id                       integer DEFAULT 0,
    OUT name                       text,
    OUT address                    text,
    OUT contact_no                 text,
    OUT sales_person               text,
    OUT vat_registered             boolean,
    OUT vat_rate                   numeric,
    OUT withholding_tax            numeric,
    OUT business_style             text,
    OUT post                       boolean,
    OUT disable                    boolean,
    OUT email_address              text,
    OUT terms_and_conditions       text,
    OUT code                       text,
    OUT fax_no                     text,
    OUT atc_code_id                integer,
    OUT type_of_industry_id        integer,
    OUT bank_id                    integer,
    OUT account_no                 text,
    OUT supplier_accreditation_id  integer,
    OUT payable_to                 text,
    OUT terms                      integer,
    OUT payment_type_id            integer,
    OUT is_individual              boolean,
    OUT firstname                  text,
    OUT lastname                   text,
    OUT middlename                 text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_tin text := tin;
    p_id integer := coalesce(id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::text, NULL::integer,
               NULL::text, NULL::text, NULL::text, NULL::text, NULL::boolean, NULL::numeric,
               NULL::numeric, NULL::text, NULL::boolean, NULL::boolean, NULL::text, NULL::text,
               NULL::text, NULL::text, NULL::integer, NULL::integer, NULL::integer, NULL::text,
               NULL::integer, NULL::text, NULL::integer, NULL::integer, NULL::boolean,
               NULL::text, NULL::text, NULL::text
        FROM supplier_list v
        WHERE (p_tin IS NULL OR v.tin ILIKE '%' || p_tin || '%')
          AND (p_id = 0 OR v.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.tin, v.id,
               v.name, v.address, v.contact_no, v.sales_person, v.vat_registered, v.vat_rate,
               v.withholding_tax, v.business_style, v.post, v.disable, v.email_address,
               v.terms_and_conditions, v.code, v.fax_no, v.atc_code_id, v.type_of_industry_id,
               v.bank_id, v.account_no,
               coalesce((SELECT max(a.id) FROM supplier_accreditation a
                         WHERE a.supplier_id = v.id), 0),
               v.payable_to, v.terms, v.payment_type_id, v.is_individual, v.firstname, v.lastname, v.middlename
        FROM supplier_list v
        WHERE (p_tin IS NULL OR v.tin ILIKE '%' || p_tin || '%')
          AND (p_id = 0 OR v.id = p_id)
        ORDER BY v.code, v.id;
    END IF;
END
$$;

-- syBa_spSupplierInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that supplier. rows_affected is 0 when no supplier has the id.
DROP FUNCTION IF EXISTS syba_spsupplierinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spsupplierinsertupdatesingleitem(
    name                  text,
    address               text,
    tin                   text,
    contact_no            text,
    sales_person          text,
    vat_registered        boolean,
    vat_rate              numeric,
    withholding_tax       numeric,
    business_style        text,
    post                  boolean,
    email_address         text,
    terms_and_conditions  text,
    code                  text,
    fax_no                text,
    atc_code_id           integer,
    type_of_industry_id   integer,
    bank_id               integer,
    account_no            text,
    payable_to            text,
    payment_type          integer,
    payment_terms         integer,
    check_if_individual   boolean,
    lastname              text,
    firstname             text,
    middlename            text,
    INOUT id              integer,
    user_id               integer,
    OUT rows_affected     integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO supplier AS s (name, address, tin, contact_no, sales_person, vat_registered,
                                   vat_rate, withholding_tax, business_style, post,
                                   email_address, terms_and_conditions, code, fax_no,
                                   atc_code_id, type_of_industry_id, bank_id, account_no,
                                   payable_to, payment_type_id, terms, is_individual, lastname,
                                   firstname, middlename, user_id)
        VALUES (name, address, tin, contact_no, sales_person, vat_registered,
                vat_rate, withholding_tax, business_style, post,
                email_address, terms_and_conditions, code, fax_no,
                atc_code_id, type_of_industry_id, bank_id, account_no,
                payable_to, payment_type, payment_terms, check_if_individual, lastname,
                firstname, middlename, user_id)
        RETURNING s.id INTO id;
    ELSE
        UPDATE supplier AS s
        SET name = name, address = address, tin = tin, contact_no = contact_no,
            sales_person = sales_person, vat_registered = vat_registered, vat_rate = vat_rate,
            withholding_tax = withholding_tax, business_style = business_style, post = post,
            email_address = email_address, terms_and_conditions = terms_and_conditions,
            code = code, fax_no = fax_no, atc_code_id = atc_code_id,
            type_of_industry_id = type_of_industry_id, bank_id = bank_id,
            account_no = account_no, payable_to = payable_to, payment_type_id = payment_type,
            terms = payment_terms, is_individual = check_if_individual, lastname = lastname,
            firstname = firstname, middlename = middlename, user_id = user_id
        WHERE s.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spSupplierDeleteSingleItem: deletes the supplier; rows_affected is 0 for an unknown id.
DROP FUNCTION IF EXISTS syba_spsupplierdeletesingleitem CASCADE;
CREATE FUNCTION syba_spsupplierdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM supplier AS s WHERE s.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- usp_GetSupplierCountChecker: how many rows of the loaded tables name the supplier in a
-- supplier_id column (0 = none, so the supplier may be deleted). The supplier's own addresses
-- and accreditations are not transactions and are left out.
DROP FUNCTION IF EXISTS usp_getsuppliercountchecker CASCADE;
CREATE FUNCTION usp_getsuppliercountchecker(
    supplier_id            integer,
    OUT transaction_count  integer)
LANGUAGE plpgsql AS $$
DECLARE
    p_supplier_id integer := supplier_id;
    p_table text;
    p_count integer;
BEGIN
    transaction_count := 0;
    FOR p_table IN
        SELECT c.table_name::text
        FROM information_schema.columns c
        JOIN information_schema.tables t
          ON t.table_schema = c.table_schema AND t.table_name = c.table_name
        WHERE c.table_schema = current_schema()
          AND c.column_name = 'supplier_id'
          AND t.table_type = 'BASE TABLE'
          AND c.table_name NOT IN ('supplier_addresses_detail', 'supplier_accreditation',
                                   'supplier_accreditation_detail')
    LOOP
        EXECUTE format('SELECT count(*)::integer FROM %I WHERE supplier_id = $1', p_table)
        INTO p_count USING p_supplier_id;
        transaction_count := transaction_count + p_count;
    END LOOP;
END
$$;
