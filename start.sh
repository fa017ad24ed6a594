#!/bin/bash
# Builds if needed, then serves src/ with Debian's fastcgi-mono-server4 behind nginx, both on
# 127.0.0.1. Usage: ./start.sh [port]   (default 8080; the FastCGI server takes port+1)
#                   ./start.sh stop
set -e
cd "$(dirname "$0")"
ROOT=$PWD
RUN=$ROOT/run
PORT=${1:-${PORT:-8080}}

stop() {
	for f in "$RUN/nginx.pid" "$RUN/fastcgi.pid"; do
		[ -f "$f" ] || continue
		pid=$(cat "$f")
		kill "$pid" 2>/dev/null || true
		for i in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
		rm -f "$f"
	done
}
if [ "$1" = "stop" ]; then stop; exit 0; fi
stop

DLL=src/bin/Welririx.CDR.Project.dll
if [ ! -f $DLL ] || [ -n "$(find src stubs -newer $DLL \( -name '*.cs' -o -name '*.resx' -o -name '*.csproj' \) -not -path '*/obj/*')" ]; then
	dotnet build src -nologo -v q
fi

mkdir -p "$RUN/tmp"
cat > "$RUN/nginx.conf" <<CONF
daemon on;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
	access_log off;
	client_body_temp_path $RUN/tmp;
	fastcgi_temp_path $RUN/tmp;
	server {
		listen 127.0.0.1:$PORT;
		root $ROOT/src;
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_param PATH_INFO "";
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_pass 127.0.0.1:$((PORT + 1));
		}
	}
}
CONF
fastcgi-mono-server4 --applications=/:"$ROOT/src" --socket=tcp:127.0.0.1:$((PORT + 1)) > "$RUN/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
nginx -c "$RUN/nginx.conf" -p "$RUN"
echo "http://127.0.0.1:$PORT/Start.axd"
