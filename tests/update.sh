#!/usr/bin/env bash
# End-to-end test: the updater, run as the README's start command does, updates an app folder
# from the stand-in update server and starts the new articleore.exe.
root=$(cd "$(dirname "$0")/.." && pwd)
app=$(mktemp -d)
bash "$root/stubs/serve.sh" > "$app.serve.log" 2>&1 &
server=$!
trap 'kill $server; tmux -L updatetest kill-server 2>/dev/null; rm -rf "$app" "$app.serve.log"' EXIT
for i in $(seq 60); do curl -sf http://127.0.0.1:8765/version.txt > /dev/null && break; sleep 1; done

cp "$root/src/bin/Debug/net48/articleoreUpdater.exe" "$app/"
mkdir "$app/oldsub"
touch "$app/database.db" "$app/settings.ao" "$app/old.txt" "$app/oldsub/old.txt"
tmux -L updatetest new-session -d -x 200 -y 20 "cd '$app' && ARTICLEORE_VERSION_URL=http://127.0.0.1:8765/version.txt LD_PRELOAD=$root/stubs/out/libkernel32.so mono articleoreUpdater.exe; echo \$? > '$app.rc'; tmux -L updatetest wait-for -S updated; sleep 60"
timeout 60 tmux -L updatetest wait-for updated
for i in $(seq 20); do  # articleore.exe may print after the updater has ended
  pane=$(tmux -L updatetest capture-pane -p); [[ "$pane" == *"articleore started"* ]] && break; sleep 0.5
done
echo "$pane"

passed=0 failed=0
check() { if eval "$2"; then passed=$((passed+1)); else failed=$((failed+1)); echo "FAIL: $1"; fi; }
check "updater exits 0" '[ "$(cat "$app.rc" 2>/dev/null)" = 0 ]'
check "new version unpacked" '[ -f "$app/articleore.exe" ] && [ -f "$app/data/readme.txt" ]'
check "kept files stay" '[ -f "$app/database.db" ] && [ -f "$app/settings.ao" ] && [ -f "$app/articleoreUpdater.exe" ]'
check "old files, folder and zip gone" '[ ! -e "$app/old.txt" ] && [ ! -e "$app/oldsub" ] && [ ! -e "$app/articleorePortable.zip" ]'
check "progress reaches 100%" '[[ "$pane" == *"100%"* ]]'
check "articleore started" '[[ "$pane" == *"articleore started"* ]]'
rm -f "$app.rc"
echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
