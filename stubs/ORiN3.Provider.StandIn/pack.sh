#!/usr/bin/env bash
# Stand-in provider (no real ORiN3 provider can be had here): packs it as an unsigned provider package.
# Usage: stubs/ORiN3.Provider.StandIn/pack.sh [output.nupkg]   (default: stubs/ORiN3.Provider.StandIn/bin/ORiN3.Provider.StandIn.1.0.0.nupkg)
# The package (a zip) holds the nuspec at its top and the program with its .orin3providerconfig in lib/net10.0/,
# which is where the engine's installer looks for them.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
out="${1:-$here/bin/ORiN3.Provider.StandIn.1.0.0.nupkg}"
out="$(cd "$(dirname "$out")" 2>/dev/null || mkdir -p "$(dirname "$out")" && cd "$(dirname "$out")" && pwd)/$(basename "$out")"
stage="$(mktemp -d)"
trap 'rm -rf "$stage"' EXIT
dotnet publish "$here/ORiN3.Provider.StandIn.csproj" -c Release -o "$stage/lib/net10.0" -nodeReuse:false >/dev/null
cp "$here/ORiN3.Provider.StandIn.nuspec" "$stage/"
rm -f "$out"
python3 - "$stage" "$out" <<'PY'
import os, sys, zipfile
stage, out = sys.argv[1], sys.argv[2]
with zipfile.ZipFile(out, "w", zipfile.ZIP_DEFLATED) as z:
    for root, _, files in os.walk(stage):
        for name in files:
            path = os.path.join(root, name)
            z.write(path, os.path.relpath(path, stage))
PY
echo "$out"
