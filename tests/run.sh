#!/usr/bin/env bash
# Builds everything and runs all tests under Mono, on a virtual display; the tests start their own
# stand-ins (tests/AtualizadorForm.Tests/Infra/StandIns.cs).
set -e
cd "$(dirname "$0")/.."
dotnet build AtualizadorNorthwind.slnx -nologo -v q
RUNNER=$(find ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48 -name xunit.console.exe)
MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x800x24" mono "$RUNNER" tests/AtualizadorForm.Tests/bin/Debug/net48/AtualizadorForm.Tests.dll -noshadow "$@"
