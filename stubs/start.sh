#!/usr/bin/env bash
# Starts the program on this machine's stand-ins (see README): SQL Server on 127.0.0.1:14330, the
# management service and B2 on 127.0.0.1:5080, the CyviRel service's queue, the cmd.exe/sc.exe
# scripts first on PATH, and a display. The stand-ins keep their state in .run/.
set -e
cd "$(dirname "$0")/.."
ROOT=$PWD
RUN=$ROOT/.run
BIN=$ROOT/AtualizadorForm/bin/Debug/net48
mkdir -p "$RUN"
dotnet build AtualizadorNorthwind.slnx -nologo -v q

# The program's setting that points it at the stand-ins (the code's URLs stay the defaults).
cat > "$BIN/Settings.config" <<XML
<appSettings>
  <add key="ApiUrl" value="http://127.0.0.1:5080" />
  <add key="ApiVersionUrl" value="http://127.0.0.1:5080" />
  <add key="B2Url" value="http://127.0.0.1:5080" />
</appSettings>
XML

export PATH=$ROOT/stubs/bin:$PATH MONO_IOMAP=all STUBS_STATE=$RUN/stubs
trap 'kill $(jobs -p) 2>/dev/null' EXIT
mono stubs/SqlServer/bin/Debug/net48/SqlServerStandIn.exe --port 14330 --data "$RUN/sql" > "$RUN/sql.log" 2>&1 &
mono stubs/ManagementApi/bin/Debug/net48/ManagementApiStandIn.exe --port 5080 --state "$RUN/api/state.json" > "$RUN/api.log" 2>&1 &
mono stubs/CyviRelService/bin/Debug/net48/CyviRelServiceStandIn.exe "$BIN" > "$RUN/cyvirel.log" 2>&1 &
for port in 14330 5080; do
  until (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null; do sleep 0.5; done
done
if [ -z "${DISPLAY:-}" ]; then
  n=99
  while [ -e /tmp/.X$n-lock ]; do n=$((n + 1)); done
  Xvfb :$n -screen 0 1280x800x24 > /dev/null 2>&1 &
  export DISPLAY=:$n
  until [ -e /tmp/.X11-unix/X$n ]; do sleep 0.5; done
  echo "display $DISPLAY"
fi
mono "$BIN/AtualizadorForm.exe"
