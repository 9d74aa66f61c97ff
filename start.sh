#!/usr/bin/env bash
# Starts the database and the stand-ins, builds and runs the program from stubs/, where the
# stand-ins CMD.exe and sysUpdate.bat are found.
set -eu
cd "$(dirname "$0")"
bash setup.sh
dotnet build SysControl -v q -nologo
export LANG=pt_BR.UTF-8 PATH="$PWD/stubs:$PATH" FONTCONFIG_FILE="$PWD/fonts.conf"
cd stubs
exec mono ../SysControl/bin/Debug/net48/SysControl.exe
