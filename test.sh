#!/usr/bin/env bash
# 编译并跑全部测试（tests/ 里每个测试文件都用 start.sh 在网站目录的新副本上启动网站）
set -eu
cd "$(dirname "$0")"
dotnet build wang_zhan.csproj -nologo -v q
MONO_IOMAP=all /usr/bin/python3 -m pytest -q tests "$@"
