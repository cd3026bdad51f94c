#!/bin/bash
# Sets up the PostgreSQL database that stands in for CalvaLin's SQL Server database: installs
# PostgreSQL when missing, starts the cluster, makes the role and database "calvalin", and loads
# database/*.sql in name order. Run as root on Debian 12; running it again is harmless.
set -e

PG_VERSION=15
DB_NAME=calvalin
DB_USER=calvalin
DB_PASSWORD=calvalin
SCRIPT_DIR="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
SQL_DIR="$SCRIPT_DIR/../database"

# Runs psql as the postgres superuser (from / so it can read its working directory).
as_postgres() {
    (cd / && runuser -u postgres -- psql -v ON_ERROR_STOP=1 -qtA "$@")
}

if ! command -v pg_ctlcluster >/dev/null 2>&1 || [ ! -d "/usr/lib/postgresql/$PG_VERSION" ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi

if ! pg_ctlcluster "$PG_VERSION" main status >/dev/null 2>&1; then
    pg_ctlcluster "$PG_VERSION" main start
fi

# Wait until the server accepts connections.
for i in $(seq 1 30); do
    if as_postgres -c "SELECT 1" >/dev/null 2>&1; then break; fi
    sleep 1
done

if [ "$(as_postgres -c "SELECT 1 FROM pg_roles WHERE rolname = '$DB_USER'")" != "1" ]; then
    as_postgres -c "CREATE ROLE $DB_USER LOGIN PASSWORD '$DB_PASSWORD'"
fi

if [ "$(as_postgres -c "SELECT 1 FROM pg_database WHERE datname = '$DB_NAME'")" != "1" ]; then
    as_postgres -c "CREATE DATABASE $DB_NAME OWNER $DB_USER"
fi

export PGOPTIONS="-c client_min_messages=warning"
for f in "$SQL_DIR"/*.sql; do
    echo "loading $(basename "$f")"
    PGPASSWORD="$DB_PASSWORD" psql -h 127.0.0.1 -U "$DB_USER" -d "$DB_NAME" \
        -v ON_ERROR_STOP=1 -q -X -f "$f"
done
