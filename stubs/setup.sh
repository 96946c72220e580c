#!/bin/bash
# Stand-in for the Oracle server used by the project's programs, over PostgreSQL: installs
# PostgreSQL from Debian when it is missing, starts a cluster that listens on 127.0.0.1 only,
# creates the Oracle-style roles and the database, and loads seed.sql (from scratch each run).
# Run as root; safe to run again. Prints the Data Source to give the programs.
set -euo pipefail

here="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
database=orcl
port=5432

if [ "$(id -u)" -ne 0 ]; then
    echo "setup.sh: run as root" >&2
    exit 1
fi

# PostgreSQL from Debian, when missing.
if ! command -v pg_ctlcluster >/dev/null 2>&1 || ! ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1; then
    export DEBIAN_FRONTEND=noninteractive
    apt-get update -qq
    apt-get install -y -qq postgresql >/dev/null
fi

# The newest installed version and its cluster "main" (made when missing).
version="$(ls /usr/lib/postgresql | sort -V | tail -n 1)"
if ! pg_lsclusters -h | awk -v v="$version" '$1 == v && $2 == "main"' | grep -q .; then
    pg_createcluster "$version" main >/dev/null
fi

install -d -m 2775 -o postgres -g postgres /var/run/postgresql

conf="/etc/postgresql/$version/main"
standin_conf="$conf/conf.d/oracle-standin.conf"
status="$(pg_lsclusters -h | awk -v v="$version" '$1 == v && $2 == "main" { print $4 }')"

if ! grep -qs "^listen_addresses = '127.0.0.1'" "$standin_conf" || [ "$status" != "online" ]; then
    if [ "$status" = "online" ]; then
        pg_ctlcluster --skip-systemctl-redirect "$version" main stop
    fi
    pg_conftool "$version" main set port "$port"
    # Listen on this machine only.
    install -d -o postgres -g postgres "$conf/conf.d"
    if ! grep -Eq "^include_dir[[:space:]]*=[[:space:]]*'conf.d'" "$conf/postgresql.conf"; then
        echo "include_dir = 'conf.d'" >> "$conf/postgresql.conf"
    fi
    echo "listen_addresses = '127.0.0.1'" > "$standin_conf"
    chown postgres:postgres "$standin_conf"
    pg_ctlcluster --skip-systemctl-redirect "$version" main start
fi

# Password logins over TCP from this machine (Debian's default pg_hba.conf already has them).
hba="/etc/postgresql/$version/main/pg_hba.conf"
if ! grep -Eq '^host[[:space:]]+all[[:space:]]+all[[:space:]]+127\.0\.0\.1/32' "$hba"; then
    echo "host    all             all             127.0.0.1/32            scram-sha-256" >> "$hba"
    pg_ctlcluster --skip-systemctl-redirect "$version" main reload
fi

as_postgres()
{
    runuser -u postgres -- env PGOPTIONS='-c client_min_messages=warning' psql -X -q -v ON_ERROR_STOP=1 -p "$port" "$@"
}

for i in $(seq 1 30); do
    if as_postgres -d postgres -c "select 1" >/dev/null 2>&1; then
        break
    fi
    sleep 1
done

as_postgres -d postgres -c "drop database if exists $database with (force)"
as_postgres -d postgres -c "create database $database encoding 'UTF8' lc_collate 'C' lc_ctype 'C' template template0"
as_postgres -d "$database" < "$here/seed.sql"

echo "Oracle stand-in ready. Data Source: 127.0.0.1:$port/$database"
