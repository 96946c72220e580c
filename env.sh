# Environment for the programs and the tests; source it from the repository root: . ./env.sh
# Russian ANSI code page as Encoding.Default (FdbConvert needs 1251): the locale .ci/setup builds.
export LANG=ru_RU.windows-1251
# FirebirdClient's Embedded mode loads libfbembed.so, the link .ci/setup makes to libfbclient.so.2.
export LD_LIBRARY_PATH=/usr/local/lib/fbembed${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}
# The dotnet CLI would follow LANG into Russian; .ci/run reads its English summary line.
export DOTNET_CLI_UI_LANGUAGE=en
# MACManager's GrantDBMSRLS runs sqlplus: the stand-in in stubs/ comes first on PATH.
export PATH="$(cd "$(dirname "${BASH_SOURCE:-$0}")" && pwd)/stubs:$PATH"
# Mono's default (preemptive) thread suspension interrupts system calls with signals and can leave
# errno at EINTR; Firebird 3.0.11's embedded engine then loops forever opening its shared memory
# files (seen on detach after an import). Cooperative suspension sends no such signals.
export MONO_THREADS_SUSPEND=coop
