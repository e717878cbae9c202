#!/bin/sh
# Stand-in for the data collector's download program (a device): copies what the collector
# holds ($KOLEKTOR_ZRODLO, by default stubs/kolektor.txt) into the file given as its argument.
cp "${KOLEKTOR_ZRODLO:-$(dirname "$0")/kolektor.txt}" "$1"
