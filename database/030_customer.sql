-- Customers (CustomerDB), and the count of a customer's sales documents
-- (usp_GetCustomerCountChecker) that keeps a customer with transactions from being deleted.

CREATE TABLE IF NOT EXISTS customer (
    id                   serial PRIMARY KEY,
    code                 text,
    name                 text,
    address              text,
    contact_no           text,
    tin_no               text,
    remarks              text,
    fax_no               text,
    terms                integer NOT NULL DEFAULT 0,
    business_style       text,
    email_address        text,
    type_of_industry_id  integer NOT NULL DEFAULT 0,
    vat_rate             integer NOT NULL DEFAULT 0,
    is_vat_register      boolean NOT NULL DEFAULT false,
    atc_code_id          integer NOT NULL DEFAULT 0,
    post                 boolean NOT NULL DEFAULT false,
    bank_id              integer NOT NULL DEFAULT 0,
    payable_to           text,
    payment_type_id      integer NOT NULL DEFAULT 0,
    is_individual        boolean NOT NULL DEFAULT false,
    lastname             text,
    firstname            text,
    middlename           text,
    disable              boolean NOT NULL DEFAULT false,
    user_id              integer NOT NULL DEFAULT 0
);

-- The columns CustomerDB.FillDataRecord reads, text never NULL, with the names of the type of
-- industry and the ATC code.
DROP VIEW IF EXISTS customer_list CASCADE;
CREATE VIEW customer_list AS
SELECT c.id,
       coalesce(c.code, '') AS code,
       coalesce(c.name, '') AS name,
       coalesce(c.address, '') AS address,
       coalesce(c.contact_no, '') AS contact_no,
       coalesce(c.tin_no, '') AS tin_no,
       coalesce(c.remarks, '') AS remarks,
       c.disable,
       coalesce(c.fax_no, '') AS fax_no,
       c.terms,
       coalesce(c.business_style, '') AS business_style,
       coalesce(c.email_address, '') AS email_address,
       c.type_of_industry_id,
       coalesce(t.name, '') AS type_of_industry_name,
       c.vat_rate,
       c.is_vat_register,
       c.atc_code_id,
       c.post,
       coalesce(a.name, '') AS atc_code_by_name,
       c.bank_id,
       coalesce(c.payable_to, '') AS payable_to,
       c.payment_type_id,
       c.is_individual,
       coalesce(c.firstname, '') AS firstname,
       coalesce(c.lastname, '') AS lastname,
       coalesce(c.middlename, '') AS middlename
FROM customer c
LEFT JOIN type_of_industry t ON t.id = c.type_of_industry_id
LEFT JOIN atc_code a ON a.id = c.atc_code_id;

