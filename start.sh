#!/bin/bash
# Starts the service on http://127.0.0.1:8080/Service1.svc (PostgreSQL first, Mono installed when missing).
set -e
cd "$(dirname "$0")"
command -v mono >/dev/null || { apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete >/dev/null; }
bash db/setup.sh
dotnet build src -c Release -o out >/dev/null
exec mono out/mCourier_WCF.exe
