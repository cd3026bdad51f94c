#!/bin/bash
# Installs the Debian packages the build, the tests and the program need (when missing).
set -e
missing=""
for p in mono-complete xvfb; do
    dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
fi
