-- optional_lookup_text: one text column of the row with the given id in a table another part of
-- the schema makes (the names of personnel, numbers of purchase orders, ...), or '' when the id
-- matches no row or that table or column is not loaded.

DROP FUNCTION IF EXISTS optional_lookup_text CASCADE;
CREATE FUNCTION optional_lookup_text(
    p_table   text,
    p_column  text,
    p_id      integer)
RETURNS text
LANGUAGE plpgsql STABLE AS $$
DECLARE
    p_result text;
BEGIN
    IF NOT EXISTS (SELECT 1 FROM information_schema.columns c
                   WHERE c.table_schema = current_schema()
                     AND c.table_name = p_table AND c.column_name = p_column) THEN
        RETURN '';
    END IF;
    EXECUTE format('SELECT %I::text FROM %I WHERE id = $1', p_column, p_table)
    INTO p_result USING p_id;
    RETURN coalesce(p_result, '');
END
$$;
