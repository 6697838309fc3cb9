#!/usr/bin/env bash
# Builds BugReport and runs it under mono as the README starts it, against stubs/logreport.py.
cd "$(dirname "$0")/.." && dotnet build src -c Release || exit 1
exe=$PWD/src/bin/Release/net48/BugReport.exe stub=$PWD/stubs/logreport.py
free() { python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])'; }
port=$(free) dead=$(free) pass=0 fail=0
cd "$(mktemp -d)" && mkdir Logs
python3 "$stub" $port posted.json 2> /dev/null & trap "kill $!" EXIT
sleep 1
run() { MONO_IOMAP=all http_proxy=http://127.0.0.1:${2:-$port} mono "$exe" $1; }
check() { if eval "$2"; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL: $1"; fi; }

printf 'first line\nsecond line\n' > Logs/app.log
run app.log
python3 -c "import json; exit(json.load(open('posted.json')) != dict(classify='HTE', level='0', name='not', data=open('Logs/app.log').read()))"; rc=$?
check 'a log is posted as JSON and its copy deleted' '[ $rc = 0 ] && [ -f Logs/app.log ] && [ ! -e Logs/app.log.bak ]'

rm posted.json; : > Logs/empty.log
run empty.log
check 'an empty log is not posted and its copy stays' '[ -e Logs/empty.log.bak ] && [ ! -e posted.json ]'

run && run none.log; rc=$?
check 'no argument or no such log does nothing' '[ $rc = 0 ] && [ ! -e posted.json ]'

echo text > Logs/down.log
run down.log $dead 2> /dev/null; rc=$?
check 'an unreachable server fails the run and keeps the copy' '[ $rc != 0 ] && [ -e Logs/down.log.bak ]'

echo "$pass passed, $fail failed"
[ $fail = 0 ]
