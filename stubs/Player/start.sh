#!/usr/bin/env bash
# Starts the backend replacement and the player together, the player reading commands on standard
# input; the server stops when the player ends. VIEWER_PORT picks the server's port (8080).
set -e
cd "$(dirname "$0")/../.."
for project in stubs/server/Server.csproj stubs/Player/Player.csproj; do
  built=$(dotnet build -nologo -v q "$project") || { echo "$built"; exit 1; }
done
port=${VIEWER_PORT:-8080}
mono stubs/server/bin/Debug/net48/Server.exe "$port" &
server=$!
trap 'kill $server' EXIT
sleep 1
VIEWER_API_URL=http://127.0.0.1:$port/api/ http_proxy=http://127.0.0.1:$port mono stubs/Player/bin/Debug/net48/Player.exe
