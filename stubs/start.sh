#!/bin/bash
# The start command: builds Update.exe and the AutoBeautyShops.exe stand-in beside it, starts the stand-in update
# server, runs Update.exe under Mono on the display it is given, and stops the server when the program ends.
set -e
[ -n "$DISPLAY" ] || exec xvfb-run -a bash "$0" "$@"
cd "$(dirname "$0")/.."
out=src/Update/bin/Debug/net48
dotnet build src/Update
dotnet build stubs/AutoBeautyShops -o $out
PORT=${PORT:-8765}
python3 stubs/server.py $PORT &
trap "kill $!" EXIT
sleep 1
MONO_IOMAP=all http_proxy=http://127.0.0.1:$PORT mono $out/Update.exe
