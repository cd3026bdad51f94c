-- Exchange rates (ExchangeRateDB) and their details (ExchangeRateDetailDB).

CREATE TABLE IF NOT EXISTS exchange_rate (
    id                serial PRIMARY KEY,
    date              timestamp,
    currency_from_id  integer NOT NULL DEFAULT 0,
    currency_to_id    integer NOT NULL DEFAULT 0,
    amount            numeric NOT NULL DEFAULT 0,
    value_from        numeric NOT NULL DEFAULT 0,
    value_to          numeric NOT NULL DEFAULT 0,
    converted_value   numeric NOT NULL DEFAULT 0,
    is_daily          boolean NOT NULL DEFAULT false,
    post              boolean NOT NULL DEFAULT false,
    remarks           text,
    disable           boolean NOT NULL DEFAULT false,
    user_id           integer NOT NULL DEFAULT 0
);

-- Details: date is the time the detail was saved; converted_value is not sent by the DAL and
-- stays as stored.
CREATE TABLE IF NOT EXISTS exchange_rate_detail (
    id                serial PRIMARY KEY,
    exchange_rate_id  integer NOT NULL DEFAULT 0,
    date              timestamp NOT NULL DEFAULT now(),
    from_value        numeric NOT NULL DEFAULT 0,
    to_value          numeric NOT NULL DEFAULT 0,
    converted_value   numeric NOT NULL DEFAULT 0,
    disable           boolean NOT NULL DEFAULT false,
    user_id           integer NOT NULL DEFAULT 0
);

