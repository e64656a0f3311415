#!/usr/bin/env bash
# Starts the program as a person would: makes the sample game and CDN folders in a temporary
# folder, serves the CDN on 127.0.0.1, points WWW_HOST at it, and runs the example host on the
# Windows editor platform with the typed commands passed through.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
tmp=$(mktemp -d)
server=
trap '[ -n "$server" ] && kill "$server" 2>/dev/null; rm -rf "$tmp"' EXIT

bash "$here/../stubs/sample/make-sample.sh" "$tmp"
dotnet build "$here/Example.csproj" -nologo -v q >/dev/null
port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
python3 -m http.server "$port" --bind 127.0.0.1 --directory "$tmp/cdn" >"$tmp/server.log" 2>&1 &
server=$!
for _ in $(seq 100); do (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.1; done

export WWW_HOST="127.0.0.1:$port"
dotnet "$here/bin/Debug/net10.0/Example.dll" "$tmp/Game/Assets" WindowsEditor
