#!/usr/bin/env bash
# The one start command: builds, runs the journey-planner server stand-in on a free port in the
# background, points VELNOLIN_SERVER_URL at it and runs the phone platform stand-in in the foreground.
set -e
cd "$(dirname "$0")/.."
dotnet build stubs/PlatformHost/PlatformHost.csproj -v q -nologo >&2
dotnet build stubs/EfaServer/EfaServer.csproj -v q -nologo >&2
port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
dotnet stubs/EfaServer/bin/Debug/net10.0/EfaServer.dll "$port" >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.2; done
export VELNOLIN_SERVER_URL="http://127.0.0.1:$port"
dotnet stubs/PlatformHost/bin/Debug/net10.0/PlatformHost.dll
