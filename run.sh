#!/usr/bin/env bash
# Builds the site and the stand-in matching service (stubs/SampleService), starts that service,
# then serves the site at http://localhost:8080/ with fastcgi-mono-server4 behind nginx.
# Ctrl-C stops all that it started.
set -e
root=$(cd "$(dirname "$0")" && pwd)
dotnet build "$root/src" -nologo -v q
dotnet build "$root/stubs/SampleService" -nologo -v q

run=$(mktemp -d)
trap 'trap - INT TERM EXIT; kill 0' INT TERM EXIT
cat > "$run/nginx.conf" <<CONF
daemon off;
user root;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/body;
    fastcgi_temp_path $run/fastcgi;
    proxy_temp_path $run/proxy;
    uwsgi_temp_path $run/uwsgi;
    scgi_temp_path $run/scgi;
    server {
        listen 8080;
        location / {
            root $root/src;
            index Default.aspx;
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:9091;
        }
    }
}
CONF

(cd "$root/stubs/SampleService" && exec mono bin/SampleService.exe) &
fastcgi-mono-server4 /applications=/:"$root/src" /socket=tcp:127.0.0.1:9091 &
nginx -e "$run/error.log" -c "$run/nginx.conf" &
wait
