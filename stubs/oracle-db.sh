#!/usr/bin/env bash
# Stand-in for the Oracle database server: starts a PostgreSQL server from Debian's packages on
# 127.0.0.1:1521 with the database velmera, which the client stand-in in
# stubs/Oracle.ManagedDataAccess reaches. Safe to run again: it does nothing while a server answers
# there. Schema, roles and rows are loaded by whoever uses it (see README.md).
set -e

PORT=1521
SOCKETDIR=/tmp

if [ "$(id -u)" = 0 ]; then SUDO=""; else SUDO="sudo"; fi

# Install Debian's PostgreSQL server when it is missing.
if ! ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1; then
    $SUDO apt-get update
    DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y postgresql
fi
PGBIN=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)

if ! "$PGBIN/pg_isready" -q -h 127.0.0.1 -p $PORT; then
    DATA=$(mktemp -d /tmp/velmera-pg.XXXXXX)
    # PostgreSQL refuses to run as root: the cluster then belongs to the postgres user.
    if [ "$(id -u)" = 0 ]; then
        chown postgres "$DATA"
        AS="runuser -u postgres --"
    else
        AS=""
    fi
    # Passwords (scram-sha-256) over TCP, trust on the server's own Unix socket.
    $AS "$PGBIN/initdb" -D "$DATA/data" -U postgres --auth-host=scram-sha-256 --auth-local=trust >/dev/null
    $AS "$PGBIN/pg_ctl" -D "$DATA/data" -l "$DATA/server.log" -w \
        -o "-c listen_addresses=127.0.0.1 -p $PORT -c unix_socket_directories=$SOCKETDIR" start >/dev/null
    "$PGBIN/psql" -h $SOCKETDIR -p $PORT -U postgres -qc "CREATE DATABASE velmera"
fi

echo "Database stand-in: 127.0.0.1:$PORT, database velmera (Data Source=127.0.0.1:$PORT/velmera)."
echo "Superuser: psql -h $SOCKETDIR -p $PORT -U postgres velmera"
