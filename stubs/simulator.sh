#!/bin/sh
# Stand-in for the Visual Pinball and Future Pinball executables: appends the arguments it got,
# each in brackets, as a line to the file that SIMULATOR_LOG names, waits a moment as if a table
# were played, and exits.
printf '[%s]' "$@" >> "${SIMULATOR_LOG:-/dev/null}"
echo >> "${SIMULATOR_LOG:-/dev/null}"
sleep 1
