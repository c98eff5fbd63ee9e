#!/bin/bash
# Starts PostgreSQL and, when they are missing, creates the role and database of App.config and loads schema.sql.
set -e
cd "$(dirname "$0")"
command -v pg_ctlcluster >/dev/null || { apt-get update -qq && apt-get install -y -qq postgresql; }
service postgresql start >/dev/null
until su postgres -c "pg_isready -q -h 127.0.0.1"; do sleep 1; done
psql_admin() { su postgres -c "psql -v ON_ERROR_STOP=1 -qtA $*"; }
if [ -z "$(psql_admin "-c \"SELECT 1 FROM pg_roles WHERE rolname = 'mcourier'\"")" ]; then
    psql_admin "-c \"CREATE ROLE mcourier LOGIN CREATEDB PASSWORD 'mcourier'\""
fi
if [ -z "$(psql_admin "-c \"SELECT 1 FROM pg_database WHERE datname = 'mcourier'\"")" ]; then
    psql_admin "-c \"CREATE DATABASE mcourier OWNER mcourier\""
    PGPASSWORD=mcourier psql -v ON_ERROR_STOP=1 -q -h 127.0.0.1 -U mcourier -d mcourier -f schema.sql
fi
