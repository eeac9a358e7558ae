#!/usr/bin/env bash
# Builds the API and runs all tests; start.sh starts MariaDB and the wholesaler stand-in first,
# and the stand-in it starts is stopped when the tests end.
set -euo pipefail
cd "$(dirname "$0")"
rm -f .run/stand-in.pid
./start.sh --services
trap '[ -f .run/stand-in.pid ] && kill "$(cat .run/stand-in.pid)"' EXIT
dotnet test tests/WebApplicationBedsRateApi.Tests
