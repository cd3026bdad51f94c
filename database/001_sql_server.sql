-- The stand-in for SQL Server: what given SQL text needs of SQL Server beyond names (the provider
-- resolves those). "+" joins text, as SQL Server's + does on strings.
DROP OPERATOR IF EXISTS + (text, text);
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);
