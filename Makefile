# Builds the library, its native stand-ins and resource libraries, the tests and the example, and runs them
# under Mono through a copy of the mono runtime in each output folder.
CONFIGURATION ?= Debug
NATIVE        := build/native
TEST_OUT      := tests/bin/$(CONFIGURATION)/net48
EXAMPLE_OUT   := example/bin/$(CONFIGURATION)/net48
MONO          := $(shell readlink -f "$$(command -v mono)")
WINDRES       := x86_64-w64-mingw32-windres
LD_PE         := x86_64-w64-mingw32-ld
START_COMMAND := '/K_Mandant:"A1"' '/K_LangKey:"de"' '/K_UserName:"SADMIN"'

.PHONY: all native build test run clean

all: build

native: $(NATIVE)/libkernel32.so $(NATIVE)/res_deU.dll $(NATIVE)/res_enU.dll

$(NATIVE)/libkernel32.so: stubs/kernel32/kernel32.c
	mkdir -p $(NATIVE)
	gcc -Wall -O2 -shared -fPIC -o $@ $<

$(NATIVE)/%.dll: src/Resources/Native/%.rc
	mkdir -p $(NATIVE)
	$(WINDRES) --preprocessor=cat -i $< -o $(NATIVE)/$*.o
	$(LD_PE) --dll -e 0 -o $@ $(NATIVE)/$*.o

build: native
	dotnet build tests/Telbetra.Framework.ApplicationServices.Tests.csproj -c $(CONFIGURATION) -nologo -v q
	dotnet build example/Telbetra.Framework.ApplicationServices.Example.csproj -c $(CONFIGURATION) -nologo -v q
	cp $(MONO) $(TEST_OUT)/mono
	cp $(MONO) $(EXAMPLE_OUT)/mono

test: build
	cd $(TEST_OUT) && xvfb-run -a ./mono xunit.console.exe Telbetra.Framework.ApplicationServices.Tests.dll -noappdomain -noshadow

# Starts the example in a window on the display, or under xvfb-run when there is none.
run: build
	cd $(EXAMPLE_OUT) && export TEMP=$${TEMP:-/tmp} && \
	if [ -n "$$DISPLAY" ]; then ./mono Example.exe $(START_COMMAND); else xvfb-run -a ./mono Example.exe $(START_COMMAND); fi

clean:
	rm -rf build src/bin src/obj tests/bin tests/obj example/bin example/obj
