#!/bin/sh
# Installs what is missing, builds everything and runs the tests (under Xvfb, through Mono).
set -e
cd "$(dirname "$0")/.."
sh scripts/install.sh
dotnet build LanneVex.sln
LD_LIBRARY_PATH="$PWD/tests/LanneVex.Tests/bin/Debug/net48" xvfb-run -a dotnet test LanneVex.sln --no-build
