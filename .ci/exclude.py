#!/usr/bin/env python3
"""Recomputes the src files left out of the build: starts from the files listed in
src/Assembly-CSharp.csproj (or from none with --all), builds, and leaves out each file that
the compiler names in an error, until the build passes. Prints the files it left out.
With --reasons, prints each left-out file with the first error that left it out, for README.md."""
import re, subprocess, sys, os

top = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
proj = os.path.join(top, "src", "Assembly-CSharp.csproj")
START, END = "<!-- excluded: start -->", "<!-- excluded: end -->"


def read():
    text = open(proj).read()
    body = text[text.index(START) + len(START):text.index(END)]
    return text, re.findall(r'<Compile Remove="([^"]+)"', body)


def write(files):
    text, _ = read()
    body = "".join(f'\n    <Compile Remove="{f}" />' for f in sorted(set(files)))
    text = text[:text.index(START) + len(START)] + body + "\n    " + text[text.index(END):]
    open(proj, "w").write(text)


reasons = {}


def build():
    r = subprocess.run(["dotnet", "build", proj, "-nologo", "-v", "q", "-clp:NoSummary"], capture_output=True, text=True)
    bad = set()
    for m in re.finditer(r"^(.*?\.cs)\(\d+,\d+\): error CS\d+: (.*?)(?: \[.*)?$", r.stdout, re.M):
        p = os.path.relpath(m.group(1).strip(), os.path.join(top, "src"))
        if not p.startswith(".."):
            p = p.replace("\\", "/")
            bad.add(p)
            reasons.setdefault(p, m.group(2).strip())
    if r.returncode != 0 and not bad:
        print(r.stdout[-3000:])
        sys.exit("build failed outside src")
    return bad


files = [] if "--all" in sys.argv else read()[1]
write(files)
while True:
    bad = build()
    if not bad:
        break
    files += sorted(bad)
    print(f"leaving out {len(bad)} more ({len(files)} in all)", flush=True)
    write(files)
print(f"{len(files)} files left out")
if "--reasons" in sys.argv:
    for f in sorted(files):
        print(f"- `src/{f}`: {reasons.get(f, '')}")
