# Environment for the programs and the tests; source it from the repository root: . ./env.sh
export MONO_IOMAP=all
