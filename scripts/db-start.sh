#!/usr/bin/env bash
# Starts MariaDB on localhost:3306 with its data in .db/ unless a server answers there already,
# gives root the password that DBProjects' connection string fixes, and loads the schema.
set -eu
top=$(cd "$(dirname "$0")/.." && pwd)
data=$top/.db
db() { mariadb --protocol=tcp -h 127.0.0.1 -P 3306 -u root -pYOUR_DB_PASSWORD "$@"; }
if ! mariadb-admin --protocol=tcp -h 127.0.0.1 -P 3306 ping > /dev/null 2>&1; then
  [ -d "$data/mysql" ] || mariadb-install-db --datadir="$data" --user="$(id -un)" \
    --auth-root-authentication-method=normal > "$top/.db.log" 2>&1
  nohup mariadbd --datadir="$data" --socket="$data/mysqld.sock" --pid-file="$data/mysqld.pid" \
    --bind-address=127.0.0.1 --port=3306 --user="$(id -un)" >> "$top/.db.log" 2>&1 &
  for _ in $(seq 60); do mariadb-admin -S "$data/mysqld.sock" ping > /dev/null 2>&1 && break; sleep 1; done
fi
db -e 'SELECT 1' > /dev/null 2>&1 ||
  mariadb -S "$data/mysqld.sock" -u root -e "ALTER USER root@localhost IDENTIFIED BY 'YOUR_DB_PASSWORD'"
db < "$top/src/WATIAMClasses/schema.sql"
echo "MariaDB: localhost:3306"
