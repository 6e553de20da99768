#!/usr/bin/env bash
# The start command: ./start.sh ElviRo|Torrofen opens that screen under Mono as the user of config.xml
# (src/config.xml, copied beside the exe), after installing what the machine lacks, building, and
# starting the stand-ins (WMS server, PDF printer, and Xvfb when there is no display) if not running.
set -u
case "${1:-}" in
    ElviRo|Torrofen) ;;
    *) echo "usage: $0 ElviRo|Torrofen" >&2; exit 2 ;;
esac
. "$(dirname "$0")/stubs/standins.sh"
cd "$ROOT"
install_missing || exit 1
dotnet build stubs/WmsServer/WmsServer.csproj -nologo -v q || exit 1
dotnet build src/WmsApp.csproj -nologo -v q || exit 1
start_server
start_printer
start_display
cd src/bin/Debug/net48 && MONO_IOMAP=all exec mono WmsApp.exe "$1"
