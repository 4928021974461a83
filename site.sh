#!/usr/bin/env bash
# Starts the site: PostgreSQL (database and schema created when missing), the build into src/bin,
# fastcgi-mono-server4 and nginx on the port of the WASite setting in src/web.config.
# "./site.sh test" then runs the tests against it.
set -euo pipefail
cd "$(dirname "$0")"
root=$(pwd)
port=$(sed -n 's|.*key="WASite" value="http://127.0.0.1:\([0-9]*\)".*|\1|p' src/web.config)
fcgi=$((port + 1))
mail=$(sed -n 's|.*pickupDirectoryLocation="\([^"]*\)".*|\1|p' src/web.config)

cluster=$(pg_lsclusters -h | head -n 1 | cut -d' ' -f1,2)
pg_ctlcluster $cluster start 2>/dev/null || true
pg() { runuser -u postgres -- psql -v ON_ERROR_STOP=1 -qtA "$@"; }
[ -n "$(pg -c "SELECT 1 FROM pg_roles WHERE rolname='wa'")" ] || pg -c "CREATE ROLE wa LOGIN PASSWORD 'wa'"
[ -n "$(pg -c "SELECT 1 FROM pg_database WHERE datname='wa'")" ] || pg -c "CREATE DATABASE wa OWNER wa"
[ -n "$(pg -d wa -c "SELECT to_regclass('project')")" ] || PGPASSWORD=wa psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U wa wa -f db/schema.sql

for p in lib/WADAL lib/WACommon stubs/Bingo.Infrastructure; do dotnet build -nologo -v q "$p"; done
ln -sfn ../stubs/Account src/Account
mkdir -p src/ProjectPics "$mail"

pkill -f "fastcgi-mono-server4.exe.*tcp:127.0.0.1:$fcgi" || true
[ -f /tmp/wa-nginx.pid ] && nginx -c /tmp/wa-nginx.conf -s stop 2>/dev/null || true
sleep 1
nohup fastcgi-mono-server4 /applications=/:"$root/src" /socket=tcp:127.0.0.1:$fcgi > /tmp/wa-fastcgi.log 2>&1 &
cat > /tmp/wa-nginx.conf <<CONF
pid /tmp/wa-nginx.pid;
error_log /tmp/wa-nginx.log;
events {}
http {
    access_log off;
    client_max_body_size 20m;
    server {
        listen 127.0.0.1:$port;
        root $root/src;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$fcgi;
        }
    }
}
CONF
nginx -c /tmp/wa-nginx.conf
for i in $(seq 60); do curl -sf -o /dev/null "http://127.0.0.1:$port/ImgPreview.aspx" && break; sleep 2; done
echo "site on http://127.0.0.1:$port"
if [ "${1:-}" = test ]; then dotnet test tests; fi
