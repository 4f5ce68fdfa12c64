#!/bin/sh
# Installs what the build, the app and the tests need on a Debian machine (run as root), and
# makes the certificate stores that Windows always has and a new Mono installation does not.
set -e
pkgs="mono-complete xvfb xauth libgdiplus gcc openssl osslsigncode softhsm2 opensc openssh-server openssh-client nginx-light"
missing=""
for p in $pkgs; do dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"; done
if [ -n "$missing" ]; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q $missing
fi
for s in My Root CA Trust Disallowed AddressBook AuthRoot TrustedPeople TrustedPublisher; do
    mkdir -p "$HOME/.config/.mono/certs/$s" "/usr/share/.mono/certs/$s"
done
