#!/usr/bin/env bash
# Starts the site on http://127.0.0.1:${PORT:-8080}/: creates the SQLite database from the schema and
# sample data when it is missing, builds when the sources changed, then runs fastcgi-mono-server4 on
# loopback behind nginx until it is stopped (Ctrl-C), and stops both.
# WEBROOT (default src) serves another copy of the web root, as the tests do.
set -eu
cd "$(dirname "$0")"
PORT=${PORT:-8080}
WEBROOT=$(cd "${WEBROOT:-src}" && pwd)
if [ ! -f src/bin/EvreTix.WebSite.dll ] || [ -n "$(find src -name '*.cs*' -newer src/bin/EvreTix.WebSite.dll)" ]; then
    dotnet build src --nologo -v q
fi
[ -f "$WEBROOT/App_Data/EvreTix.db" ] || cat "$WEBROOT/App_Data/schema.sql" "$WEBROOT/App_Data/sample.sql" | sqlite3 "$WEBROOT/App_Data/EvreTix.db"
RUN=$(mktemp -d)
chmod 755 "$RUN"
sed -e "s|@PORT@|$PORT|g" -e "s|@FASTCGI@|$((PORT + 1))|g" -e "s|@ROOT@|$WEBROOT|g" -e "s|@RUN@|$RUN|g" nginx.conf > "$RUN/nginx.conf"
fastcgi-mono-server4 /applications=/:"$WEBROOT/" /socket=tcp:127.0.0.1:$((PORT + 1)) &
FASTCGI=$!
nginx -c "$RUN/nginx.conf" -p "$RUN" &
NGINX=$!
trap 'kill $FASTCGI $NGINX 2>/dev/null; wait; rm -rf "$RUN"' EXIT
trap 'exit 0' INT TERM
echo "Site: http://127.0.0.1:$PORT/AddContent.aspx?ModelID=1&NodeID=2 (sign in as admin / admin888)"
wait
