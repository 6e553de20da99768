#!/usr/bin/env bash
# The test command: installs what is missing, builds every project, starts the stand-ins,
# runs every test under Mono, stops what it started, and exits non-zero when anything fails.
set -u
. "$(dirname "$0")/stubs/standins.sh"
cd "$ROOT"
install_missing || exit 1
build_all || exit 1
before=$(pgrep -d, -f "WmsServer.dll|Xvfb :99")
start_server
start_printer
start_display
out="$ROOT/tests/bin/Debug/net48"
cp "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/"* "$out/"
(cd "$out" && MONO_IOMAP=all mono xunit.console.exe WmsApp.Tests.dll -parallel none -noshadow)
rc=$?
for p in $(pgrep -f "WmsServer.dll|Xvfb :99"); do
    case ",$before," in *",$p,"*) ;; *) kill "$p" 2>/dev/null ;; esac
done
exit $rc
