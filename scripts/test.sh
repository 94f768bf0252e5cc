#!/usr/bin/env bash
# Builds the solution and runs its tests.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build PDVMobile.sln
dotnet test PDVMobile.sln --no-build
