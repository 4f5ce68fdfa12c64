#!/bin/sh
# The web site that Diagnostics > Server Certificates and SSL Diagnostics look at: Debian's nginx,
# serving HTTP on 127.0.0.1:$1 (default 18500) and HTTPS on 127.0.0.1:$2 (default 18501) with a
# certificate chain made here (root, intermediate, a leaf for localhost and 127.0.0.1). The files
# go to $3 (default /tmp/lannevex-site) and are kept for the next start; nginx runs in front.
set -e
http=${1:-18500}; https=${2:-18501}; dir=${3:-/tmp/lannevex-site}
mkdir -p "$dir/html"
cd "$dir"
if [ ! -f chain.pem ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -keyout root.key -out root.pem -days 3650 -subj "/CN=LanneVex Site Root CA" \
        -addext "basicConstraints=critical,CA:true" -addext "keyUsage=critical,keyCertSign,cRLSign"
    printf 'basicConstraints=critical,CA:true,pathlen:0\nkeyUsage=critical,keyCertSign,cRLSign\n' > inter.ext
    openssl req -newkey rsa:2048 -nodes -keyout inter.key -out inter.csr -subj "/CN=LanneVex Site Intermediate CA"
    openssl x509 -req -in inter.csr -CA root.pem -CAkey root.key -set_serial 0x$(openssl rand -hex 8) -days 1825 -extfile inter.ext -out inter.pem
    printf 'subjectAltName=DNS:localhost,IP:127.0.0.1\nextendedKeyUsage=serverAuth,clientAuth\n' > leaf.ext
    openssl req -newkey rsa:2048 -nodes -keyout leaf.key -out leaf.csr -subj "/CN=localhost/O=LanneVex Site"
    openssl x509 -req -in leaf.csr -CA inter.pem -CAkey inter.key -set_serial 0x$(openssl rand -hex 8) -days 365 -extfile leaf.ext -out leaf.pem
    cat leaf.pem inter.pem > chain.pem
    openssl x509 -in root.pem -outform DER -out root.cer
    openssl x509 -in inter.pem -outform DER -out inter.cer
    echo '<html><body>LanneVex site</body></html>' > html/index.html
fi
cat > nginx.conf <<EOF
daemon off;
worker_processes 1;
pid nginx.pid;
error_log stderr;
events {}
http {
    access_log off;
    server { listen 127.0.0.1:$http; root html; }
    server { listen 127.0.0.1:$https ssl; ssl_certificate chain.pem; ssl_certificate_key leaf.key; root html; }
}
EOF
exec nginx -p "$dir" -c "$dir/nginx.conf"
