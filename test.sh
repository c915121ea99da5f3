#!/bin/bash
# Builds the solution and runs the tests under Mono.
set -e
cd "$(dirname "$0")"
dotnet build AutoLoL.sln
mono tests/AutoLoL.Tests/bin/Debug/net48/AutoLoL.Tests.exe
