MCS = mcs -nologo -warnaserror
MODULE = $(shell find src -name '*.cs')

all: build/UnityEngine.dll build/UnityEngine.TuanjieGIModule.dll build/engine build/Example.exe build/Tests.dll

build/UnityEngine.dll: stubs/UnityEngine.cs
	mkdir -p build
	$(MCS) -target:library -out:$@ $<

build/UnityEngine.TuanjieGIModule.dll: $(MODULE) build/UnityEngine.dll
	$(MCS) -target:library -r:build/UnityEngine.dll -out:$@ $(MODULE)

build/engine: stubs/engine.c
	mkdir -p build
	gcc -std=gnu11 -Wall -Werror -o $@ $< $(shell pkg-config --cflags --libs mono-2)

build/Example.exe: example/Example.cs build/UnityEngine.TuanjieGIModule.dll
	$(MCS) -r:build/UnityEngine.dll -r:build/UnityEngine.TuanjieGIModule.dll -out:$@ $<

build/Tests.dll: $(wildcard tests/*.cs) build/UnityEngine.TuanjieGIModule.dll
	$(MCS) -target:library -r:build/UnityEngine.dll -r:build/UnityEngine.TuanjieGIModule.dll \
		-r:/usr/lib/cli/nunit.framework-2.6.3/nunit.framework.dll -out:$@ $(wildcard tests/*.cs)

test: all
	build/engine /usr/lib/nunit/nunit-console.exe build/Tests.dll -nologo -noresult

run: all
	build/engine build/Example.exe

clean:
	rm -rf build

.PHONY: all test run clean
