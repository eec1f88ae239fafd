#!/usr/bin/env bash
# Builds the site and starts it: PostgreSQL with a fresh database, the SQL Server stand-in, and the
# site under Mono's FastCGI server behind nginx (Debian's xsp4 4.2 does not load on Mono 6.8).
# Then browse http://127.0.0.1:8080/TormeVio/ (log in as the administrator the README names).
# "./start.sh web" rebuilds and restarts only the site, keeping the database and the stand-in.
set -euo pipefail
cd "$(dirname "$0")"
need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v fastcgi-mono-server4 >/dev/null || need="$need mono-fastcgi-server4"
command -v nginx >/dev/null || need="$need nginx-light"
command -v pg_ctlcluster >/dev/null || need="$need postgresql"
if [ -n "$need" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
pkill -f 'fastcgi-mono-server4.exe' || true
dotnet build src/TormeVio.csproj -nologo -v q
mkdir -p logs
if [ "${1:-}" != web ]; then
pkill -f 'SqlServer.dll' || true
pkill -f 'mailsink.py' || true
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q -o build/SqlServer
pg_ctlcluster "$(ls /usr/lib/postgresql | sort -n | tail -1)" main start 2>/dev/null || true
until su postgres -c "pg_isready -q"; do sleep 1; done
su postgres -c "psql -q -d postgres" <<'SQL'
DROP DATABASE IF EXISTS dravalix WITH (FORCE);
DO $$ BEGIN IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'dravalix') THEN CREATE ROLE dravalix LOGIN PASSWORD 'dravalix'; END IF; END $$;
CREATE DATABASE dravalix OWNER dravalix;
SQL
cat db/schema.sql db/seed.sql | PGPASSWORD=dravalix psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U dravalix -d dravalix >/dev/null
nohup python3 stubs/MailSink/mailsink.py 2525 site/App_Data/Mail > logs/mailsink.log 2>&1 &
nohup dotnet build/SqlServer/SqlServer.dll 1433 "Host=127.0.0.1;Username=dravalix;Password=dravalix;Database=dravalix" > logs/sqlserver.log 2>&1 &
fi
MONO_IOMAP=all nohup fastcgi-mono-server4 /socket=tcp:127.0.0.1:9000 "/applications=/TormeVio:$PWD/site" > logs/web.log 2>&1 &
mkdir -p logs/nginx
cat > logs/nginx/nginx.conf <<CONF
pid $PWD/logs/nginx/nginx.pid;
error_log $PWD/logs/nginx/error.log;
events {}
http {
  access_log off;
  client_max_body_size 50m;
  client_body_buffer_size 50m;
  fastcgi_buffering off;
  fastcgi_read_timeout 600s;
  server {
    listen 127.0.0.1:8080;
    location /TormeVio/ {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:9000;
    }
  }
}
CONF
pkill -f 'nginx -c .*logs/nginx/nginx.conf' && sleep 1 || true
nginx -c "$PWD/logs/nginx/nginx.conf"
for i in $(seq 1 120); do
  if curl -sf -o /dev/null http://127.0.0.1:8080/TormeVio/Account/Login.aspx; then echo "Site started: http://127.0.0.1:8080/TormeVio/"; exit 0; fi
  sleep 2
done
echo "The site did not start; see logs/" >&2
exit 1
