-- The stand-in for SQL Server: what given SQL text needs of SQL Server beyond names (the provider
-- resolves those). "+" joins text, as SQL Server's + does on strings; an int compared with a string
-- converts the string to int, as SQL Server does (NotificationLogsDB.UpdateRead binds the id as a
-- string); a bit (boolean) column compared with 0 or 1 is false or true (ProductItemHistoryDataDB's
-- po.disable = 0).
DROP OPERATOR IF EXISTS + (text, text);
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);

DROP FUNCTION IF EXISTS int4_eq_text CASCADE;
CREATE FUNCTION int4_eq_text(integer, text) RETURNS boolean
LANGUAGE sql IMMUTABLE AS 'SELECT $1 = $2::integer';
CREATE OPERATOR = (LEFTARG = integer, RIGHTARG = text, FUNCTION = int4_eq_text);

DROP FUNCTION IF EXISTS bool_eq_int4 CASCADE;
CREATE FUNCTION bool_eq_int4(boolean, integer) RETURNS boolean
LANGUAGE sql IMMUTABLE AS 'SELECT $1 = ($2 <> 0)';
CREATE OPERATOR = (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = bool_eq_int4);
