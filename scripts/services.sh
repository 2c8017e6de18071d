# Starts what the program needs, for start.sh and test.sh (sourced, not run):
# MariaDB on a private data folder with the schema, Xvfb when no display is set, and the
# serial shim of the watch stand-in. Sets DB_PORT, DB_PASSWORD, DISPLAY, MONO_IOMAP, PRELOAD.
ROOT=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
RUN="$ROOT/run"
DB_PORT=${DB_PORT:-3307}
DB_PASSWORD=${DB_PASSWORD:-gh615}
SOCK="$RUN/mysql.sock"
export MONO_IOMAP=all
mkdir -p "$RUN"

start_db() {
    if ! mariadb-admin --socket="$SOCK" -uroot -p"$DB_PASSWORD" ping >/dev/null 2>&1; then
        if [ ! -d "$RUN/mysql/mysql" ]; then
            mariadb-install-db --user=root --datadir="$RUN/mysql" --auth-root-authentication-method=normal >"$RUN/mysql-install.log" 2>&1 || return 1
        fi
        mariadbd --user=root --datadir="$RUN/mysql" --socket="$SOCK" --port="$DB_PORT" \
            --bind-address=127.0.0.1 --pid-file="$RUN/mysql.pid" >"$RUN/mysql.log" 2>&1 &
        for i in $(seq 60); do
            mariadb-admin --socket="$SOCK" -uroot ping >/dev/null 2>&1 && break
            mariadb-admin --socket="$SOCK" -uroot -p"$DB_PASSWORD" ping >/dev/null 2>&1 && break
            sleep 0.5
        done
        # Only a new data folder has a root without password; an existing one refuses this.
        mariadb --socket="$SOCK" -uroot -e "ALTER USER root@localhost IDENTIFIED BY '$DB_PASSWORD'" 2>/dev/null || true
    fi
    mariadb --socket="$SOCK" -uroot -p"$DB_PASSWORD" < "$ROOT/src/GH615_PC_Utility/DBCon/schema.sql"
}

start_display() {
    if [ -z "${DISPLAY:-}" ]; then
        Xvfb :99 -screen 0 1024x768x24 -dpi 96 >"$RUN/xvfb.log" 2>&1 &
        echo $! > "$RUN/xvfb.pid"
        export DISPLAY=:99
        sleep 1
    fi
}

build_shim() {
    PRELOAD="$ROOT/stubs/watch/fakemodem.so"
    [ -f "$PRELOAD" ] || gcc -shared -fPIC -O2 -o "$PRELOAD" "$ROOT/stubs/watch/fakemodem.c" -ldl
}

# Writes DBCon\Conn.txt (password, port) beside an exe, as clsDB.ConString reads it.
write_conn() {
    mkdir -p "$1/DBCon"
    printf '%s\n%s\n' "$DB_PASSWORD" "$DB_PORT" > "$1/DBCon/Conn.txt"
}
