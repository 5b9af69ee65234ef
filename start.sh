#!/usr/bin/env bash
# Builds SelneVel, sets up the stand-ins from stubs/ (MariaDB, ODBC DSN, Config.xml, plug-ins)
# and starts the program under Mono; under Xvfb where there is no display.
set -eu
cd "$(dirname "$0")"
bash stubs/db/setup.sh
dotnet build stubs/Plugins/DocExportErrLog -nologo -v q
dotnet build stubs/Plugins/Branding -nologo -v q
bin=src/bin/Debug/net48
mkdir -p $bin/Plugins
cp stubs/Plugins/DocExportErrLog/bin/Debug/net48/MobosPC.SubForm.DocExportErrLog.dll $bin/Plugins/
cp stubs/Plugins/Branding/bin/Debug/net48/SelneVel.Branding.dll $bin/
export MONO_IOMAP=all
if [ -n "${DISPLAY:-}" ]; then
    exec mono $bin/SelneVel.exe
else
    exec xvfb-run -a -s "-screen 0 1280x1024x24" mono $bin/SelneVel.exe
fi
