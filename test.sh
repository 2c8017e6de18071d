#!/usr/bin/env bash
# Builds the program and runs its tests, with MariaDB, a display and the serial shim started.
# The results are also written to TestResults/results.trx.
set -e
source "$(dirname "$0")/scripts/services.sh"
cd "$ROOT"
start_db
start_display
build_shim
export DB_PORT DB_PASSWORD
rm -rf TestResults
LD_PRELOAD="$PRELOAD" dotnet test tests/GH615_PC_Utility.Tests --logger "trx;LogFileName=results.trx" --results-directory TestResults "$@"
