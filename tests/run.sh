#!/usr/bin/env bash
# Builds the program, its stand-ins and the tests, then runs every test under Xvfb with Mono.
set -e
cd "$(dirname "$0")/.."
dotnet build tests/MELVOBEX_Tests.csproj -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
xvfb-run -a mono "$runner" tests/bin/Debug/net48/MELVOBEX_Tests.dll
