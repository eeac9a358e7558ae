#!/usr/bin/env bash
# Starts what the API needs, MariaDB with the bedsrate schema and the wholesaler stand-in from
# stubs/ on 127.0.0.1:5080, then the API on http://127.0.0.1:5000.
# With --services it starts only what the API needs and returns (test.sh uses that).
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p .run

if ! command -v mariadbd >/dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
mariadb-admin ping >/dev/null 2>&1 || service mariadb start
mariadb -e "CREATE DATABASE IF NOT EXISTS bedsrate;
    CREATE USER IF NOT EXISTS 'bedsrate'@'localhost' IDENTIFIED BY 'bedsrate';
    CREATE USER IF NOT EXISTS 'bedsrate'@'127.0.0.1' IDENTIFIED BY 'bedsrate';
    GRANT ALL ON bedsrate.* TO 'bedsrate'@'localhost', 'bedsrate'@'127.0.0.1';"
mariadb bedsrate < src/db/schema.sql

if ! curl -s -o /dev/null http://127.0.0.1:5080/status; then
    dotnet build stubs/WholesalerStandIn -o .run/stand-in
    (cd stubs/WholesalerStandIn && exec dotnet ../../.run/stand-in/WholesalerStandIn.dll > ../../.run/stand-in.log 2>&1) &
    echo $! > .run/stand-in.pid
    until curl -s -o /dev/null http://127.0.0.1:5080/status; do sleep 1; done
fi

if [ "${1:-}" != "--services" ]; then
    exec dotnet run --project src --no-launch-profile --urls http://127.0.0.1:5000
fi
