#!/usr/bin/env bash
# Installs what is missing (Mono, PostgreSQL, pyftpdlib), starts PostgreSQL, and creates the role ssm and the
# databases ssm and ssm_guide from src/DAL/Schema.sql. Safe to run again.
set -e
cd "$(dirname "$0")"
need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v pg_ctlcluster >/dev/null || need="$need postgresql"
/usr/bin/python3 -c 'import pyftpdlib' 2>/dev/null || need="$need python3-pyftpdlib"
if [ -n "$need" ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y $need
fi
ver=$(ls /usr/lib/postgresql | sort -n | tail -1)
pg_lsclusters -h | grep -q "^$ver main" || pg_createcluster "$ver" main
pg_ctlcluster "$ver" main start 2>/dev/null || true
pg() { su postgres -c "psql -v ON_ERROR_STOP=1 -tAc \"$1\""; }
pg "select 1 from pg_roles where rolname='ssm'" | grep -q 1 || pg "create role ssm login password 'ssm'"
for db in ssm ssm_guide; do
  pg "select 1 from pg_database where datname='$db'" | grep -q 1 || pg "create database $db owner ssm"
  PGPASSWORD=ssm PGOPTIONS="--client-min-messages=warning" psql -h localhost -U ssm -d "$db" -v ON_ERROR_STOP=1 -q -f src/DAL/Schema.sql
done
