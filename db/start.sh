#!/bin/bash
# Starts a private PostgreSQL 15 cluster for the workflow database and loads db/*.sql into it.
# usage: db/start.sh DATA_DIR [PORT]   (run as root or as the postgres user)
set -e
DATA_DIR=${1:?usage: start.sh DATA_DIR [PORT]}
PORT=${2:-55432}
HERE=$(cd "$(dirname "$0")" && pwd)
PGBIN=${PGBIN:-/usr/lib/postgresql/15/bin}
PGDATA_DIR="$DATA_DIR/pgdata"

mkdir -p "$DATA_DIR"
DATA_DIR=$(cd "$DATA_DIR" && pwd)
PGDATA_DIR="$DATA_DIR/pgdata"

# initdb and pg_ctl refuse root, so they run as the postgres user.
if [ "$(id -u)" = "0" ]; then
    id postgres >/dev/null 2>&1 || { echo "user postgres not found (is postgresql-15 installed?)" >&2; exit 1; }
    chown postgres "$DATA_DIR"
    runuser -u postgres -- test -w "$DATA_DIR" || { echo "user postgres cannot write $DATA_DIR (choose a folder that user can reach)" >&2; exit 1; }
    AS_PG() { runuser -u postgres -- "$@"; }
else
    AS_PG() { "$@"; }
fi

if [ ! -f "$PGDATA_DIR/PG_VERSION" ]; then
    AS_PG "$PGBIN/initdb" -D "$PGDATA_DIR" -U postgres -A trust -E UTF8 --locale=C.UTF-8 >"$DATA_DIR/initdb.log" 2>&1 \
        || AS_PG "$PGBIN/initdb" -D "$PGDATA_DIR" -U postgres -A trust -E UTF8 --locale=C >"$DATA_DIR/initdb.log" 2>&1
    NEW=1
fi

if ! AS_PG "$PGBIN/pg_ctl" -D "$PGDATA_DIR" status >/dev/null 2>&1; then
    AS_PG "$PGBIN/pg_ctl" -D "$PGDATA_DIR" -l "$DATA_DIR/postgres.log" -w -t 60 \
        -o "-c listen_addresses=127.0.0.1 -p $PORT -k $PGDATA_DIR -c datestyle='ISO, MDY'" start
fi

PSQL="$PGBIN/psql -h 127.0.0.1 -p $PORT -U postgres -v ON_ERROR_STOP=1 -q"
if [ -n "$NEW" ] || ! $PSQL -d workflow -c 'select 1' >/dev/null 2>&1; then
    $PSQL -d postgres -c "CREATE DATABASE workflow"
    $PSQL -d postgres -c "ALTER DATABASE workflow SET datestyle = 'ISO, MDY'"
    for f in "$HERE"/*.sql; do
        $PSQL -d workflow -f "$f"
    done
fi
echo "workflow database on 127.0.0.1:$PORT"
