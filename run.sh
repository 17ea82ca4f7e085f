#!/usr/bin/env bash
# Starts the login and game stand-ins on 127.0.0.1, then the client (Player) against them. Arguments are taps
# ("Name" or "Target.Method"); by default the SDK account signs in and taps "enter game".
set -euo pipefail
cd "$(dirname "$0")"
export CLIENT_LOGIN_PORT="${CLIENT_LOGIN_PORT:-9091}" GAME_PORT="${GAME_PORT:-12345}"
dotnet build Player/Player.csproj -v q -nologo >/dev/null
dotnet build stubs/Servers/Servers.csproj -v q -nologo >/dev/null
dotnet run --project stubs/Servers --no-build </dev/null &
servers=$!
trap 'kill $servers' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$CLIENT_LOGIN_PORT") 2>/dev/null; do sleep 0.2; done
export CLIENT_LOGIN_URL="http://127.0.0.1:$CLIENT_LOGIN_PORT/"
export CLIENT_SDK_USER="${CLIENT_SDK_USER:-tester1}" CLIENT_SDK_PASSWORD="${CLIENT_SDK_PASSWORD:-123456}"
if [ $# -eq 0 ]; then set -- Login.OnEnterGame; fi
dotnet run --project Player --no-build -- "$@"
