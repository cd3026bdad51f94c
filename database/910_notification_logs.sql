-- Notification logs (NotificationLogsDB, DashboardDB): the log database sySelvinixLog_db of SQL
-- Server is the schema syselvinixlog_db here. A manager's save or post writes one notification
-- (sender current_user_id, the document's id and module, its message); the dashboard lists them
-- and marks them read (is_read 0/1, as the given UPDATE texts set and compare it). The module's
-- name is the title of the module (070_module.sql) with that module id, '' when there is none.
-- sent_to_user_id 0 addresses every user (no caller names one receiver).

CREATE SCHEMA IF NOT EXISTS syselvinixlog_db;

CREATE TABLE IF NOT EXISTS syselvinixlog_db.syba_notificationlogs (
    id                  serial PRIMARY KEY,
    datetime            timestamp NOT NULL DEFAULT localtimestamp,
    current_user_id     integer NOT NULL DEFAULT 0,
    transaction_ref_id  integer NOT NULL DEFAULT 0,
    notif_msg           text,
    module_id           integer NOT NULL DEFAULT 0,
    is_read             integer NOT NULL DEFAULT 0,
    "grouping"          text,
    sent_to_user_id     integer NOT NULL DEFAULT 0,
    user_id             integer NOT NULL DEFAULT 0
);

-- The columns NotificationLogsDB.FillDataRecord and DashboardDB.FillDataRecordNotification read;
-- the log keeps no photo (profile_photo is NULL).
DROP VIEW IF EXISTS syselvinixlog_db.notification_logs_list CASCADE;
CREATE VIEW syselvinixlog_db.notification_logs_list AS
SELECT n.id, n.datetime, n.current_user_id, n.transaction_ref_id,
       coalesce(n.notif_msg, '') AS notif_msg, coalesce(n.notif_msg, '') AS notif_msg_concat,
       n.module_id, n.is_read <> 0 AS is_read, coalesce(n."grouping", '') AS "grouping",
       coalesce((SELECT m.title FROM module m WHERE m.module_id = n.module_id
                 ORDER BY m.id LIMIT 1), '') AS module_name,
       n.sent_to_user_id, NULL::bytea AS profile_photo
FROM syselvinixlog_db.syba_notificationlogs n;

-- syBa_spNotificationLogsSelectSingleItem: the notification with the given id.
DROP FUNCTION IF EXISTS syselvinixlog_db.syba_spnotificationlogsselectsingleitem CASCADE;
CREATE FUNCTION syselvinixlog_db.syba_spnotificationlogsselectsingleitem(
    INOUT id                integer,
    OUT datetime            timestamp,
    OUT current_user_id     integer,
    OUT transaction_ref_id  integer,
    OUT notif_msg           text,
    OUT notif_msg_concat    text,
    OUT module_id           integer,
    OUT is_read             boolean,
    OUT "grouping"          text,
    OUT module_name         text,
    OUT sent_to_user_id     integer,
    OUT profile_photo       bytea)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.id, v.datetime, v.current_user_id, v.transaction_ref_id, v.notif_msg,
           v.notif_msg_concat, v.module_id, v.is_read, v."grouping", v.module_name,
           v.sent_to_user_id, v.profile_photo
    FROM syselvinixlog_db.notification_logs_list v
    WHERE v.id = p_id;
END
$$;

-- syBa_spNotificationLogsSearchList: the notifications for user_id, newest first: those other
-- users wrote, addressed to every user or to user_id (user_id 0 = every notification). With
-- record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syselvinixlog_db.syba_spnotificationlogssearchlist CASCADE;
CREATE FUNCTION syselvinixlog_db.syba_spnotificationlogssearchlist(
    INOUT record_count      integer DEFAULT NULL,
    user_id                 integer DEFAULT 0,
    OUT id                  integer,
    OUT datetime            timestamp,
    OUT current_user_id     integer,
    OUT transaction_ref_id  integer,
    OUT notif_msg           text,
    OUT notif_msg_concat    text,
    OUT module_id           integer,
    OUT is_read             boolean,
    OUT "grouping"          text,
    OUT module_name         text,
    OUT sent_to_user_id     integer,
    OUT profile_photo       bytea)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_column
DECLARE
    p_count    boolean := record_count IS NOT NULL;
    p_user_id  integer := coalesce(user_id, 0);
BEGIN
    IF p_count THEN
        record_count := (SELECT count(*)::integer FROM syselvinixlog_db.notification_logs_list v
                         WHERE p_user_id = 0
                            OR (v.current_user_id <> p_user_id AND v.sent_to_user_id IN (0, p_user_id)));
        RETURN NEXT;
        RETURN;
    END IF;
    RETURN QUERY
    SELECT NULL::integer, v.id, v.datetime, v.current_user_id, v.transaction_ref_id, v.notif_msg,
           v.notif_msg_concat, v.module_id, v.is_read, v."grouping", v.module_name,
           v.sent_to_user_id, v.profile_photo
    FROM syselvinixlog_db.notification_logs_list v
    WHERE p_user_id = 0
       OR (v.current_user_id <> p_user_id AND v.sent_to_user_id IN (0, p_user_id))
    ORDER BY v.datetime DESC, v.id DESC;
END
$$;

-- syBa_spNotificationLogsInsertUpdateSingleItem: id 0 inserts a notification (its id comes back
-- in id; the time is now and it is unread unless given), any other id updates that one;
-- rows_affected is 0 when no notification has that id.
DROP FUNCTION IF EXISTS syselvinixlog_db.syba_spnotificationlogsinsertupdatesingleitem CASCADE;
CREATE FUNCTION syselvinixlog_db.syba_spnotificationlogsinsertupdatesingleitem(
    INOUT id            integer,
    current_user_id     integer,
    transaction_ref_id  integer,
    notif_msg           text,
    module_id           integer,
    "grouping"          text,
    datetime            timestamp DEFAULT NULL,
    is_read             boolean DEFAULT false,
    user_id             integer DEFAULT 0,
    OUT rows_affected   integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF coalesce(id, 0) = 0 THEN
        INSERT INTO syselvinixlog_db.syba_notificationlogs AS n
               (datetime, current_user_id, transaction_ref_id, notif_msg, module_id, is_read,
                "grouping", user_id)
        VALUES (coalesce(datetime, localtimestamp), current_user_id, transaction_ref_id, notif_msg,
                module_id, is_read::integer, "grouping", coalesce(user_id, 0))
        RETURNING n.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    ELSE
        UPDATE syselvinixlog_db.syba_notificationlogs AS n
        SET datetime = coalesce(datetime, n.datetime), current_user_id = current_user_id,
            transaction_ref_id = transaction_ref_id, notif_msg = notif_msg,
            module_id = module_id, is_read = is_read::integer, "grouping" = "grouping",
            user_id = coalesce(user_id, 0)
        WHERE n.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spNotificationLogsDeleteSingleItem: deletes the notification; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syselvinixlog_db.syba_spnotificationlogsdeletesingleitem CASCADE;
CREATE FUNCTION syselvinixlog_db.syba_spnotificationlogsdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM syselvinixlog_db.syba_notificationlogs AS n WHERE n.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
