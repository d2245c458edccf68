#!/bin/sh
# Builds the program, lays out beside the exe what it looks for at start, and runs it with mono.
set -e
cd "$(dirname "$0")"
dotnet build Program.csproj -nologo -v q
app=bin/Debug/net48
mkdir -p "$app/demucs" "$app/models" "$app/ffmpeg"
cp stubs/demucs "$app/demucs/demucs.exe"
chmod +x "$app/demucs/demucs.exe"
ln -sf "$(command -v ffmpeg)" "$app/ffmpeg/ffmpeg.exe"
exec mono "$app/Program.exe"
