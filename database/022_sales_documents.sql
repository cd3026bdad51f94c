-- Sales documents that carry a customer id, with the columns their DAL classes write (plus id,
-- number, date, disable and user_id). Only the tables: usp_GetCustomerCountChecker counts a
-- customer's rows in them.

-- CustomerPODB
CREATE TABLE IF NOT EXISTS customer_po (
    id                 serial PRIMARY KEY,
    date               timestamp,
    number             text,
    customer_id        integer NOT NULL DEFAULT 0,
    received_by_id     integer NOT NULL DEFAULT 0,
    checked_by_id      integer NOT NULL DEFAULT 0,
    vat_prices         boolean NOT NULL DEFAULT false,
    remarks            text,
    post               boolean NOT NULL DEFAULT false,
    category_type      text,
    prepared_by_id     integer NOT NULL DEFAULT 0,
    cancelled_by       text,
    cancelled_date     timestamp,
    cancelled_remarks  text,
    disable            boolean NOT NULL DEFAULT false,
    user_id            integer NOT NULL DEFAULT 0
);

-- DeliveryReceiptsDB
CREATE TABLE IF NOT EXISTS delivery_receipts (
    id                     serial PRIMARY KEY,
    date                   timestamp,
    number                 text,
    date_received          timestamp,
    customer_po_id         integer NOT NULL DEFAULT 0,
    customer_id            integer NOT NULL DEFAULT 0,
    so_no                  integer NOT NULL DEFAULT 0,
    delivered_by_id        integer NOT NULL DEFAULT 0,
    prepared_by_id         integer NOT NULL DEFAULT 0,
    approved_by_id         integer NOT NULL DEFAULT 0,
    checked_by_id          integer NOT NULL DEFAULT 0,
    customer_addresses_id  integer NOT NULL DEFAULT 0,
    remarks                text,
    post                   boolean NOT NULL DEFAULT false,
    category_type          text,
    cancelled_by           text,
    cancelled_date         timestamp,
    cancelled_remarks      text,
    disable                boolean NOT NULL DEFAULT false,
    user_id                integer NOT NULL DEFAULT 0
);

-- SalesInvoiceDB
CREATE TABLE IF NOT EXISTS sales_invoice (
    id                    serial PRIMARY KEY,
    date                  timestamp,
    number                text,
    date_received         timestamp,
    delivery_receipts_id  integer NOT NULL DEFAULT 0,
    prepared_by_id        integer NOT NULL DEFAULT 0,
    approved_by_id        integer NOT NULL DEFAULT 0,
    checked_by_id         integer NOT NULL DEFAULT 0,
    creditmemo_by_id      integer NOT NULL DEFAULT 0,
    remarks               text,
    vat_prices            boolean NOT NULL DEFAULT false,
    isbrowsear            boolean NOT NULL DEFAULT false,
    post                  boolean NOT NULL DEFAULT false,
    is_cwt                boolean NOT NULL DEFAULT false,
    cwt_value             integer NOT NULL DEFAULT 0,
    is_vat                boolean NOT NULL DEFAULT false,
    vat_value             integer NOT NULL DEFAULT 0,
    is_exempt             boolean NOT NULL DEFAULT false,
    discount_type         text,
    discount_value        numeric NOT NULL DEFAULT 0,
    browse_ref_table      text,
    cancelled_by          text,
    cancelled_date        timestamp,
    cancelled_remarks     text,
    company_names_id      integer NOT NULL DEFAULT 0,
    customer_id           integer NOT NULL DEFAULT 0,
    po_no                 text,
    disable               boolean NOT NULL DEFAULT false,
    user_id               integer NOT NULL DEFAULT 0
);

-- SalesQuotationDB
CREATE TABLE IF NOT EXISTS sales_quotation (
    id                 serial PRIMARY KEY,
    date               timestamp,
    number             text,
    expiry_date        timestamp,
    is_expiry_date     boolean NOT NULL DEFAULT false,
    customer_id        integer NOT NULL DEFAULT 0,
    scope              text,
    technologies       text,
    currency_by_id     integer NOT NULL DEFAULT 0,
    amounts_are        text,
    prepared_by_id     integer NOT NULL DEFAULT 0,
    with_quote         boolean NOT NULL DEFAULT false,
    status_by_id       integer NOT NULL DEFAULT 0,
    subject_for_email  text,
    notes              text,
    post               boolean NOT NULL DEFAULT false,
    cancelled_by       text,
    cancelled_date     timestamp,
    cancelled_remarks  text,
    disable            boolean NOT NULL DEFAULT false,
    user_id            integer NOT NULL DEFAULT 0
);

-- SalesCreditMemoDB
CREATE TABLE IF NOT EXISTS sales_credit_memo (
    id                 serial PRIMARY KEY,
    date               timestamp,
    number             text,
    customer_id        integer NOT NULL DEFAULT 0,
    tin                text,
    sales_invoice_id   integer NOT NULL DEFAULT 0,
    currency_by_id     integer NOT NULL DEFAULT 0,
    amount             numeric NOT NULL DEFAULT 0,
    attention_id       integer NOT NULL DEFAULT 0,
    attention_type     text,
    prepared_by_id     integer NOT NULL DEFAULT 0,
    approved_by_id     integer NOT NULL DEFAULT 0,
    approved_date      timestamp,
    remarks            text,
    post               boolean NOT NULL DEFAULT false,
    cancelled_by       text,
    cancelled_date     timestamp,
    cancelled_remarks  text,
    particulars        text,
    disable            boolean NOT NULL DEFAULT false,
    user_id            integer NOT NULL DEFAULT 0
);

-- SalesDebitMemoDB
CREATE TABLE IF NOT EXISTS sales_debit_memo (
    id                 serial PRIMARY KEY,
    date               timestamp,
    number             text,
    customer_id        integer NOT NULL DEFAULT 0,
    tin                text,
    sales_invoice_id   integer NOT NULL DEFAULT 0,
    currency_by_id     integer NOT NULL DEFAULT 0,
    amount             numeric NOT NULL DEFAULT 0,
    attention_id       integer NOT NULL DEFAULT 0,
    attention_type     text,
    prepared_by_id     integer NOT NULL DEFAULT 0,
    approved_by_id     integer NOT NULL DEFAULT 0,
    approved_date      timestamp,
    remarks            text,
    post               boolean NOT NULL DEFAULT false,
    cancelled_by       text,
    cancelled_date     timestamp,
    cancelled_remarks  text,
    particulars        text,
    disable            boolean NOT NULL DEFAULT false,
    user_id            integer NOT NULL DEFAULT 0
);

-- StatementOfAccountsDB
CREATE TABLE IF NOT EXISTS statement_of_accounts (
    id                      serial PRIMARY KEY,
    date                    timestamp,
    number                  text,
    customer_id             integer NOT NULL DEFAULT 0,
    prepared_by_id          integer NOT NULL DEFAULT 0,
    approved_by_id          integer NOT NULL DEFAULT 0,
    attention               text,
    remarks                 text,
    with_quote              boolean NOT NULL DEFAULT false,
    subject_for_email       text,
    notes                   text,
    post                    boolean NOT NULL DEFAULT false,
    required_type           text,
    is_vat                  boolean NOT NULL DEFAULT false,
    downpayment_type_value  integer NOT NULL DEFAULT 0,
    disable                 boolean NOT NULL DEFAULT false,
    user_id                 integer NOT NULL DEFAULT 0
);
