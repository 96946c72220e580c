#!/bin/sh
# Stand-in for the outside library OracleBaseStructureSaver.dll: builds it from C over libpq
# (Debian's libpq-dev) into bin/libOracleBaseStructureSaver.so, which PortretOracleLibrary.csproj copies
# beside PortretOracleLibrary.dll, where Mono probes for it.
set -e
cd "$(dirname "$0")"
mkdir -p bin
cc -shared -fPIC -O2 -Wall -I"$(pg_config --includedir)" -o bin/libOracleBaseStructureSaver.so \
    OracleBaseStructureSaver.c -lpq
