#!/usr/bin/env bash
# Builds everything and runs the tests under Mono, in a virtual X display, with a fresh HOME (the
# database is created under $HOME/EvvaVo/TradosDatabase). Ends with "Tests: N passed, N failed".
cd "$(dirname "$0")"
export MONO_IOMAP=all
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"

if ! dotnet build examples/StudioHost/StudioHost.csproj -nologo -v q || ! dotnet build tests/Tests.csproj -nologo -v q; then
    echo "Tests: 0 passed, 0 failed (the build failed)"
    exit 1
fi

home="$(mktemp -d)"
trap 'rm -rf "$home"' EXIT
HOME="$home" xvfb-run -a mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow -xml "$home/results.xml" | tee "$home/output.txt"
status=${PIPESTATUS[0]}

summary="$(grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' "$home/output.txt" | tail -1)"
total=$(echo "$summary" | sed -E 's/Total: ([0-9]+).*/\1/')
errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
if [ -z "$summary" ]; then total=0; errors=1; failed=0; skipped=0; fi
echo "Tests: $((total - failed - skipped)) passed, $((failed + errors)) failed"
[ "$status" -eq 0 ] && [ "$failed" -eq 0 ] && [ "$errors" -eq 0 ]
