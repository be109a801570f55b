#!/usr/bin/env bash
# Stand-in for the update server: builds the stand-ins into stubs/out/
# (libkernel32.so, articleore.exe, articleorePortable.zip, version.txt) and serves that folder.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8765}
rm -rf out && mkdir -p out/new/data
gcc -shared -fPIC -o out/libkernel32.so kernel32.c
mcs -out:out/new/articleore.exe articleore.cs
echo "new version data" > out/new/data/readme.txt
(cd out/new && python3 -m zipfile -c ../articleorePortable.zip articleore.exe data)
rm -rf out/new
printf '2.0\nnew version\nhttp://127.0.0.1:%s/articleorePortable.zip\n' "$PORT" > out/version.txt
exec python3 -m http.server "$PORT" --bind 127.0.0.1 --directory out
