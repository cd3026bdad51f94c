#!/bin/bash
# Installs what is missing, builds CalvaLin.sln and runs the tests under Xvfb.
set -e
cd "$(dirname "$0")/.."
bash scripts/install.sh
bash scripts/db.sh
dotnet build CalvaLin.sln
xvfb-run -a dotnet test tests/CalvaLin.Tests --no-build
