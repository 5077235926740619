#!/usr/bin/env bash
# Starts the app as the phone would: builds it, starts the events web service stand-in on
# loopback, points the app at it and runs the launcher. Arguments go to the launcher: a page for a
# tapped push notification (e.g. events, videos, other,https://site.example/page) and --tablet.
set -euo pipefail
cd "$(dirname "$0")/../.."
port="${EVENTS_PORT:-5080}"
dotnet build MyJallero.sln -nologo -v q
dotnet run --project stubs/EventsApi --no-build -- "$port" &
service=$!
trap 'kill $service' EXIT
for _ in $(seq 50); do (echo > "/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.2; done
EVENTS_WEB_SERVICE="http://127.0.0.1:$port/api/event/get?" dotnet run --project stubs/Device --no-build -- "$@"
