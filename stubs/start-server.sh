#!/usr/bin/env bash
# Stand-in for SQL Server: installs Debian's MariaDB server when it is missing, starts it and runs setup-server.sql.
set -e
dpkg -s mariadb-server >/dev/null 2>&1 || { apt-get update && apt-get install -y mariadb-server; }
service mariadb start
mariadb < "$(dirname "$0")/setup-server.sql"
