-- Role access (RoleAccessDB) and its rights per module (RoleAccessDetailDB).

CREATE TABLE IF NOT EXISTS role_access (
    id             serial PRIMARY KEY,
    code           text,
    role           text,
    department_id  integer NOT NULL DEFAULT 0,
    post           boolean NOT NULL DEFAULT false,
    disable        boolean NOT NULL DEFAULT false,
    user_id        integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS role_access_detail (
    id              serial PRIMARY KEY,
    role_access_id  integer NOT NULL DEFAULT 0,
    modules_id      integer NOT NULL DEFAULT 0,
    "select"        boolean NOT NULL DEFAULT false,
    "insert"        boolean NOT NULL DEFAULT false,
    "update"        boolean NOT NULL DEFAULT false,
    "delete"        boolean NOT NULL DEFAULT false,
    print           boolean NOT NULL DEFAULT false,
    is_approved     boolean NOT NULL DEFAULT false,
    is_prepared     boolean NOT NULL DEFAULT false,
    is_noted        boolean NOT NULL DEFAULT false,
    is_received     boolean NOT NULL DEFAULT false,
    is_checked      boolean NOT NULL DEFAULT false,
    post            boolean NOT NULL DEFAULT false,
    disable         boolean NOT NULL DEFAULT false,
    user_id         integer NOT NULL DEFAULT 0
);

-- The columns RoleAccessDB.FillDataRecord reads, with the department's name.
DROP VIEW IF EXISTS role_access_list CASCADE;
CREATE VIEW role_access_list AS
SELECT r.id, coalesce(r.code, '') AS code, coalesce(r.role, '') AS role, r.department_id,
       r.post, r.disable, coalesce(d.name, '') AS department_name
FROM role_access r
LEFT JOIN department d ON d.id = r.department_id;

-- syBa_spRoleAccessSelectSingleItem: the role access with the given id.
DROP FUNCTION IF EXISTS syba_sproleaccessselectsingleitem CASCADE;
CREATE FUNCTION syba_sproleaccessselectsingleitem(
    INOUT id               integer,
    OUT code               text,
    OUT role               text,
    OUT department_id      integer,
    OUT post               boolean,
    OUT disable            boolean,
    OUT department_name    text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.id, v.code, v.role, v.department_id, v.post, v.disable, v.department_name
    FROM role_access_list v
    WHERE v.id = p_id;
END
$$;

-- syBa_spRoleAccessSearchList: every role access (RoleAccessDB sends no filters). With
-- record_count given, one row whose record_count is the number of them.
DROP FUNCTION IF EXISTS syba_sproleaccesssearchlist CASCADE;
CREATE FUNCTION syba_sproleaccesssearchlist(
    INOUT record_count     integer DEFAULT NULL,
    OUT id                 integer,
    OUT code               text,
    OUT role               text,
    OUT department_id      integer,
    OUT post               boolean,
    OUT disable            boolean,
    OUT department_name    text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::text, NULL::text, NULL::integer,
               NULL::boolean, NULL::boolean, NULL::text
        FROM role_access_list v;
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.id, v.code, v.role, v.department_id, v.post, v.disable,
               v.department_name
        FROM role_access_list v
        ORDER BY v.code, v.id;
    END IF;
END
$$;

-- syBa_spRoleAccessInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that role access. rows_affected is 0 when no role access has the id.
DROP FUNCTION IF EXISTS syba_sproleaccessinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_sproleaccessinsertupdatesingleitem(
    code               text,
    role               text,
    department_id      integer,
    post               boolean,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO role_access AS r (code, role, department_id, post, user_id)
        VALUES (code, role, department_id, post, user_id)
        RETURNING r.id INTO id;
    ELSE
        UPDATE role_access AS r
        SET code = code, role = role, department_id = department_id, post = post,
            user_id = user_id
        WHERE r.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spRoleAccessDeleteSingleItem: deletes the role access; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_sproleaccessdeletesingleitem CASCADE;
CREATE FUNCTION syba_sproleaccessdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM role_access AS r WHERE r.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- The columns RoleAccessDetailDB.FillDataRecord reads, with the module's title, group and
-- sub-group.
DROP VIEW IF EXISTS role_access_detail_list CASCADE;
CREATE VIEW role_access_detail_list AS
SELECT r.id, r.role_access_id, r.modules_id, r."select", r."insert", r."update", r."delete",
       r.print, r.is_approved, r.is_prepared, r.is_noted, r.is_received, r.is_checked,
       r.disable, r.post,
       coalesce(m.title, '') AS module_title,
       coalesce(m.group_key, '') AS group_key,
       coalesce(m.sub_group, '') AS sub_group
FROM role_access_detail r
LEFT JOIN module m ON m.id = r.modules_id;

-- syBa_spRoleAccessDetailSelectSingleItem: the role access detail with the given id.
DROP FUNCTION IF EXISTS syba_sproleaccessdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_sproleaccessdetailselectsingleitem(
    INOUT id            integer,
    OUT role_access_id  integer,
    OUT modules_id      integer,
    OUT "select"        boolean,
    OUT "insert"        boolean,
    OUT "update"        boolean,
    OUT "delete"        boolean,
    OUT print           boolean,
    OUT is_approved     boolean,
    OUT is_prepared     boolean,
    OUT is_noted        boolean,
    OUT is_received     boolean,
    OUT is_checked      boolean,
    OUT disable         boolean,
    OUT post            boolean,
    OUT module_title    text,
    OUT group_key       text,
    OUT sub_group       text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM role_access_detail_list v WHERE v.id = p_id;
END
$$;

-- syBa_spRoleAccessDetailSearchList: the details of a role access (roleaccess_id, 0 = any), in
-- module order. With record_count given, one row whose record_count is the number of them.
DROP FUNCTION IF EXISTS syba_sproleaccessdetailsearchlist CASCADE;
CREATE FUNCTION syba_sproleaccessdetailsearchlist(
    INOUT record_count  integer DEFAULT NULL,
    roleaccess_id       integer DEFAULT 0,
    OUT id              integer,
    OUT role_access_id  integer,
    OUT modules_id      integer,
    OUT "select"        boolean,
    OUT "insert"        boolean,
    OUT "update"        boolean,
    OUT "delete"        boolean,
    OUT print           boolean,
    OUT is_approved     boolean,
    OUT is_prepared     boolean,
    OUT is_noted        boolean,
    OUT is_received     boolean,
    OUT is_checked      boolean,
    OUT disable         boolean,
    OUT post            boolean,
    OUT module_title    text,
    OUT group_key       text,
    OUT sub_group       text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_role_access_id integer := coalesce(roleaccess_id, 0);
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer, NULL::boolean,
               NULL::boolean, NULL::boolean, NULL::boolean, NULL::boolean, NULL::boolean,
               NULL::boolean, NULL::boolean, NULL::boolean, NULL::boolean, NULL::boolean,
               NULL::boolean, NULL::text, NULL::text, NULL::text
        FROM role_access_detail_list v
        WHERE (p_role_access_id = 0 OR v.role_access_id = p_role_access_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM role_access_detail_list v
        WHERE (p_role_access_id = 0 OR v.role_access_id = p_role_access_id)
        ORDER BY v.modules_id, v.id;
    END IF;
END
$$;

-- syBa_spRoleAccessDetailInsertUpdateSingleItem: id 0 inserts and returns the new id; any other
-- id updates that detail. rows_affected is 0 when no detail has the id.
DROP FUNCTION IF EXISTS syba_sproleaccessdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_sproleaccessdetailinsertupdatesingleitem(
    role_access_id     integer,
    modules_id         integer,
    "select"           boolean,
    "insert"           boolean,
    "update"           boolean,
    "delete"           boolean,
    print              boolean,
    is_approved        boolean,
    is_prepared        boolean,
    is_noted           boolean,
    is_received        boolean,
    is_checked         boolean,
    post               boolean,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO role_access_detail AS r (role_access_id, modules_id, "select", "insert",
                                             "update", "delete", print, is_approved, is_prepared,
                                             is_noted, is_received, is_checked, post, user_id)
        VALUES (role_access_id, modules_id, "select", "insert", "update", "delete", print,
                is_approved, is_prepared, is_noted, is_received, is_checked, post, user_id)
        RETURNING r.id INTO id;
    ELSE
        UPDATE role_access_detail AS r
        SET role_access_id = role_access_id, modules_id = modules_id, "select" = "select",
            "insert" = "insert", "update" = "update", "delete" = "delete", print = print,
            is_approved = is_approved, is_prepared = is_prepared, is_noted = is_noted,
            is_received = is_received, is_checked = is_checked, post = post, user_id = user_id
        WHERE r.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spRoleAccessDetailDeleteSingleItem: deletes the detail; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_sproleaccessdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_sproleaccessdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM role_access_detail AS r WHERE r.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
