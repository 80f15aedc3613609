# Builds PinSelect with the stand-ins in stubs/ and runs the tests (make test), or starts it on
# the stand-in cabinet (make run, make edit). The display comes from DISPLAY.
export LD_LIBRARY_PATH := $(CURDIR)/stubs
export MONO_IOMAP := all
export WINMM_LOG ?= $(CURDIR)/stubs/winmm.log
export SIMULATOR_LOG ?= $(CURDIR)/stubs/simulator.log
EXE := $(CURDIR)/src/bin/Debug/net48/PinSelect.exe

build: stubs/libkernel32.so stubs/libwinmm.so
	dotnet build src/PinSelect.csproj

stubs/lib%.so: stubs/%.c
	gcc -shared -fPIC -O2 -Wall -o $@ $<

test: build
	dotnet test tests/PinSelect.Tests.csproj

run: build
	cd stubs/cabinet && mono $(EXE)

edit: build
	cd stubs/cabinet && mono $(EXE) /EDIT

.PHONY: build test run edit
