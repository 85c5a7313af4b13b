#!/bin/bash
# Builds the solution and runs the tests under Mono, from a fresh home folder.
set -e
cd "$(dirname "$0")"
dotnet build Tax2013.sln -nologo -v quiet
RUNNER=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
export HOME=$(mktemp -d) MONO_IOMAP=all
set +e
mono "$RUNNER" tests/bin/Debug/Tests.dll -parallel none -noshadow | tee "$HOME/out.txt"
rc=${PIPESTATUS[0]}
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$HOME/out.txt" | tail -1 |
  awk '{print $1-$3-$4 " passed, " $3+$2 " failed, " $4 " skipped"}'
exit $rc
