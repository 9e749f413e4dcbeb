#!/usr/bin/env bash
# Starts MariaDB (Debian's mariadb-server) on localhost, with its data outside the tree,
# and on first start creates the `stealth` database from Models/schema.sql and its user.
# Settings: STEALTH_DB_DIR (data folder), STEALTH_DB_PORT (port).
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
data=${STEALTH_DB_DIR:-/tmp/stealth-mariadb}
port=${STEALTH_DB_PORT:-3306}
sock=$data/mysqld.sock

if [ ! -x /usr/sbin/mariadbd ]; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
if mariadb-admin --socket="$sock" -uroot ping >/dev/null 2>&1; then
    echo "MariaDB already running on port $port"; exit 0
fi
fresh=0
if [ ! -d "$data/mysql" ]; then
    mkdir -p "$data"
    mariadb-install-db --user=root --datadir="$data" --auth-root-authentication-method=socket >/dev/null
    fresh=1
fi
/usr/sbin/mariadbd --user=root --datadir="$data" --socket="$sock" --port="$port" --bind-address=localhost \
    --pid-file="$data/mysqld.pid" --log-error="$data/error.log" >/dev/null 2>&1 &
for _ in $(seq 60); do
    mariadb-admin --socket="$sock" -uroot ping >/dev/null 2>&1 && break
    sleep 1
done
if [ "$fresh" = 1 ]; then
    mariadb --socket="$sock" -uroot <<SQL
CREATE DATABASE stealth CHARACTER SET utf8mb4;
CREATE USER 'stealth'@'localhost' IDENTIFIED BY 'stealth';
CREATE USER 'stealth'@'127.0.0.1' IDENTIFIED BY 'stealth';
CREATE USER 'stealth'@'::1' IDENTIFIED BY 'stealth';
GRANT ALL ON \`stealth%\`.* TO 'stealth'@'localhost';
GRANT ALL ON \`stealth%\`.* TO 'stealth'@'127.0.0.1';
GRANT ALL ON \`stealth%\`.* TO 'stealth'@'::1';
SQL
    mariadb --socket="$sock" -uroot stealth < "$root/src/Stealth.shared/Models/schema.sql"
fi
echo "MariaDB running on localhost:$port (data in $data)"