-- syBa_spExchangeRateSelectSingleItem: the exchange rate with the given id.
DROP FUNCTION IF EXISTS syba_spexchangerateselectsingleitem CASCADE;
CREATE FUNCTION syba_spexchangerateselectsingleitem(
    INOUT id              integer,
    OUT date              timestamp,
    OUT currency_from_id  integer,
    OUT currency_to_id    integer,
    OUT amount            numeric,
    OUT value_from        numeric,
    OUT value_to          numeric,
    OUT converted_value   numeric,
    OUT is_daily          boolean,
    OUT post              boolean,
    OUT disable           boolean,
    OUT remarks           text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT e.id, e.date, e.currency_from_id, e.currency_to_id, e.amount, e.value_from,
           e.value_to, e.converted_value, e.is_daily, e.post, e.disable, coalesce(e.remarks, '')
    FROM exchange_rate e
    WHERE e.id = p_id;
END
$$;

-- syBa_spExchangeRateSearchList: exchange rates dated from start_date to end_date (either left
-- out = no bound). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spexchangeratesearchlist CASCADE;
CREATE FUNCTION syba_spexchangeratesearchlist(
    INOUT record_count    integer DEFAULT NULL,
    start_date            timestamp DEFAULT NULL,
    end_date              timestamp DEFAULT NULL,
    OUT id                integer,
    OUT date              timestamp,
    OUT currency_from_id  integer,
    OUT currency_to_id    integer,
    OUT amount            numeric,
    OUT value_from        numeric,
    OUT value_to          numeric,
    OUT converted_value   numeric,
    OUT is_daily          boolean,
    OUT post              boolean,
    OUT disable           boolean,
    OUT remarks           text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_start date := start_date::date;
    p_end date := end_date::date;
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::timestamp, NULL::integer, NULL::integer,
               NULL::numeric, NULL::numeric, NULL::numeric, NULL::numeric, NULL::boolean,
               NULL::boolean, NULL::boolean, NULL::text
        FROM exchange_rate e
        WHERE (p_start IS NULL OR e.date >= p_start)
          AND (p_end IS NULL OR e.date < p_end + 1);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, e.id, e.date, e.currency_from_id, e.currency_to_id, e.amount,
               e.value_from, e.value_to, e.converted_value, e.is_daily, e.post, e.disable,
               coalesce(e.remarks, '')
        FROM exchange_rate e
        WHERE (p_start IS NULL OR e.date >= p_start)
          AND (p_end IS NULL OR e.date < p_end + 1)
        ORDER BY e.date, e.id;
    END IF;
END
$$;

-- syBa_spExchangeRateInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that exchange rate. rows_affected is 0 when no exchange rate has the id.
DROP FUNCTION IF EXISTS syba_spexchangerateinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spexchangerateinsertupdatesingleitem(
    date               timestamp,
    currency_from_id   integer,
    currency_to_id     integer,
    amount             numeric,
    value_from         numeric,
    value_to           numeric,
    converted_value    numeric,
    is_daily           boolean,
    post               boolean,
    remarks            text,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO exchange_rate AS e (date, currency_from_id, currency_to_id, amount, value_from,
                                        value_to, converted_value, is_daily, post, remarks, user_id)
        VALUES (date, currency_from_id, currency_to_id, amount, value_from,
                value_to, converted_value, is_daily, post, remarks, user_id)
        RETURNING e.id INTO id;
    ELSE
        UPDATE exchange_rate AS e
        SET date = date, currency_from_id = currency_from_id, currency_to_id = currency_to_id,
            amount = amount, value_from = value_from, value_to = value_to,
            converted_value = converted_value, is_daily = is_daily, post = post,
            remarks = remarks, user_id = user_id
        WHERE e.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spExchangeRateDeleteSingleItem: deletes the exchange rate; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spexchangeratedeletesingleitem CASCADE;
CREATE FUNCTION syba_spexchangeratedeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM exchange_rate AS e WHERE e.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spExchangeRateDetailSelectSingleItem: the exchange rate detail with the given id.
DROP FUNCTION IF EXISTS syba_spexchangeratedetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spexchangeratedetailselectsingleitem(
    INOUT id              integer,
    OUT exchange_rate_id  integer,
    OUT date              timestamp,
    OUT from_value        numeric,
    OUT to_value          numeric,
    OUT converted_value   numeric,
    OUT disable           boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT d.id, d.exchange_rate_id, d.date, d.from_value, d.to_value, d.converted_value, d.disable
    FROM exchange_rate_detail d
    WHERE d.id = p_id;
END
$$;

-- syBa_spExchangeRateDetailSearchList: the details of one exchange rate. With record_count
-- given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spexchangeratedetailsearchlist CASCADE;
CREATE FUNCTION syba_spexchangeratedetailsearchlist(
    INOUT record_count      integer DEFAULT NULL,
    INOUT exchange_rate_id  integer DEFAULT 0,
    OUT id                  integer,
    OUT date                timestamp,
    OUT from_value          numeric,
    OUT to_value            numeric,
    OUT converted_value     numeric,
    OUT disable             boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_exchange_rate_id integer := coalesce(exchange_rate_id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::timestamp, NULL::numeric,
               NULL::numeric, NULL::numeric, NULL::boolean
        FROM exchange_rate_detail d
        WHERE d.exchange_rate_id = p_exchange_rate_id;
    ELSE
        RETURN QUERY
        SELECT NULL::integer, d.exchange_rate_id, d.id, d.date, d.from_value, d.to_value,
               d.converted_value, d.disable
        FROM exchange_rate_detail d
        WHERE d.exchange_rate_id = p_exchange_rate_id
        ORDER BY d.date, d.id;
    END IF;
END
$$;

-- syBa_spExchangeRateDetailInsertUpdateSingleItem: id 0 inserts and returns the new id; any
-- other id updates that detail. rows_affected is 0 when no detail has the id.
DROP FUNCTION IF EXISTS syba_spexchangeratedetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spexchangeratedetailinsertupdatesingleitem(
    exchange_rate_id   integer,
    from_value         numeric,
    to_value           numeric,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO exchange_rate_detail AS d (exchange_rate_id, from_value, to_value, user_id)
        VALUES (exchange_rate_id, from_value, to_value, user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE exchange_rate_detail AS d
        SET exchange_rate_id = exchange_rate_id, from_value = from_value, to_value = to_value,
            user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spExchangeRateDetailDeleteSingleItem: deletes the detail; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spexchangeratedetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spexchangeratedetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM exchange_rate_detail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
