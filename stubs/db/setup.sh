#!/usr/bin/env bash
# Sets up the stand-ins SelneVel needs on this machine: Mono and Xvfb, MariaDB (for the firm's
# SQL Server) with the main database "mobos" and the Pajek database "pajek", the ODBC DSN that
# App.config's DatabaseDSN names, the PAJEK Config.xml, and CUPS with a PDF printer as the default
# printer (Mono's print preview needs one). Databases that exist are kept.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
packages="mono-devel libmono-system-windows-forms4.0-cil libmono-system-data4.0-cil xvfb xauth unixodbc odbc-mariadb mariadb-server cups printer-driver-cups-pdf xdotool"
if ! dpkg -s $packages >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $packages
fi
mariadb-admin ping >/dev/null 2>&1 || service mariadb start >/dev/null
for db in mobos pajek; do
    if ! mariadb -e "USE $db" 2>/dev/null; then
        mariadb -e "CREATE DATABASE $db CHARACTER SET utf8mb4"
        mariadb "$db" < "$here/schema.sql"
    fi
done
if ! mariadb mobos -e "SELECT 1 FROM Lists LIMIT 1" >/dev/null 2>&1; then
    mariadb mobos < "$here/../../src/SubForms/ListsEdit.sql"
    mariadb mobos < "$here/sample.sql"
fi
mariadb -e "CREATE USER IF NOT EXISTS 'selnevel'@'localhost' IDENTIFIED BY 'selnevel';
    GRANT ALL ON mobos.* TO 'selnevel'@'localhost'; GRANT ALL ON pajek.* TO 'selnevel'@'localhost';"
printf '[SelneVel]\nDriver=MariaDB Unicode\nServer=localhost\nDatabase=mobos\n' | odbcinst -i -s -l -r >/dev/null
mkdir -p /usr/share/PAJEK
cp "$here/Config.xml" /usr/share/PAJEK/Config.xml
service cups status >/dev/null 2>&1 || service cups start >/dev/null
if ! lpstat -d 2>/dev/null | grep -q PDF; then
    lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null
    lpadmin -d PDF
fi
