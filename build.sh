#!/usr/bin/env bash
# Builds the program, its stand-ins and tests.  ./build.sh test  runs the tests;  ./build.sh start  starts the program.
set -e
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xsd >/dev/null || ! command -v xvfb-run >/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete mono-devel xvfb xauth >/dev/null
fi
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q
dotnet build tests/optimaEdi.Tests.csproj -nologo -v q
SQLSRV="dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll"
case "$1" in
test)
    RUNNER=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
    xvfb-run -a -s "-screen 0 1280x1024x24" mono "$RUNNER" tests/bin/Debug/net48/optimaEdi.Tests.dll -noshadow -parallel none
    ;;
start)
    DATA=${DATA:-data}
    PORT=${PORT:-14330}
    if [ ! -d "$DATA" ]; then
        mkdir -p "$DATA"
        $SQLSRV --data "$DATA" --run Firma stubs/Optima/cdn.sql
        $SQLSRV --data "$DATA" --run Firma src/sql/optimaEdi.sql
    fi
    $SQLSRV --port "$PORT" --data "$DATA" &
    trap "kill $!" EXIT
    sleep 2
    export OPTIMA_SQL="127.0.0.1,$PORT" MONO_IOMAP=all
    mono src/bin/Debug/net48/optimaEdi.exe
    ;;
esac
