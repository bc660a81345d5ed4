#!/usr/bin/env bash
# Builds Gaia and serves it with fastcgi-mono-server4 behind nginx on 127.0.0.1:${GAIA_PORT:-8080}.
set -eu
top=$(cd "$(dirname "$0")/.." && pwd)
port=${GAIA_PORT:-8080}
run=$top/.run
mkdir -p "$run/tmp"
dotnet build "$top/src/Gaia/Gaia.csproj" -v q -nologo
rm -f "$run/fastcgi.sock"
nohup fastcgi-mono-server4 /applications=/:"$top/src/Gaia" /socket=unix:"$run/fastcgi.sock" \
  > "$run/fastcgi.log" 2>&1 &
echo $! > "$run/fastcgi.pid"
sed -e "s|GAIA_PORT|$port|g" -e "s|GAIA_ROOT|$top/src/Gaia|g" -e "s|GAIA_RUN|$run|g" \
  "$top/host/nginx.conf" > "$run/nginx.conf"
nginx -p "$run" -c "$run/nginx.conf"
for _ in $(seq 60); do [ -S "$run/fastcgi.sock" ] && break; sleep 1; done
echo "Gaia: http://127.0.0.1:$port/"
