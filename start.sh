#!/bin/bash
# Starts the site on http://localhost:8080: installs what is missing, builds, and starts
# fastcgi-mono-server4 on 127.0.0.1:9000 behind nginx.
set -e
cd "$(dirname "$0")"
site=$PWD/002_RadTreeViewWithWCF/src
packages="mono-fastcgi-server4 libmono-system-servicemodel4.0a-cil libmono-system-data-linq4.0-cil mono-mcs nginx-light"
if ! dpkg -s $packages > /dev/null 2>&1; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $packages
fi
dotnet build "$site" -v q -nologo
pkill -f fastcgi-mono-server4 || true
pkill nginx || true
setsid fastcgi-mono-server4 /socket=tcp:127.0.0.1:9000 /applications=/:"$site" > /tmp/fastcgi-mono.log 2>&1 < /dev/null &
nginx -c "$PWD/nginx.conf"
until curl -sf -o /dev/null http://localhost:8080/RadTreeViewWithWCF/Default.aspx; do sleep 1; done
