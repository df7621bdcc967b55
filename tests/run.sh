#!/usr/bin/env bash
# Builds the program, its stand-ins and the tests, then runs every test under Xvfb with Mono.
set -e
cd "$(dirname "$0")/.."
make -s -C stubs
dotnet build examples/ClientExample/ClientExample.csproj -nologo -v q
dotnet build tests/MELVOBEX_Tests.csproj -nologo -v q
export LD_PRELOAD=$PWD/stubs/bin/libmodemlines.so LD_LIBRARY_PATH=$PWD/stubs/bin${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}
xvfb-run -a mono tests/bin/Debug/net48/xunit.console.exe tests/bin/Debug/net48/MELVOBEX_Tests.dll
