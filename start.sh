#!/usr/bin/env bash
# 启动网站：需要时先编译，建缺少的数据库，再由 nginx（127.0.0.1:$PORT）在 fastcgi-mono-server4 前面服务网站目录。
# 用法：PORT=8080 ./start.sh [网站目录，默认 ./site]；Ctrl-C 或 SIGTERM 停止。
set -eu
gen=$(cd "$(dirname "$0")" && pwd)
zhan=$(cd "${1:-$gen/site}" && pwd)
port=${PORT:-8080}

# 编译：没有 dll 或源文件比它新
dll="$gen/site/bin/wang_zhan.dll"
if [ ! -f "$dll" ] || [ -n "$(find "$gen/src" "$gen/stubs" "$gen/wang_zhan.csproj" -newer "$dll" -print -quit)" ]; then
  dotnet build "$gen/wang_zhan.csproj" -nologo -v q >&2
fi
if [ "$zhan" != "$gen/site" ]; then mkdir -p "$zhan/bin" && cp "$gen/site/bin/"* "$zhan/bin/"; fi

# 数据库：按 App_Data/*.sql 建缺少的 *.asp
for sql in "$zhan"/App_Data/*.sql; do
  [ -f "${sql%.sql}.asp" ] || sqlite3 "${sql%.sql}.asp" < "$sql"
done

run=$(mktemp -d /tmp/wang_zhan.XXXXXX)
cat > "$run/nginx.conf" <<CONF
daemon off;
user root;
worker_processes 1;
pid $run/nginx.pid;
error_log $run/error.log;
events { worker_connections 64; }
http {
  include /etc/nginx/mime.types;
  charset utf-8;
  access_log off;
  client_body_temp_path $run/body;
  fastcgi_temp_path $run/fastcgi;
  proxy_temp_path $run/proxy;
  uwsgi_temp_path $run/uwsgi;
  scgi_temp_path $run/scgi;
  server {
    listen 127.0.0.1:$port;
    root $zhan;
    index Default.html;
    location ~* ^/(App_Data|bin)(/|\$) { return 404; }
    location ~* \.config\$ { return 404; }
    location ~* \.aspx\$ {
      include /etc/nginx/fastcgi.conf;
      fastcgi_param PATH_INFO "";
      fastcgi_pass unix:$run/fastcgi.sock;
    }
  }
}
CONF

export MONO_IOMAP=all
fastcgi-mono-server4 /applications=/:"$zhan" /socket=unix:"$run/fastcgi.sock" >"$run/mono.log" 2>&1 &
mono_pid=$!
nginx -c "$run/nginx.conf" &
nginx_pid=$!
trap 'kill $mono_pid $nginx_pid 2>/dev/null; wait; rm -rf "$run"' EXIT INT TERM
echo "网站：http://127.0.0.1:$port/  后台：http://127.0.0.1:$port/admin/deng_lu.aspx （进程 $mono_pid $nginx_pid）"
wait
