#!/usr/bin/env bash
# Installs what is missing (Mono, Xvfb, PostgreSQL), starts PostgreSQL and creates the role, the
# program's database (kept when it exists) and the tests' database (made anew), both with the schema.
set -e
cd "$(dirname "$0")/.."
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v pg_ctlcluster >/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb xauth postgresql >/dev/null
fi
if ! pg_isready -q; then
    # Locks left in the socket and data folders by a server that no longer answers (after a restart) stop the
    # start, also when their process number has since gone to another process.
    rm -f /var/run/postgresql/.s.PGSQL.* /var/lib/postgresql/*/main/postmaster.pid
    service postgresql start
fi
export PGOPTIONS="-c client_min_messages=warning"
sql() { runuser -u postgres -- psql -qtA -v ON_ERROR_STOP=1 -c "$1"; }
[ -n "$(sql "select 1 from pg_roles where rolname = 'examenes'")" ] || sql "create role examenes login password 'examenes'"
sql "drop database if exists examenes_pruebas"
for bd in examenes examenes_pruebas; do
    [ -z "$(sql "select 1 from pg_database where datname = '$bd'")" ] || continue
    sql "create database $bd owner examenes"
    PGPASSWORD=examenes psql -q -v ON_ERROR_STOP=1 -h localhost -U examenes -d $bd -f db/esquema.sql
done
