-- Products (syBa_Product, the name the DAL's SQL text uses), with the columns ProductDB writes.
-- Only the table: no manager calls ProductDB. The purchasing documents read product codes and
-- names from it.

CREATE TABLE IF NOT EXISTS syba_product (
    id                           serial PRIMARY KEY,
    code                         text,
    name                         text,
    unit_id                      integer NOT NULL DEFAULT 0,
    product_type_id              integer NOT NULL DEFAULT 0,
    product_category_id          integer NOT NULL DEFAULT 0,
    post                         boolean NOT NULL DEFAULT false,
    is_emv                       boolean NOT NULL DEFAULT false,
    tracking_id                  integer NOT NULL DEFAULT 0,
    location_id                  integer NOT NULL DEFAULT 0,
    grouping_id                  integer NOT NULL DEFAULT 0,
    currency_id                  integer NOT NULL DEFAULT 0,
    purchase_id                  integer NOT NULL DEFAULT 0,
    inventory_id                 integer NOT NULL DEFAULT 0,
    inventory_type_id            integer NOT NULL DEFAULT 0,
    discrepancy_rate             numeric NOT NULL DEFAULT 0,
    reorder_level                numeric NOT NULL DEFAULT 0,
    card_equivalent              numeric NOT NULL DEFAULT 0,
    is_convertion                boolean NOT NULL DEFAULT false,
    approved_by_id               integer NOT NULL DEFAULT 0,
    unit_price                   numeric NOT NULL DEFAULT 0,
    unit_cost                    numeric NOT NULL DEFAULT 0,
    beginning_qty                numeric NOT NULL DEFAULT 0,
    buffer_qty                   integer NOT NULL DEFAULT 0,
    git_qty                      integer NOT NULL DEFAULT 0,
    convertion_value             numeric NOT NULL DEFAULT 0,
    percentage_value             numeric NOT NULL DEFAULT 0,
    operator_id                  integer NOT NULL DEFAULT 0,
    disapproved_by_id            integer NOT NULL DEFAULT 0,
    department_id                integer NOT NULL DEFAULT 0,
    supplier_id                  integer NOT NULL DEFAULT 0,
    remarks                      text,
    item_type                    text,
    is_from_canvass_reg          boolean NOT NULL DEFAULT false,
    from_canvass_detail_id_item  integer NOT NULL DEFAULT 0,
    short_name                   text,
    chart_of_account_id_payable  integer NOT NULL DEFAULT 0,
    chart_of_account_id_sales    integer NOT NULL DEFAULT 0,
    atc_code_id                  integer NOT NULL DEFAULT 0,
    cash_disbursement_id         integer NOT NULL DEFAULT 0,
    cash_receipts_id             integer NOT NULL DEFAULT 0,
    disable                      boolean NOT NULL DEFAULT false,
    user_id                      integer NOT NULL DEFAULT 0
);

-- purchasing_lookup_text: a text expression over the row with the given id in a table another
-- part of the schema makes (suppliers, personnel, units, purchase requests), or '' when the id
-- matches no row or the table is not loaded.
CREATE OR REPLACE FUNCTION purchasing_lookup_text(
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
