#!/usr/bin/env bash
# Starts one QuavaRo station in a network namespace of its own, with its own data folder.
# Usage (as root): bash start.sh [1|2]
# Station 1 has 10.77.0.1, station 2 has 10.77.0.2; a veth pair with a multicast route joins them.
# Without DISPLAY the window opens on a virtual display (Xvfb).
set -euo pipefail
cd "$(dirname "$0")"
n=${1:-1}
dotnet build src/QuavaRo.csproj -nologo -v q >/dev/null
if ! ip netns list | grep -qw quavaro1; then
  ip netns add quavaro1
  ip netns add quavaro2
  ip link add qr1 netns quavaro1 type veth peer name qr2 netns quavaro2
  for i in 1 2; do
    ip -n quavaro$i addr add 10.77.0.$i/24 dev qr$i
    ip -n quavaro$i link set lo up
    ip -n quavaro$i link set qr$i up
    ip -n quavaro$i route add 224.0.0.0/4 dev qr$i
  done
fi
# Inside the namespace the station's host name stands for its own address.
mkdir -p /etc/netns/quavaro$n
printf '127.0.0.1 localhost updates.example\n10.77.0.%s %s\n' "$n" "$(hostname)" > /etc/netns/quavaro$n/hosts
data=/tmp/quavaro-station$n
mkdir -p "$data"
run=(env HOME="$data" XDG_CONFIG_HOME="$data/config" XDG_DATA_HOME="$data/data" LANG=de_DE.UTF-8 MONO_IOMAP=all)

# Update stand-in (stubs/update_server.py) inside the namespace, with a self-signed certificate
# that this station trusts. UPDATE_VERSION and UPDATE_DATEI choose what it offers.
upd=/tmp/quavaro-update
if [ ! -f $upd/cert.pem ]; then
  mkdir -p $upd
  openssl req -x509 -newkey rsa:2048 -nodes -days 365 -subj /CN=updates.example \
    -addext subjectAltName=DNS:updates.example -keyout $upd/key.pem -out $upd/cert.pem 2>/dev/null
fi
"${run[@]}" cert-sync --quiet --user $upd/cert.pem
[ -f "$data/update.pid" ] && kill "$(cat "$data/update.pid")" 2>/dev/null || true
ip netns exec quavaro$n python3 stubs/update_server.py --version "${UPDATE_VERSION:-2.0.0.0}" \
  --datei "${UPDATE_DATEI:-src/bin/Debug/net48/QuavaRo.exe}" --zertifikat $upd/cert.pem --schluessel $upd/key.pem &
echo $! > "$data/update.pid"

if [ -z "${DISPLAY:-}" ]; then run+=(xvfb-run -a -s "-screen 0 1280x1024x24"); fi
exec ip netns exec quavaro$n "${run[@]}" mono src/bin/Debug/net48/QuavaRo.exe
