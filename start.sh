#!/usr/bin/env bash
# Starts the plug-in in the stand-in Studio window; builds first when something changed.
# Without a display, run it as: xvfb-run -a ./start.sh
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build examples/StudioHost/StudioHost.csproj -nologo -v q || exit 1
exec mono examples/StudioHost/bin/Debug/net48/StudioHost.exe "$@"
