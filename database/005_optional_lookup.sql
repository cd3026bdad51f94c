-- optional_lookup_text: a text expression over the row with the given id in a table another part
-- of the schema makes (the name of a supplier or a person, the number of a purchase order, ...),
-- or '' when the id matches no row or the table is not loaded yet.

DROP FUNCTION IF EXISTS optional_lookup_text CASCADE;
CREATE FUNCTION optional_lookup_text(
    p_table       text,
    p_expression  text,
    p_id          integer)
RETURNS text
LANGUAGE plpgsql STABLE AS $$
DECLARE
    p_result text;
BEGIN
    IF to_regclass(p_table) IS NULL THEN
        RETURN '';
    END IF;
    EXECUTE format('SELECT (%s)::text FROM %I WHERE id = $1', p_expression, p_table)
    INTO p_result USING p_id;
    RETURN coalesce(p_result, '');
END
$$;
