#!/usr/bin/env bash
# Builds and starts the program with what it needs: MariaDB, a display (Xvfb when none is set)
# and the watch stand-in as the given model (505, 625, 625XT, 580P, 580B, 1000; default 505).
set -e
MODEL=${1:-505}
source "$(dirname "$0")/scripts/services.sh"
cd "$ROOT"
dotnet build GH615_PC_Utility.csproj -nologo -v q
BIN="$ROOT/bin/Debug/net48"
start_db
start_display
build_shim
write_conn "$BIN"
python3 stubs/watch/watch.py --model "$MODEL" --link /dev/ttyUSB0 --link "$BIN/COM0" --state "$RUN/watch.json" >"$RUN/watch.log" 2>&1 &
WATCH=$!
trap 'kill $WATCH 2>/dev/null' EXIT
cd "$BIN"
LD_PRELOAD="$PRELOAD" mono GH615_PC_Utility.exe
