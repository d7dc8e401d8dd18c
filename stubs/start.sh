#!/usr/bin/env bash
# Starts the client under Xvfb with the stand-ins: builds, lays out the Steam and game stand-ins,
# runs the stand-in server on 127.0.0.1:5080 and points the client's outside addresses at it.
# usage: bash stubs/start.sh [client arguments, e.g. /hide]
# Environment: STANDIN_LATEST (version the feed offers, default the client's own), STANDIN_RATE (mod
# download bytes per second, 0 = unlimited), STANDIN_TOKEN (accepted upload token, default any).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build SOLROTIX.slnx -v q -nologo
bash stubs/steam-standin.sh

server_args=(serve --port 5080 --root "$HOME/SolrotixStandInServer" --latest "${STANDIN_LATEST:-1.0.0.0}" --rate "${STANDIN_RATE:-0}")
[ -n "${STANDIN_TOKEN:-}" ] && server_args+=(--token "$STANDIN_TOKEN")
mono stubs/StandIns/bin/Debug/net48/StandIns.exe "${server_args[@]}" > /tmp/solrotix-standin-server.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT

export SOLROTIX_INTERNET_CHECK_URL=http://127.0.0.1:5080/generate_204
export SOLROTIX_UPDATER_URL=http://127.0.0.1:5080/client-app
export SOLROTIX_PORTAL_API_URL=http://127.0.0.1:5080
export MONO_IOMAP=all
xvfb-run -a -s "-screen 0 1024x768x24" mono "SOLROTIX.Client.App/bin/Debug/net48/SOLROTIX Client.exe" "$@"
