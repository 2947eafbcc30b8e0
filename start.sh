#!/bin/bash
# Starts the site on http://localhost:8080: installs what is missing, starts MariaDB with the schema
# and the SQL Server stand-in on 127.0.0.1:1433, builds, and starts fastcgi-mono-server4 on
# 127.0.0.1:9000 behind nginx.
set -e
cd "$(dirname "$0")"
site=$PWD/RadTreeViewWithWCFWeb
packages="mono-fastcgi-server4 libmono-system-servicemodel4.0a-cil libmono-system-data-linq4.0-cil mono-mcs nginx-light mariadb-server"
if ! dpkg -s $packages > /dev/null 2>&1; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $packages
fi
service mariadb start
mariadb < "$site/TVSeries.sql"
dotnet build stubs/SqlServer -v q -nologo
pkill -f SqlServer.dll || true
setsid dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll 1433 "Server=localhost;User ID=tvseries;Password=tvseries;Database=dbo" > /tmp/sqlserver-stand-in.log 2>&1 < /dev/null &
dotnet build "$site" -v q -nologo
pkill -f fastcgi-mono-server4 || true
pkill nginx || true
setsid fastcgi-mono-server4 /socket=tcp:127.0.0.1:9000 /applications=/:"$site" > /tmp/fastcgi-mono.log 2>&1 < /dev/null &
nginx -c "$PWD/nginx.conf"
until (exec 3<> /dev/tcp/127.0.0.1/1433) 2> /dev/null; do sleep 1; done
until curl -sf -o /dev/null http://localhost:8080/Default.aspx; do sleep 1; done
