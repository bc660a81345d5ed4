#!/usr/bin/env bash
# Installs what is missing (as root, from Debian's packages), starts MariaDB and Gaia's host,
# builds everything and runs all tests. Gaia's host is stopped again at the end.
set -eu
cd "$(dirname "$0")/.."
dpkg -s mono-complete mono-fastcgi-server4 nginx-light mariadb-server > /dev/null 2>&1 || {
  apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y \
    mono-complete mono-fastcgi-server4 nginx-light mariadb-server; }
bash scripts/db-start.sh
trap 'kill $(cat .run/fastcgi.pid .run/nginx.pid) 2> /dev/null' EXIT
bash scripts/gaia-start.sh
dotnet test Gaia.slnx
