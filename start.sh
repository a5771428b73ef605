#!/usr/bin/env bash
# Builds the site and serves it on 127.0.0.1:${PORT:-8080}: mono's FastCGI server (on port PORT+1)
# behind nginx. Ctrl-C stops both.
set -euo pipefail
cd "$(dirname "$0")"
port=${PORT:-8080}
fastcgi=127.0.0.1:$((port + 1))
dotnet build App_Web.csproj
site=$PWD/site
[ -f "$site/App_Data/exam.db" ] || sqlite3 "$site/App_Data/exam.db" < "$site/App_Data/schema.sql"
run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log stderr;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:$port;
        root $site;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass $fastcgi;
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:$fastcgi &
nginx -c "$run/nginx.conf" &
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$run"' EXIT
trap exit INT TERM
echo "Serving http://127.0.0.1:$port/testmonitor/keypromt.aspx (Ctrl-C stops)"
wait
