-- Audit trail: one row per inserted, updated (one per changed field) or deleted row of an
-- audited table. Written by AuditDB.Save (CalvaLin.Dal).

CREATE TABLE IF NOT EXISTS audit (
    id              serial PRIMARY KEY,
    table_id        smallint NOT NULL,
    row_id          integer NOT NULL,
    action_id       smallint NOT NULL,
    field_name      text,
    old_value       text,
    new_value       text,
    user_full_name  text,
    user_id         integer NOT NULL DEFAULT 0,
    date            timestamp NOT NULL DEFAULT localtimestamp
);

-- syBa_spAuditInsertSingleItem: always inserts; returns the new id through id.
DROP FUNCTION IF EXISTS syba_spauditinsertsingleitem CASCADE;
CREATE FUNCTION syba_spauditinsertsingleitem(
    table_id        smallint,
    row_id          integer,
    action_id       smallint,
    field_name      text,
    old_value       text,
    new_value       text,
    user_full_name  text,
    INOUT id        integer,
    user_id         integer,
    OUT rows_affected integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    INSERT INTO audit AS a (table_id, row_id, action_id, field_name, old_value, new_value,
                            user_full_name, user_id)
    VALUES (table_id, row_id, action_id, field_name, old_value, new_value,
            user_full_name, user_id)
    RETURNING a.id INTO id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
