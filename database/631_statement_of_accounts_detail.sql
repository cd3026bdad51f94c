-- A statement of account's lines (StatementOfAccountsDetailDB), saved with the statement. A
-- line's product code and name come from the product table when one is loaded. billing_no,
-- si_no and trx_no are those of the outstanding balance a line was taken from
-- (syBa_fnGetArOutstandingBalance, 951), whose id the line keeps as ar_outstanding_bal_id: a
-- sales invoice item (540). si_no and trx_no are its invoice's number, billing_no the number of
-- the first billing statement not cancelled made for the invoice's delivery receipt (750); ''
-- where there is none.

CREATE TABLE IF NOT EXISTS statement_of_accounts_detail (
    id                     serial PRIMARY KEY,
    soa_id                 integer NOT NULL DEFAULT 0,
    ar_outstanding_bal_id  integer NOT NULL DEFAULT 0,
    product_id             integer NOT NULL DEFAULT 0,
    quantity               numeric NOT NULL DEFAULT 0,
    remarks                text,
    unit_price             numeric NOT NULL DEFAULT 0,
    amount                 numeric NOT NULL DEFAULT 0,
    vat                    numeric NOT NULL DEFAULT 0,
    net_of_vat             numeric NOT NULL DEFAULT 0,
    date_created           timestamp NOT NULL DEFAULT localtimestamp,
    disable                boolean NOT NULL DEFAULT false,
    user_id                integer NOT NULL DEFAULT 0
);

-- syBa_spStatementOfAccountsDetailSelectSingleItem: the line with the given id.
DROP FUNCTION IF EXISTS syba_spstatementofaccountsdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spstatementofaccountsdetailselectsingleitem(
    INOUT id                   integer,
    OUT soa_id                 integer,
    OUT ar_outstanding_bal_id  integer,
    OUT product_id             integer,
    OUT quantity               numeric,
    OUT remarks                text,
    OUT unit_price             numeric,
    OUT amount                 numeric,
    OUT vat                    numeric,
    OUT net_of_vat             numeric,
    OUT disable                boolean,
    OUT date_created           timestamp,
    OUT billing_no             text,
    OUT si_no                  text,
    OUT trx_no                 text,
    OUT product_name           text,
    OUT product_code           text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT d.id, d.soa_id, d.ar_outstanding_bal_id, d.product_id, d.quantity,
           coalesce(d.remarks, ''), d.unit_price, d.amount, d.vat, d.net_of_vat, d.disable,
           d.date_created,
           coalesce((SELECT b.number FROM sales_billing_statement b
                     WHERE b.delivery_receipts_id = s.delivery_receipts_id
                       AND s.delivery_receipts_id <> 0 AND coalesce(b.cancelled_by, '') = ''
                     ORDER BY b.id LIMIT 1), ''),
           coalesce(s.number, ''), coalesce(s.number, ''),
           optional_lookup_text('syba_product', 'name', d.product_id),
           optional_lookup_text('syba_product', 'code', d.product_id)
    FROM statement_of_accounts_detail d
    LEFT JOIN sales_invoice_detail i ON i.id = d.ar_outstanding_bal_id
    LEFT JOIN sales_invoice s ON s.id = i.salesinvoice_id
    WHERE d.id = p_id;
END
$$;

-- syBa_spStatementOfAccountsDetailSearchList: the lines of the given statement (0, a statement
-- not yet saved, has none), of the given product and id (0 = any). With record_count given,
-- one row whose record_count is their number.
DROP FUNCTION IF EXISTS syba_spstatementofaccountsdetailsearchlist CASCADE;
CREATE FUNCTION syba_spstatementofaccountsdetailsearchlist(
    INOUT record_count         integer DEFAULT NULL,
    INOUT soa_id               integer DEFAULT 0,
    INOUT product_id           integer DEFAULT 0,
    INOUT id                   integer DEFAULT 0,
    OUT ar_outstanding_bal_id  integer,
    OUT quantity               numeric,
    OUT remarks                text,
    OUT unit_price             numeric,
    OUT amount                 numeric,
    OUT vat                    numeric,
    OUT net_of_vat             numeric,
    OUT disable                boolean,
    OUT date_created           timestamp,
    OUT billing_no             text,
    OUT si_no                  text,
    OUT trx_no                 text,
    OUT product_name           text,
    OUT product_code           text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_soa_id integer := coalesce(soa_id, 0);
    p_product_id integer := coalesce(product_id, 0);
    p_id integer := coalesce(id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer, NULL::integer,
               NULL::numeric, NULL::text, NULL::numeric, NULL::numeric, NULL::numeric,
               NULL::numeric, NULL::boolean, NULL::timestamp, NULL::text, NULL::text,
               NULL::text, NULL::text, NULL::text
        FROM statement_of_accounts_detail d
        WHERE d.soa_id = p_soa_id
          AND (p_product_id = 0 OR d.product_id = p_product_id)
          AND (p_id = 0 OR d.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, d.soa_id, d.product_id, d.id, d.ar_outstanding_bal_id,
               d.quantity, coalesce(d.remarks, ''), d.unit_price, d.amount, d.vat,
               d.net_of_vat, d.disable, d.date_created,
               coalesce((SELECT b.number FROM sales_billing_statement b
                         WHERE b.delivery_receipts_id = s.delivery_receipts_id
                           AND s.delivery_receipts_id <> 0 AND coalesce(b.cancelled_by, '') = ''
                         ORDER BY b.id LIMIT 1), ''),
               coalesce(s.number, ''), coalesce(s.number, ''),
               optional_lookup_text('syba_product', 'name', d.product_id),
               optional_lookup_text('syba_product', 'code', d.product_id)
        FROM statement_of_accounts_detail d
        LEFT JOIN sales_invoice_detail i ON i.id = d.ar_outstanding_bal_id
        LEFT JOIN sales_invoice s ON s.id = i.salesinvoice_id
        WHERE d.soa_id = p_soa_id
          AND (p_product_id = 0 OR d.product_id = p_product_id)
          AND (p_id = 0 OR d.id = p_id)
        ORDER BY d.id;
    END IF;
END
$$;

-- syBa_spStatementOfAccountsDetailInsertUpdateSingleItem: id 0 inserts and returns the new id;
-- any other id updates that line. rows_affected is 0 when no line has the id.
DROP FUNCTION IF EXISTS syba_spstatementofaccountsdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spstatementofaccountsdetailinsertupdatesingleitem(
    soa_id                 integer,
    ar_outstanding_bal_id  integer,
    product_id             integer,
    quantity               numeric,
    remarks                text,
    unit_price             numeric,
    amount                 numeric,
    vat                    numeric,
    net_of_vat             numeric,
    INOUT id               integer,
    user_id                integer,
    OUT rows_affected      integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO statement_of_accounts_detail AS d (soa_id, ar_outstanding_bal_id, product_id,
                                                       quantity, remarks, unit_price, amount,
                                                       vat, net_of_vat, user_id)
        VALUES (soa_id, ar_outstanding_bal_id, product_id, quantity, remarks, unit_price,
                amount, vat, net_of_vat, user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE statement_of_accounts_detail AS d
        SET soa_id = soa_id, ar_outstanding_bal_id = ar_outstanding_bal_id,
            product_id = product_id, quantity = quantity, remarks = remarks,
            unit_price = unit_price, amount = amount, vat = vat, net_of_vat = net_of_vat,
            user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spStatementOfAccountsDetailDeleteSingleItem: deletes the line; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spstatementofaccountsdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spstatementofaccountsdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM statement_of_accounts_detail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
