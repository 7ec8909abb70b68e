#!/bin/bash
# SSH server with internal-sftp for the engine's tests (Debian's openssh-server), on 127.0.0.1
# only, with its own configuration and host key. Usage: sftp_server.sh USER PASSWORD
# Creates the user if needed, prints the port, then runs sshd in the foreground.
set -e
dir=$(mktemp -d)
id "$1" >/dev/null 2>&1 || useradd -M -d "$dir" -s /bin/sh "$1"
echo "$1:$2" | chpasswd
mkdir -p /run/sshd
ssh-keygen -q -t ed25519 -N '' -f "$dir/host_key"
port=$(/usr/bin/python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
cat > "$dir/sshd_config" <<CONFIG
Port $port
ListenAddress 127.0.0.1
HostKey $dir/host_key
PidFile $dir/sshd.pid
Subsystem sftp internal-sftp
ForceCommand internal-sftp
PasswordAuthentication yes
KbdInteractiveAuthentication no
PubkeyAuthentication no
UsePAM no
StrictModes no
CONFIG
echo "$port"
exec /usr/sbin/sshd -D -e -f "$dir/sshd_config"
