#!/usr/bin/env bash
# Builds everything and runs all tests under Mono, under Xvfb where there is no display, with
# the stand-ins from stubs/ set up first. Ends with the line "N passed, N failed".
set -eu
cd "$(dirname "$0")"
bash stubs/db/setup.sh
dotnet build tests/SelneVel.Tests -nologo -v q
cd tests/SelneVel.Tests/bin/Debug/net48
export MONO_IOMAP=all
run="mono xunit.console.exe SelneVel.Tests.dll -noshadow -xml results.xml"
status=0
if [ -n "${DISPLAY:-}" ]; then $run || status=$?; else xvfb-run -a -s "-screen 0 1280x1024x24" $run || status=$?; fi
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse("results.xml").getroot().find("assembly")
print(f"{int(a.get('passed'))} passed, {int(a.get('failed')) + int(a.get('errors', 0))} failed")
PY
exit $status
