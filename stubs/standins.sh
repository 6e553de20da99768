# Shared by test.sh and start.sh: installs what this machine lacks, builds, and starts the
# stand-ins (the WMS server stand-in and the PDF printer stand-in) when they are not running.
WMS_PORT=${WMS_PORT:-18765}
ROOT=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)

install_missing() {
    local need=()
    command -v mono >/dev/null || need+=(mono-devel)
    [ -e /usr/lib/libgdiplus.so ] || [ -e /usr/lib/x86_64-linux-gnu/libgdiplus.so.0 ] || ls /usr/lib/*/libgdiplus.so* >/dev/null 2>&1 || need+=(libgdiplus)
    command -v Xvfb >/dev/null || need+=(xvfb)
    command -v cupsd >/dev/null || need+=(cups)
    [ -d /usr/share/ppd/cups-pdf ] || need+=(printer-driver-cups-pdf)
    command -v pdftotext >/dev/null || need+=(poppler-utils)
    command -v curl >/dev/null || need+=(curl)
    command -v gs >/dev/null || need+=(ghostscript)
    fc-list 2>/dev/null | grep -qi "wqy\|noto.*cjk" || need+=(fonts-wqy-microhei)
    if [ ${#need[@]} -gt 0 ]; then
        apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${need[@]}"
    fi
}

build_all() {
    dotnet build "$ROOT/stubs/WmsServer/WmsServer.csproj" -nologo -v q -c Debug || return 1
    dotnet build "$ROOT/tests/WmsApp.Tests.csproj" -nologo -v q -c Debug || return 1
}

start_server() {
    if ! curl -s -o /dev/null "http://127.0.0.1:$WMS_PORT/"; then
        nohup dotnet "$ROOT/stubs/WmsServer/bin/Debug/net10.0/WmsServer.dll" "$WMS_PORT" "$ROOT/stubs/wms-data.json" >/tmp/wms-server.log 2>&1 &
        for _ in $(seq 50); do curl -s -o /dev/null "http://127.0.0.1:$WMS_PORT/" && break; sleep 0.2; done
    fi
}

start_printer() {
    pgrep -x cupsd >/dev/null || cupsd
    for _ in $(seq 50); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.2; done
    # Keep each job's PostScript in the spool: the tests read the printed text from it.
    grep -q "^PreserveJobFiles Yes" /etc/cups/cupsd.conf || { cupsctl PreserveJobFiles=Yes; sleep 2; }
    for _ in $(seq 50); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.2; done
    lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
    mkdir -p ~/PDF
}

start_display() {
    if [ -z "${DISPLAY:-}" ]; then
        export DISPLAY=:99
        pgrep -f "Xvfb :99" >/dev/null || { Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 & sleep 1; }
    fi
}
