#!/usr/bin/env bash
# 启动 G91 驱动及它在这里需要的替身：厂商服务器（127.0.0.1:8091）与 G91 鼠标（G91_MOUSE，默认 attached）。
# 没有桌面（DISPLAY 未设置）时，在 Xvfb :91 上启动，并用 trayer 提供托盘。
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$root/G91.sln" -nologo -v q
pids=
trap 'kill $pids 2>/dev/null' EXIT
if [ -z "${DISPLAY:-}" ]; then
  export DISPLAY=:91
  Xvfb :91 -screen 0 1280x1024x24 & pids="$pids $!"
  sleep 1
  trayer --edge top --align right --widthtype pixel --width 100 --heighttype pixel --height 32 & pids="$pids $!"
fi
mono "$root/stubs/VendorServers/bin/Debug/VendorServers.exe" 8091 & pids="$pids $!"
cd "$root/G91/src/G91/bin/Debug"
G91_MOUSE=${G91_MOUSE:-attached} MONO_IOMAP=all mono G91.exe
