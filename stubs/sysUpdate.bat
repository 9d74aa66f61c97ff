#!/bin/sh
# Stand-in for the updater that FrmHome starts (sysUpdate.bat): records that it ran, in
# sysUpdate.log beside this file.
echo "sysUpdate.bat ran at $(date '+%Y-%m-%d %H:%M:%S')" >> "$(dirname "$0")/sysUpdate.log"
