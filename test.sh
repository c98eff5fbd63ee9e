#!/bin/bash
# Builds and runs the tests on a clean checkout: installs Mono when it is missing and starts PostgreSQL.
set -e
cd "$(dirname "$0")"
command -v mono >/dev/null || { apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete >/dev/null; }
bash db/setup.sh
dotnet test tests
