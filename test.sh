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
(cd "$out" && MONO_IOMAP=all mono xunit.console.exe WmsApp.Tests.dll -parallel none -noshadow) | tee /tmp/wms-tests.log
rc=${PIPESTATUS[0]}
# The closing line in the plain form: N passed, N failed.
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' /tmp/wms-tests.log |
    awk '{ print $1 - $2 - $3 - $4 " passed, " $2 + $3 " failed, " $4 " skipped" }'
[ -s /tmp/wms-tests.log ] && grep -q "Total: [1-9]" /tmp/wms-tests.log || rc=1
for p in $(pgrep -f "WmsServer.dll|Xvfb :99"); do
    case ",$before," in *",$p,"*) ;; *) kill "$p" 2>/dev/null ;; esac
done
exit $rc
