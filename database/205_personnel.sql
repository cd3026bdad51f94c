-- Personnel (PersonnelDB): the people the documents name (requested by, checked by, ...). The
-- name read back is the full name made of first, middle and last name.

CREATE TABLE IF NOT EXISTS personnel (
    id               serial PRIMARY KEY,
    abbreviation     text,
    tin_no           text,
    designation      text,
    email            text,
    app_password     text,
    post             boolean NOT NULL DEFAULT false,
    signature_img    bytea,
    first_name       text,
    middle_name      text,
    last_name        text,
    role_access_id   integer NOT NULL DEFAULT 0,
    birthdate        date,
    gender           text,
    bank_id          integer NOT NULL DEFAULT 0,
    payable_to       text,
    payment_type_id  integer NOT NULL DEFAULT 0,
    terms            integer NOT NULL DEFAULT 0,
    atc_code_id      integer NOT NULL DEFAULT 0,
    tax_rate         double precision NOT NULL DEFAULT 0,
    disable          boolean NOT NULL DEFAULT false,
    user_id          integer NOT NULL DEFAULT 0
);

-- The columns PersonnelDB.FillDataRecord reads, text never NULL.
DROP VIEW IF EXISTS personnel_list CASCADE;
CREATE VIEW personnel_list AS
SELECT p.id,
       concat_ws(' ', nullif(p.first_name, ''), nullif(p.middle_name, ''), nullif(p.last_name, '')) AS name,
       coalesce(p.abbreviation, '') AS abbreviation,
       coalesce(p.tin_no, '') AS tin_no,
       coalesce(p.designation, '') AS designation,
       coalesce(p.email, '') AS email,
       coalesce(p.app_password, '') AS app_password,
       p.post,
       p.disable,
       p.signature_img,
       coalesce(p.first_name, '') AS first_name,
       coalesce(p.middle_name, '') AS middle_name,
       coalesce(p.last_name, '') AS last_name,
       p.role_access_id,
       coalesce(p.birthdate, DATE '0001-01-01') AS birthdate,
       coalesce(p.gender, '') AS gender,
       p.bank_id,
       coalesce(p.payable_to, '') AS payable_to,
       p.terms,
       p.payment_type_id,
       p.atc_code_id,
       p.tax_rate
FROM personnel p;

-- syBa_spPersonnelSelectSingleItem: the person with the given id.
DROP FUNCTION IF EXISTS syba_sppersonnelselectsingleitem CASCADE;
CREATE FUNCTION syba_sppersonnelselectsingleitem(
    INOUT id              integer,
    OUT name              text,
    OUT abbreviation      text,
    OUT tin_no            text,
    OUT designation       text,
    OUT email             text,
    OUT app_password      text,
    OUT post              boolean,
    OUT disable           boolean,
    OUT signature_img     bytea,
    OUT first_name        text,
    OUT middle_name       text,
    OUT last_name         text,
    OUT role_access_id    integer,
    OUT birthdate         date,
    OUT gender            text,
    OUT bank_id           integer,
    OUT payable_to        text,
    OUT terms             integer,
    OUT payment_type_id   integer,
    OUT atc_code_id       integer,
    OUT tax_rate          double precision)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM personnel_list v WHERE v.id = p_id;
END
$$;

-- syBa_spPersonnelSearchList: everyone, or the person with the id (0 = any). With record_count
-- given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_sppersonnelsearchlist CASCADE;
CREATE FUNCTION syba_sppersonnelsearchlist(
    INOUT record_count    integer DEFAULT NULL,
    INOUT id              integer DEFAULT 0,
    OUT name              text,
    OUT abbreviation      text,
    OUT tin_no            text,
    OUT designation       text,
    OUT email             text,
    OUT app_password      text,
    OUT post              boolean,
    OUT disable           boolean,
    OUT signature_img     bytea,
    OUT first_name        text,
    OUT middle_name       text,
    OUT last_name         text,
    OUT role_access_id    integer,
    OUT birthdate         date,
    OUT gender            text,
    OUT bank_id           integer,
    OUT payable_to        text,
    OUT terms             integer,
    OUT payment_type_id   integer,
    OUT atc_code_id       integer,
    OUT tax_rate          double precision)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_id integer := coalesce(id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::text, NULL::text, NULL::text, NULL::text,
               NULL::text, NULL::text, NULL::boolean, NULL::boolean, NULL::bytea, NULL::text,
               NULL::text, NULL::text, NULL::integer, NULL::date, NULL::text, NULL::integer,
               NULL::text, NULL::integer, NULL::integer, NULL::integer, NULL::double precision
        FROM personnel_list v
        WHERE (p_id = 0 OR v.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM personnel_list v
        WHERE (p_id = 0 OR v.id = p_id)
        ORDER BY v.name, v.id;
    END IF;
END
$$;

-- syBa_spPersonnelInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that person. rows_affected is 0 when no one has the id.
DROP FUNCTION IF EXISTS syba_sppersonnelinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_sppersonnelinsertupdatesingleitem(
    abbreviation       text,
    tin_no             text,
    designation        text,
    email              text,
    app_password       text,
    post               boolean,
    signature_img      bytea,
    first_name         text,
    middle_name        text,
    last_name          text,
    role_access_id     integer,
    birthdate          date,
    gender             text,
    bank_id            integer,
    payable_to         text,
    payment_type       integer,
    payment_terms      integer,
    atc_code_id        integer,
    vat_rate           double precision,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO personnel AS p (abbreviation, tin_no, designation, email, app_password, post,
                                    signature_img, first_name, middle_name, last_name,
                                    role_access_id, birthdate, gender, bank_id, payable_to,
                                    payment_type_id, terms, atc_code_id, tax_rate, user_id)
        VALUES (abbreviation, tin_no, designation, email, app_password, post,
                signature_img, first_name, middle_name, last_name,
                role_access_id, birthdate, gender, bank_id, payable_to,
                payment_type, payment_terms, atc_code_id, vat_rate, user_id)
        RETURNING p.id INTO id;
    ELSE
        UPDATE personnel AS p
        SET abbreviation = abbreviation, tin_no = tin_no, designation = designation,
            email = email, app_password = app_password, post = post,
            signature_img = signature_img, first_name = first_name, middle_name = middle_name,
            last_name = last_name, role_access_id = role_access_id, birthdate = birthdate,
            gender = gender, bank_id = bank_id, payable_to = payable_to,
            payment_type_id = payment_type, terms = payment_terms, atc_code_id = atc_code_id,
            tax_rate = vat_rate, user_id = user_id
        WHERE p.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spPersonnelDeleteSingleItem: deletes the person; rows_affected is 0 for an unknown id.
DROP FUNCTION IF EXISTS syba_sppersonneldeletesingleitem CASCADE;
CREATE FUNCTION syba_sppersonneldeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM personnel AS p WHERE p.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
