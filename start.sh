#!/usr/bin/env bash
# Builds the screen, lays its assemblies into web/bin, makes the database web/App_Data/ixlelin.db
# from the SQL files when it is missing, and serves the page through fastcgi-mono-server4 behind
# nginx on 127.0.0.1 (ports: PORT, default 8080, and FASTCGI_PORT, default 9000). Ctrl-C stops both.
set -euo pipefail
cd "$(dirname "$0")"
root=$(pwd)
PORT="${PORT:-8080}"
FASTCGI_PORT="${FASTCGI_PORT:-9000}"
dotnet build src/UID02187A.csproj -c Release -o web/bin -nologo -v q
mkdir -p web/App_Data
[ -f web/App_Data/ixlelin.db ] || cat stubs/framework.sql src/UID02187A.sql | sqlite3 web/App_Data/ixlelin.db
run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
  access_log off;
  client_body_temp_path $run;
  fastcgi_temp_path $run;
  server {
    listen 127.0.0.1:$PORT;
    root $root/web;
    location / {
      fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
    }
  }
}
CONF
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$run"' EXIT
fastcgi-mono-server4 /applications=/:"$root/web" /socket=tcp:127.0.0.1:"$FASTCGI_PORT" &
nginx -c "$run/nginx.conf" -p "$run" -g 'daemon off;' &
echo "Open http://127.0.0.1:$PORT/UID02187A.aspx?ZZLiveBlock=DEMO (Ctrl-C stops)"
wait -n
