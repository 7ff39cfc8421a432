#!/usr/bin/env bash
# Starts the wizard from its build output with stubs/ (the explorer stand-in) on PATH: on $DISPLAY
# when one is set, else under Xvfb.
here=$(cd "$(dirname "$0")" && pwd)
cd "$here/SSOExtract/bin/Debug/net48" || exit 1
export PATH="$here/stubs:$PATH"
if [ -n "${DISPLAY:-}" ]; then
  exec mono SSOExtract.exe "$@"
fi
exec xvfb-run -a -s "-screen 0 1024x768x24" mono SSOExtract.exe "$@"
