#!/usr/bin/env bash
# Installs what is missing, starts MariaDB without systemd, loads the schema into syscontroldb and
# starts the stand-ins in stubs/ (stubs/server.py on 127.0.0.1:5080).
# Safe to run twice.
set -eu
cd "$(dirname "$0")"
need=""
for p in mono-complete mariadb-server xvfb libgdiplus xauth imagemagick fonts-urw-base35 locales; do
    dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
command -v python3 >/dev/null || need="$need python3"
if [ -n "$need" ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $need
fi
# The screens run in pt-BR (LANG=pt_BR.UTF-8); without the locale Mono reads text as ASCII.
locale -a | grep -qi "^pt_BR.utf8$" || localedef -i pt_BR -f UTF-8 pt_BR.UTF-8
if ! mysqladmin -u root ping >/dev/null 2>&1; then
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    (mysqld_safe >/dev/null 2>&1 &)
    for _ in $(seq 60); do mysqladmin -u root ping >/dev/null 2>&1 && break; sleep 1; done
fi
mysql -u root -e "ALTER USER root@localhost IDENTIFIED VIA mysql_native_password USING PASSWORD('') OR unix_socket; FLUSH PRIVILEGES; CREATE DATABASE IF NOT EXISTS syscontroldb;"
mysql -u root syscontroldb < SysControl/schema.sql
if ! (exec 3<>/dev/tcp/127.0.0.1/5080) 2>/dev/null; then
    nohup python3 stubs/server.py 5080 >/dev/null 2>&1 &
    for _ in $(seq 20); do (exec 3<>/dev/tcp/127.0.0.1/5080) 2>/dev/null && break; sleep 0.5; done
fi
