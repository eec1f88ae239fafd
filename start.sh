#!/usr/bin/env bash
# Builds the site and starts it: PostgreSQL with a fresh database, the SQL Server stand-in, xsp4.
# Then browse http://127.0.0.1:8080/TormeVio/ (log in as the administrator the README names).
# "./start.sh web" rebuilds and restarts only the site, keeping the database and the stand-in.
set -euo pipefail
cd "$(dirname "$0")"
need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v xsp4 >/dev/null || need="$need mono-xsp4"
command -v pg_ctlcluster >/dev/null || need="$need postgresql"
if [ -n "$need" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
pkill -f 'xsp4.exe' || true
dotnet build src/TormeVio.csproj -nologo -v q
mkdir -p logs
if [ "${1:-}" != web ]; then
pkill -f 'SqlServer.dll' || true
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q -o build/SqlServer
pg_ctlcluster "$(ls /usr/lib/postgresql | sort -n | tail -1)" main start 2>/dev/null || true
until su postgres -c "pg_isready -q"; do sleep 1; done
su postgres -c "psql -q -d postgres" <<'SQL'
DROP DATABASE IF EXISTS dravalix WITH (FORCE);
DO $$ BEGIN IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'dravalix') THEN CREATE ROLE dravalix LOGIN PASSWORD 'dravalix'; END IF; END $$;
CREATE DATABASE dravalix OWNER dravalix;
SQL
cat db/schema.sql db/seed.sql | PGPASSWORD=dravalix psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U dravalix -d dravalix >/dev/null
nohup dotnet build/SqlServer/SqlServer.dll 1433 "Host=127.0.0.1;Username=dravalix;Password=dravalix;Database=dravalix" > logs/sqlserver.log 2>&1 &
fi
MONO_IOMAP=all nohup xsp4 --port 8080 --address 127.0.0.1 --applications "/TormeVio:$PWD/site" --nonstop > logs/xsp4.log 2>&1 &
for i in $(seq 1 120); do
  if curl -sf -o /dev/null http://127.0.0.1:8080/TormeVio/Account/Login.aspx; then echo "Site started: http://127.0.0.1:8080/TormeVio/"; exit 0; fi
  sleep 2
done
echo "The site did not start; see logs/" >&2
exit 1
