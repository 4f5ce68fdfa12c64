#!/bin/sh
# Starts Debian's OpenSSH server (openssh-server) for the SSH deployment runs and tests.
# The app connects on port 22 (SSH.NET's ConnectionInfo(host, user, ...)), so sshd listens on
# ADDRESS:22 (default 127.0.0.1). DIR gets a host key, a user key (DIR/user_key, no passphrase)
# and an sshd_config that lets root log in with that key only.
# Usage: sh tests/ssh/start-sshd.sh DIR [ADDRESS]      stop: kill $(cat DIR/sshd.pid)
set -e
mkdir -p "$1" /run/sshd
dir=$(cd "$1" && pwd)
[ -f "$dir/host_key" ] || ssh-keygen -q -t ed25519 -N '' -f "$dir/host_key"
[ -f "$dir/user_key" ] || ssh-keygen -q -t rsa -b 2048 -m PEM -N '' -f "$dir/user_key"
cp "$dir/user_key.pub" "$dir/authorized_keys"
cat > "$dir/sshd_config" <<END
ListenAddress ${2:-127.0.0.1}:22
HostKey $dir/host_key
AuthorizedKeysFile $dir/authorized_keys
PidFile $dir/sshd.pid
StrictModes no
PermitRootLogin prohibit-password
PasswordAuthentication no
KbdInteractiveAuthentication no
UsePAM no
PubkeyAcceptedAlgorithms +ssh-rsa
Subsystem sftp internal-sftp
END
/usr/sbin/sshd -f "$dir/sshd_config"
