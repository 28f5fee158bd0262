#!/usr/bin/env bash
# The start: builds, starts the stand-in name/entrance server and game server (gate) on 127.0.0.1 and runs the
# Player with the boot's NAME_URL_<ENV> pref and the GM console's GM_SERVER_URL pref pointing at it and the
# GATE_PUB_KEY pref holding the gate's public key.
# Extra arguments go to the Player (e.g. --frames 600).
# Settings: STANDIN_PORT (default 18300), STANDIN_GATE_ADDR (default 127.0.0.1:<STANDIN_PORT + 1>),
# STANDIN_MIN_VERSION, STANDIN_CDN_URL, STANDIN_LOGIN_ERRCODE (see stubs/Servers).
set -euo pipefail
cd "$(dirname "$0")"
export STANDIN_PORT="${STANDIN_PORT:-18300}"
export STANDIN_GATE_ADDR="${STANDIN_GATE_ADDR:-127.0.0.1:$((STANDIN_PORT + 1))}"
dotnet build stubs/Servers/Servers.csproj -v q -nologo >/dev/null
dotnet build Player/Player.csproj -v q -nologo >/dev/null
mkdir -p run
dotnet stubs/Servers/bin/Debug/net10.0/Servers.dll > run/servers.log 2>&1 &
SERVER_PID=$!
trap 'kill $SERVER_PID 2>/dev/null || true' EXIT
for _ in $(seq 100); do grep -q "^listening on" run/servers.log 2>/dev/null && break; sleep 0.1; done
URL="$(grep -o 'http://[^ ]*' run/servers.log | head -1)"
GATE_KEY="$(sed -n 's/^gate public key //p' run/servers.log | head -1)"
echo "[run.sh] stand-in servers at $URL, gate at $STANDIN_GATE_ADDR (log: run/servers.log)"
dotnet Player/bin/Debug/net10.0/Player.dll --set-pref "NAME_URL_DEV=$URL" --set-pref "GM_SERVER_URL=$URL" ${GATE_KEY:+--set-pref "GATE_PUB_KEY=$GATE_KEY"} "$@"
