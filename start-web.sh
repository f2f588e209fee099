#!/bin/bash
# Serves the three web applications from this folder (the web root): Debian's fastcgi-mono-server4
# behind Debian's nginx on 127.0.0.1. Stays in the foreground; stopping it stops both servers.
ROOT="$(cd "$(dirname "$0")" && pwd)"
WEB_PORT="${WEB_PORT:-8089}"
FASTCGI_PORT="${FASTCGI_PORT:-9089}"
export MONO_IOMAP=all
CONF="$(mktemp -d)"
chmod 755 "$CONF"
cat > "$CONF/nginx.conf" <<EOF
daemon off;
pid $CONF/nginx.pid;
error_log $CONF/error.log;
events { }
http {
	access_log off;
	client_body_temp_path $CONF/body;
	fastcgi_temp_path $CONF/fastcgi;
	proxy_temp_path $CONF/proxy;
	uwsgi_temp_path $CONF/uwsgi;
	scgi_temp_path $CONF/scgi;
	server {
		listen 127.0.0.1:$WEB_PORT;
		root $ROOT;
		location / { fastcgi_pass 127.0.0.1:$FASTCGI_PORT; include /etc/nginx/fastcgi_params; fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; fastcgi_param PATH_INFO ""; }
	}
}
EOF
stop()
{
	trap - EXIT INT TERM
	kill $FASTCGI $NGINX 2>/dev/null
	wait
	rm -rf "$CONF"
	exit
}
trap stop EXIT INT TERM
fastcgi-mono-server4 /applications=/:"$ROOT" /socket=tcp:127.0.0.1:$FASTCGI_PORT &
FASTCGI=$!
nginx -e "$CONF/error.log" -p "$CONF" -c "$CONF/nginx.conf" &
NGINX=$!
BASE="http://127.0.0.1:$WEB_PORT"
echo "$BASE/AJAXEnabledWebApplication1/_Default.aspx"
echo "$BASE/Grid3xNET1/WebForm1.aspx"
echo "$BASE/GridUserControlEditFormCS/WebForm1.aspx"
wait
