-- The stand-in for SQL Server: what given SQL text needs of SQL Server beyond names (the provider
-- resolves those). "+" joins text, as SQL Server's + does on strings; an int compared with a string
-- converts the string to int, as SQL Server does (NotificationLogsDB.UpdateRead binds the id as a
-- string).
DROP OPERATOR IF EXISTS + (text, text);
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);

DROP FUNCTION IF EXISTS int4_eq_text CASCADE;
CREATE FUNCTION int4_eq_text(integer, text) RETURNS boolean
LANGUAGE sql IMMUTABLE AS 'SELECT $1 = $2::integer';
CREATE OPERATOR = (LEFTARG = integer, RIGHTARG = text, FUNCTION = int4_eq_text);
