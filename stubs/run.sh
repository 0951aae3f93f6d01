#!/bin/sh
# Starts the cloud stand-in (stubs/Server) on free ports and the player (stubs/Player) on it; the player reads its commands from
# standard input and writes what it shows to standard output (the program's log goes to standard error). The server stops with
# the player. DORREZA_DATA, when set, is the data folder kept from run to run; otherwise each run starts with a fresh one.
set -e
cd "$(dirname "$0")/.."
dotnet build stubs/Server -nologo -v q >&2
dotnet build stubs/Player -nologo -v q >&2

dir=$(mktemp -d)
trap 'exec 3>&-; wait; rm -rf "$dir"' EXIT
mkfifo "$dir/server-in"
dotnet run --no-build --project stubs/Server -- --port 0 < "$dir/server-in" > "$dir/server-out" &
exec 3> "$dir/server-in"
while ! grep -q '^export DORREZA_DATA=' "$dir/server-out"; do
	kill -0 $! 2>/dev/null || { echo "the server did not start" >&2; exit 1; }
	sleep 0.2
done
data=$DORREZA_DATA
eval "$(grep '^export ' "$dir/server-out")"
[ -n "$data" ] && export DORREZA_DATA="$data"
echo "cloud at $DORREZA_SERVER, data in $DORREZA_DATA" >&2
dotnet run --no-build --project stubs/Player
