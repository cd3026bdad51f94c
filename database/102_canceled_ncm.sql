-- Requests to cancel a non-conforming materials report (CanceledNcmDB). ncm_no, product_codes
-- and product_names describe the NCM named by ncm_id: its number and the codes and names of its
-- lines' products (not disabled, ', ' between them), read from 240_non_confirming_materials.sql
-- and 305_product.sql through optional_lookup_text (005), as those files load after this one.

CREATE TABLE IF NOT EXISTS canceled_ncm (
    id                            serial PRIMARY KEY,
    ncm_id                        integer NOT NULL DEFAULT 0,
    is_approved                   boolean NOT NULL DEFAULT false,
    date                          timestamp,
    remarks                       text,
    status                        text,
    approved_disapproved_by_id    integer NOT NULL DEFAULT 0,
    approved_disapproved_remarks  text,
    approved_disapproved_date     timestamp,
    disable                       boolean NOT NULL DEFAULT false,
    user_id                       integer NOT NULL DEFAULT 0
);

-- The columns CanceledNcmDB.FillDataRecord reads, text never NULL.
DROP VIEW IF EXISTS canceled_ncm_list CASCADE;
CREATE VIEW canceled_ncm_list AS
SELECT c.id,
       c.ncm_id,
       c.is_approved,
       c.date,
       coalesce(c.remarks, '') AS remarks,
       coalesce(c.status, '') AS status,
       c.approved_disapproved_by_id,
       coalesce(c.approved_disapproved_remarks, '') AS approved_disapproved_remarks,
       c.approved_disapproved_date,
       optional_lookup_text('non_confirming_materials', 'number', c.ncm_id) AS ncm_no,
       optional_lookup_text('non_confirming_materials',
                            '(SELECT string_agg(p.code, '', '' ORDER BY x.id)'
                            ' FROM non_confirming_materials_detail x JOIN syba_product p ON p.id = x.product_id'
                            ' WHERE x.ncm_id = non_confirming_materials.id AND NOT x.disable)',
                            c.ncm_id) AS product_codes,
       optional_lookup_text('non_confirming_materials',
                            '(SELECT string_agg(p.name, '', '' ORDER BY x.id)'
                            ' FROM non_confirming_materials_detail x JOIN syba_product p ON p.id = x.product_id'
                            ' WHERE x.ncm_id = non_confirming_materials.id AND NOT x.disable)',
                            c.ncm_id) AS product_names
FROM canceled_ncm c;

-- syBa_spCanceledNcmSelectSingleItem: the cancel request with the given id.
DROP FUNCTION IF EXISTS syba_spcanceledncmselectsingleitem CASCADE;
CREATE FUNCTION syba_spcanceledncmselectsingleitem(
    INOUT id                          integer,
    OUT ncm_id                        integer,
    OUT is_approved                   boolean,
    OUT date                          timestamp,
    OUT remarks                       text,
    OUT status                        text,
    OUT approved_disapproved_by_id    integer,
    OUT approved_disapproved_remarks  text,
    OUT approved_disapproved_date     timestamp,
    OUT ncm_no                        text,
    OUT product_codes                 text,
    OUT product_names                 text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.id, v.ncm_id, v.is_approved, v.date, v.remarks, v.status,
           v.approved_disapproved_by_id, v.approved_disapproved_remarks,
           v.approved_disapproved_date, v.ncm_no, v.product_codes, v.product_names
    FROM canceled_ncm_list v
    WHERE v.id = p_id;
END
$$;

-- syBa_spCanceledNcmSearchList: every cancel request (the DAL sends no filters). With
-- record_count given, one row whose record_count is their number.
DROP FUNCTION IF EXISTS syba_spcanceledncmsearchlist CASCADE;
CREATE FUNCTION syba_spcanceledncmsearchlist(
    INOUT record_count                integer DEFAULT NULL,
    OUT id                            integer,
    OUT ncm_id                        integer,
    OUT is_approved                   boolean,
    OUT date                          timestamp,
    OUT remarks                       text,
    OUT status                        text,
    OUT approved_disapproved_by_id    integer,
    OUT approved_disapproved_remarks  text,
    OUT approved_disapproved_date     timestamp,
    OUT ncm_no                        text,
    OUT product_codes                 text,
    OUT product_names                 text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::boolean, NULL::timestamp,
               NULL::text, NULL::text, NULL::integer, NULL::text, NULL::timestamp, NULL::text,
               NULL::text, NULL::text
        FROM canceled_ncm_list v;
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.id, v.ncm_id, v.is_approved, v.date, v.remarks, v.status,
               v.approved_disapproved_by_id, v.approved_disapproved_remarks,
               v.approved_disapproved_date, v.ncm_no, v.product_codes, v.product_names
        FROM canceled_ncm_list v
        ORDER BY v.date, v.id;
    END IF;
END
$$;

-- syBa_spCanceledNcmInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that request. rows_affected is 0 when no request has the id.
DROP FUNCTION IF EXISTS syba_spcanceledncminsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spcanceledncminsertupdatesingleitem(
    ncm_id                        integer,
    is_approved                   boolean,
    date                          timestamp,
    remarks                       text,
    status                        text,
    approved_disapproved_by_id    integer,
    approved_disapproved_remarks  text,
    approved_disapproved_date     timestamp,
    INOUT id                      integer,
    user_id                       integer,
    OUT rows_affected             integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO canceled_ncm AS c (ncm_id, is_approved, date, remarks, status,
                                       approved_disapproved_by_id, approved_disapproved_remarks,
                                       approved_disapproved_date, user_id)
        VALUES (ncm_id, is_approved, date, remarks, status,
                approved_disapproved_by_id, approved_disapproved_remarks,
                approved_disapproved_date, user_id)
        RETURNING c.id INTO id;
    ELSE
        UPDATE canceled_ncm AS c
        SET ncm_id = ncm_id, is_approved = is_approved, date = date, remarks = remarks,
            status = status, approved_disapproved_by_id = approved_disapproved_by_id,
            approved_disapproved_remarks = approved_disapproved_remarks,
            approved_disapproved_date = approved_disapproved_date, user_id = user_id
        WHERE c.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spCanceledNcmDeleteSingleItem: deletes the request; rows_affected is 0 for an unknown id.
DROP FUNCTION IF EXISTS syba_spcanceledncmdeletesingleitem CASCADE;
CREATE FUNCTION syba_spcanceledncmdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM canceled_ncm AS c WHERE c.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
