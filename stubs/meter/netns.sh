#!/bin/sh
# Stand-in setup for tests of NorreTo's TCP device search (not part of the product): makes network
# namespace talbezo-meter joined to this machine by a veth pair only (tbmeter0 = 10.200.0.1/24 here,
# tbmeter1 = 10.200.0.2/24 in the namespace, no other routes) and runs the meter stand-in there on
# TCP port 80 with the UDP device search (port 4553). Needs root.
#   stubs/meter/netns.sh up [meter.py options, e.g. -v or another JSON file]
#   stubs/meter/netns.sh down
# Program settings: connection TCP, autoscan on, network interface tbmeter0.
NS=talbezo-meter HOST_IF=tbmeter0 NS_IF=tbmeter1 HOST_IP=10.200.0.1 DEV_IP=10.200.0.2
PIDFILE=/run/$NS.pid
DIR=$(cd "$(dirname "$0")" && pwd)
case "$1" in
up)
	shift
	set -e
	ip netns add $NS
	ip link add $HOST_IF type veth peer name $NS_IF netns $NS
	ip addr add $HOST_IP/24 dev $HOST_IF
	ip link set $HOST_IF up
	ip -n $NS link set lo up
	ip -n $NS addr add $DEV_IP/24 dev $NS_IF
	ip -n $NS link set $NS_IF up
	ip netns exec $NS /usr/bin/python3 "$DIR/meter.py" --bind $DEV_IP --tcp 80 --udp "$@" &
	echo $! > $PIDFILE
	echo "meter stand-in at $DEV_IP:80 (pid $!), search on interface $HOST_IF"
	;;
down)
	[ -f $PIDFILE ] && kill "$(cat $PIDFILE)" 2>/dev/null
	rm -f $PIDFILE
	ip netns del $NS 2>/dev/null    # removes the veth pair too
	;;
*)
	echo "usage: $0 up [meter.py options] | down" >&2
	exit 2
	;;
esac
