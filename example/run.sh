#!/usr/bin/env bash
# Starts the program: builds it, starts the service stand-in (stubs/Server) on 127.0.0.1 in the
# background, runs the example with WEBCAM_IMAGE (default: the sample photo) as the back camera,
# and stops the service when the example ends. Arguments go to the example (e.g. --speed 2). Files
# that the program writes (PlayerPrefs.json, pictures saved with `save`) go to the current folder.
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
dotnet build "$ROOT/example/Example.csproj" -nologo -v q
dotnet build "$ROOT/stubs/Server/Server.csproj" -nologo -v q
PORT=${PORT:-5080}
dotnet "$ROOT/stubs/Server/bin/Debug/net10.0/Server.dll" --port "$PORT" > /dev/null & SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
for i in $(seq 100); do (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null && break; sleep 0.1; done
SERVER_URL="http://127.0.0.1:$PORT" WEBCAM_IMAGE="${WEBCAM_IMAGE:-$ROOT/stubs/sample.png}" dotnet "$ROOT/example/bin/Debug/net10.0/Example.dll" "$@"
