#!/usr/bin/env bash
# Starts the stand-ins for what only Windows has, runs the command it is given among them, and
# stops them again:
#   BCWPF      an idle process whose executable file is named BCWPF (a copy of sleep), for the
#              resource monitor and the screenshots
#   PATH       stubs/bin first, for the notepad.exe and explorer.exe stand-ins
#   event log  Mono's local event log store in a temporary folder (MONO_EVENTLOG_TYPE), with an
#              Application and a System log
#   desktop    a temporary desktop folder (XDG_DESKTOP_DIR) for the screen captures
#   SQL Server localhost:1433 with Windows login: a Kerberos realm of its own (sqlserver/realm.sh)
#              and a TDS server over SQLite (sqlserver/tds_server.py) serving BC_Dev from
#              sqlserver/seed.sql
#   display    when DISPLAY is not set, an Xvfb display whose first screen (1280x800, the primary
#              screen) lies within a larger second one (2048x2048), so that the capture of a region larger
#              than the primary screen, which Windows fills in, can be read here too
# Usage: stubs/standins.sh COMMAND [ARGS...]
set -u
stubs=$(cd "$(dirname "$0")" && pwd)
work=$(mktemp -d)
pids=()

stop() {
    for pid in "${pids[@]}"; do kill "$pid" 2>/dev/null; done
    rm -rf "$work"
}
trap stop EXIT

if [ -z "${DISPLAY:-}" ]; then
    Xvfb -displayfd 3 -nolisten tcp +xinerama -screen 0 1280x800x24 -screen 1 2048x2048x24 \
        3>"$work/display" >/dev/null 2>&1 &
    pids+=($!)
    for _ in $(seq 100); do [ -s "$work/display" ] && break; sleep 0.1; done
    export DISPLAY=":$(cat "$work/display")"
    echo "stand-ins: display $DISPLAY" >&2
fi

cp "$(command -v sleep)" "$work/BCWPF"
"$work/BCWPF" infinity &
pids+=($!)

export PATH="$stubs/bin:$PATH"

source "$stubs/sqlserver/realm.sh" "$work/realm"
pids+=("$kdc_pid")
/usr/bin/python3 "$stubs/sqlserver/tds_server.py" "$stubs/sqlserver/seed.sql" &
pids+=($!)
for _ in $(seq 100); do (: </dev/tcp/127.0.0.1/1433) 2>/dev/null && break; sleep 0.1; done
export MONO_EVENTLOG_TYPE="local:$work/eventlog"
mkdir -p "$work/eventlog/Application" "$work/eventlog/System"
export XDG_DESKTOP_DIR="$work/Desktop"
mkdir -p "$XDG_DESKTOP_DIR"

"$@"
status=$?
exit $status
