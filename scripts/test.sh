#!/bin/sh
# Installs what is missing, builds everything and runs the tests (under Xvfb, through Mono).
set -e
cd "$(dirname "$0")/.."
sh scripts/install.sh
dotnet build LanneVex.sln
xvfb-run -a dotnet test LanneVex.sln --no-build
