#!/usr/bin/env bash
# bash build.sh start: install what is missing, build, and serve http://127.0.0.1:8080/ until stopped.
# bash build.sh test: the same on a new database, then the site tests; exits with their status.
set -euo pipefail
cd "$(dirname "$0")"
mode=${1:-start}
root=$(pwd)
run=$root/.run
site_port=8080
fastcgi_port=9000
db=backoffice

install_missing() {
    local packages=""
    command -v mcs >/dev/null || packages="$packages mono-devel"
    command -v fastcgi-mono-server4 >/dev/null || packages="$packages mono-fastcgi-server4"
    command -v nginx >/dev/null || packages="$packages nginx-light"
    ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1 || packages="$packages postgresql"
    if [ -n "$packages" ]; then
        apt-get update
        DEBIAN_FRONTEND=noninteractive apt-get install -y $packages
    fi
}

start_database() {
    read -r version cluster _ status _ < <(pg_lsclusters -h | head -n 1)
    [ "$status" = online ] || pg_ctlcluster "$version" "$cluster" start
    local psql="runuser -u postgres -- psql -qtA -v ON_ERROR_STOP=1"
    [ -n "$($psql -c "SELECT 1 FROM pg_roles WHERE rolname = '$db'")" ] ||
        $psql -c "CREATE ROLE $db LOGIN PASSWORD '$db'"
    [ "$mode" = test ] && $psql -c "DROP DATABASE IF EXISTS $db WITH (FORCE)"
    if [ -z "$($psql -c "SELECT 1 FROM pg_database WHERE datname = '$db'")" ]; then
        $psql -c "CREATE DATABASE $db OWNER $db"
        PGPASSWORD=$db psql -h localhost -U $db -d $db -q -v ON_ERROR_STOP=1 -f db/schema.sql
    fi
}

stop_site() {
    for name in nginx fastcgi; do
        kill "$(cat "$run/$name.pid" 2>/dev/null)" 2>/dev/null || true
        rm -f "$run/$name.pid"
    done
}

start_site() {
    sed -e "s|@RUN@|$run|g" -e "s|@ROOT@|$root/src|g" -e "s|@SITE_PORT@|$site_port|g" -e "s|@FASTCGI_PORT@|$fastcgi_port|g" \
        > "$run/nginx.conf" <<'CONF'
daemon off;
pid @RUN@/nginx.pid;
error_log @RUN@/nginx.log;
events {}
http {
    access_log off;
    client_body_temp_path @RUN@/client_body;
    fastcgi_temp_path @RUN@/fastcgi_temp;
    proxy_temp_path @RUN@/proxy_temp;
    uwsgi_temp_path @RUN@/uwsgi_temp;
    scgi_temp_path @RUN@/scgi_temp;
    server {
        listen 127.0.0.1:@SITE_PORT@;
        root @ROOT@;
        location = / {
            index LogIn.aspx;
        }
        location / {
            fastcgi_pass 127.0.0.1:@FASTCGI_PORT@;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME $document_root$fastcgi_script_name;
        }
    }
}
CONF
    fastcgi-mono-server4 --applications=/:"$root/src" --socket=tcp:127.0.0.1:$fastcgi_port > "$run/fastcgi.log" 2>&1 &
    echo $! > "$run/fastcgi.pid"
    nginx -c "$run/nginx.conf" -p "$run" > /dev/null 2>&1 &
    echo $! > "$run/nginx.pid"
    trap stop_site EXIT
    trap 'exit 130' INT TERM
    # The first request compiles the pages, which takes a while.
    for _ in $(seq 1 120); do
        curl -sf -o /dev/null http://127.0.0.1:$site_port/LogIn.aspx && return 0
        sleep 1
    done
    echo "the site did not start; see $run/fastcgi.log" >&2
    return 1
}

mkdir -p "$run"
stop_site
install_missing
start_database
dotnet build Library/CeaseFireLibrary.csproj -c Release -nologo -v q
start_site
case "$mode" in
    test)
        dotnet test tests/SiteTests -nologo
        ;;
    start)
        echo "serving http://127.0.0.1:$site_port/ (Ctrl+C stops it)"
        wait
        ;;
esac
