#!/bin/sh
# Stand-in for the scale's program (a device): copies the file given as its argument to what
# the scale holds ($WAGA_CEL, by default waga-urzadzenie.txt here).
cp "$1" "${WAGA_CEL:-$(dirname "$0")/waga-urzadzenie.txt}"