-- syBa_spCustomerSelectSingleItem: the customer with the given id.
DROP FUNCTION IF EXISTS syba_spcustomerselectsingleitem CASCADE;
CREATE FUNCTION syba_spcustomerselectsingleitem(
    INOUT id                   integer,
    OUT code                   text,
    OUT name                   text,
    OUT address                text,
    OUT contact_no             text,
    OUT tin_no                 text,
    OUT remarks                text,
    OUT disable                boolean,
    OUT fax_no                 text,
    OUT terms                  integer,
    OUT business_style         text,
    OUT email_address          text,
    OUT type_of_industry_id    integer,
    OUT type_of_industry_name  text,
    OUT vat_rate               integer,
    OUT is_vat_register        boolean,
    OUT atc_code_id            integer,
    OUT post                   boolean,
    OUT atc_code_by_name       text,
    OUT bank_id                integer,
    OUT payable_to             text,
    OUT payment_type_id        integer,
    OUT is_individual          boolean,
    OUT firstname              text,
    OUT lastname               text,
    OUT middlename             text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.id, v.code, v.name, v.address, v.contact_no, v.tin_no, v.remarks, v.disable,
           v.fax_no, v.terms, v.business_style, v.email_address, v.type_of_industry_id,
           v.type_of_industry_name, v.vat_rate, v.is_vat_register, v.atc_code_id, v.post,
           v.atc_code_by_name, v.bank_id, v.payable_to, v.payment_type_id, v.is_individual,
           v.firstname, v.lastname, v.middlename
    FROM customer_list v
    WHERE v.id = p_id;
END
$$;

-- syBa_spCustomerSearchList: customers matching code and tax number (partial, any case) and id
-- (0 = any). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spcustomersearchlist CASCADE;
CREATE FUNCTION syba_spcustomersearchlist(
    INOUT record_count         integer DEFAULT NULL,
    INOUT code                 text DEFAULT NULL,
    tin                        text DEFAULT NULL,
    INOUT id                   integer DEFAULT 0,
    OUT name                   text,
    OUT address                text,
    OUT contact_no             text,
    OUT tin_no                 text,
    OUT remarks                text,
    OUT disable                boolean,
    OUT fax_no                 text,
    OUT terms                  integer,
    OUT business_style         text,
    OUT email_address          text,
    OUT type_of_industry_id    integer,
    OUT type_of_industry_name  text,
    OUT vat_rate               integer,
    OUT is_vat_register        boolean,
    OUT atc_code_id            integer,
    OUT post                   boolean,
    OUT atc_code_by_name       text,
    OUT bank_id                integer,
    OUT payable_to             text,
    OUT payment_type_id        integer,
    OUT is_individual          boolean,
    OUT firstname              text,
    OUT lastname               text,
    OUT middlename             text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_code text := code;
    p_tin text := tin;
    p_id integer := coalesce(id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::text, NULL::integer,
               NULL::text, NULL::text, NULL::text, NULL::text, NULL::text, NULL::boolean,
               NULL::text, NULL::integer, NULL::text, NULL::text, NULL::integer, NULL::text,
               NULL::integer, NULL::boolean, NULL::integer, NULL::boolean, NULL::text,
               NULL::integer, NULL::text, NULL::integer, NULL::boolean, NULL::text, NULL::text,
               NULL::text
        FROM customer_list v
        WHERE (p_code IS NULL OR v.code ILIKE '%' || p_code || '%')
          AND (p_tin IS NULL OR v.tin_no ILIKE '%' || p_tin || '%')
          AND (p_id = 0 OR v.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.code, v.id,
               v.name, v.address, v.contact_no, v.tin_no, v.remarks, v.disable,
               v.fax_no, v.terms, v.business_style, v.email_address, v.type_of_industry_id,
               v.type_of_industry_name, v.vat_rate, v.is_vat_register, v.atc_code_id, v.post,
               v.atc_code_by_name, v.bank_id, v.payable_to, v.payment_type_id, v.is_individual,
               v.firstname, v.lastname, v.middlename
        FROM customer_list v
        WHERE (p_code IS NULL OR v.code ILIKE '%' || p_code || '%')
          AND (p_tin IS NULL OR v.tin_no ILIKE '%' || p_tin || '%')
          AND (p_id = 0 OR v.id = p_id)
        ORDER BY v.code, v.id;
    END IF;
END
$$;

-- syBa_spCustomerInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that customer. rows_affected is 0 when no customer has the id.
DROP FUNCTION IF EXISTS syba_spcustomerinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spcustomerinsertupdatesingleitem(
    name                 text,
    address              text,
    contact_no           text,
    tin_no               text,
    remarks              text,
    code                 text,
    fax_no               text,
    business_style       text,
    email_address        text,
    type_of_industry_id  integer,
    vat_rate             integer,
    is_vat_register      boolean,
    atc_code_id          integer,
    post                 boolean,
    bank_id              integer,
    payable_to           text,
    payment_type         integer,
    payment_terms        integer,
    check_if_individual  boolean,
    lastname             text,
    firstname            text,
    middlename           text,
    INOUT id             integer,
    user_id              integer,
    OUT rows_affected    integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO customer AS c (name, address, contact_no, tin_no, remarks, code, fax_no,
                                   business_style, email_address, type_of_industry_id, vat_rate,
                                   is_vat_register, atc_code_id, post, bank_id, payable_to,
                                   payment_type_id, terms, is_individual, lastname, firstname,
                                   middlename, user_id)
        VALUES (name, address, contact_no, tin_no, remarks, code, fax_no,
                business_style, email_address, type_of_industry_id, vat_rate,
                is_vat_register, atc_code_id, post, bank_id, payable_to,
                payment_type, payment_terms, check_if_individual, lastname, firstname,
                middlename, user_id)
        RETURNING c.id INTO id;
    ELSE
        UPDATE customer AS c
        SET name = name, address = address, contact_no = contact_no, tin_no = tin_no,
            remarks = remarks, code = code, fax_no = fax_no, business_style = business_style,
            email_address = email_address, type_of_industry_id = type_of_industry_id,
            vat_rate = vat_rate, is_vat_register = is_vat_register, atc_code_id = atc_code_id,
            post = post, bank_id = bank_id, payable_to = payable_to,
            payment_type_id = payment_type, terms = payment_terms,
            is_individual = check_if_individual, lastname = lastname, firstname = firstname,
            middlename = middlename, user_id = user_id
        WHERE c.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spCustomerDeleteSingleItem: deletes the customer; rows_affected is 0 for an unknown id.
DROP FUNCTION IF EXISTS syba_spcustomerdeletesingleitem CASCADE;
CREATE FUNCTION syba_spcustomerdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM customer AS c WHERE c.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- usp_GetCustomerCountChecker: how many sales documents name the customer (0 = none, so the
-- customer may be deleted).
DROP FUNCTION IF EXISTS usp_getcustomercountchecker CASCADE;
CREATE FUNCTION usp_getcustomercountchecker(
    customer_id            integer,
    OUT transaction_count  integer)
LANGUAGE plpgsql AS $$
DECLARE
    p_customer_id integer := customer_id;
BEGIN
    SELECT (SELECT count(*) FROM customer_po t WHERE t.customer_id = p_customer_id)
         + (SELECT count(*) FROM delivery_receipts t WHERE t.customer_id = p_customer_id)
         + (SELECT count(*) FROM sales_invoice t WHERE t.customer_id = p_customer_id)
         + (SELECT count(*) FROM sales_quotation t WHERE t.customer_id = p_customer_id)
         + (SELECT count(*) FROM sales_credit_memo t WHERE t.customer_id = p_customer_id)
         + (SELECT count(*) FROM sales_debit_memo t WHERE t.customer_id = p_customer_id)
         + (SELECT count(*) FROM statement_of_accounts t WHERE t.customer_id = p_customer_id)
    INTO transaction_count;
END
$$;
