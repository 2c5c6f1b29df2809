#!/bin/bash
# Stops the PostgreSQL cluster started by db/start.sh.
# usage: db/stop.sh DATA_DIR
DATA_DIR=${1:?usage: stop.sh DATA_DIR}
PGBIN=${PGBIN:-/usr/lib/postgresql/15/bin}
PGDATA_DIR="$DATA_DIR/pgdata"
[ -f "$PGDATA_DIR/postmaster.pid" ] || exit 0
if [ "$(id -u)" = "0" ]; then
    runuser -u postgres -- "$PGBIN/pg_ctl" -D "$PGDATA_DIR" -m fast -w stop
else
    "$PGBIN/pg_ctl" -D "$PGDATA_DIR" -m fast -w stop
fi
