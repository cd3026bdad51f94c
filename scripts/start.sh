#!/bin/bash
# Starts CalvaLin: installs what is missing, sets up the database, builds, and runs the stand-in
# QASA host with mono (under xvfb-run when there is no display).
set -e
cd "$(dirname "$0")/.."
bash scripts/install.sh
bash scripts/db.sh
dotnet build CalvaLin.sln
HOST=stubs/QasaHost/bin/Debug/net48/QasaHost.exe
if [ -n "$DISPLAY" ]; then
    exec mono "$HOST"
else
    exec xvfb-run -a mono "$HOST"
fi
