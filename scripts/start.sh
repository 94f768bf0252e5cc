#!/usr/bin/env bash
# Starts the app in the host, as Android would, with the stand-ins it talks to: the cloud API and
# licence service (stubs/CloudApi) and S3 (moto_server). Commands are read from standard input.
set -euo pipefail
cd "$(dirname "$0")/.."
export PDV_CLOUD_URL="${PDV_CLOUD_URL:-http://127.0.0.1:5080/}" PDV_S3_URL="${PDV_S3_URL:-http://127.0.0.1:5000}"
for p in stubs/CloudApi/CloudApi.csproj stubs/Android/Host/Host.csproj PDVMobile/PDVMobile.csproj; do
  dotnet build -v q -nologo "$p" >/dev/null
done
pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT
if ! curl -s -o /dev/null "$PDV_CLOUD_URL"; then
  dotnet stubs/CloudApi/bin/Debug/net10.0/CloudApi.dll >/tmp/pdvmobile-cloud.log 2>&1 & pids+=($!)
fi
if ! curl -s -o /dev/null "$PDV_S3_URL"; then
  python3 -c "import flask_cors" 2>/dev/null || python3 -m pip install -q flask-cors
  port="${PDV_S3_URL##*:}"
  moto_server -H 127.0.0.1 -p "${port%%/*}" >/tmp/pdvmobile-moto.log 2>&1 & pids+=($!)
fi
for _ in $(seq 50); do curl -s -o /dev/null "$PDV_CLOUD_URL" && break; sleep 0.2; done
dotnet stubs/Android/Host/bin/Debug/net10.0/AndroidHost.dll PDVMobile/bin/Debug/net10.0/PDVMobile.dll
