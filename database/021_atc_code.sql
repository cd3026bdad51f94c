-- ATC (alphanumeric tax code) lookup; the customer lists show its name as atc_code_by_name.

CREATE TABLE IF NOT EXISTS atc_code (
    id       serial PRIMARY KEY,
    code     text,
    name     text,
    disable  boolean NOT NULL DEFAULT false
);
