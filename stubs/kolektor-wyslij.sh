#!/bin/sh
# Stand-in for the data collector's upload program (a device): copies the file given as its
# argument to what the collector holds ($KOLEKTOR_CEL, by default kolektor-urzadzenie.txt here).
cp "$1" "${KOLEKTOR_CEL:-$(dirname "$0")/kolektor-urzadzenie.txt}"
