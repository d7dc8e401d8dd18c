#!/usr/bin/env bash
# Stand-ins for Steam and the game (host programs this machine lacks): lays out a Steam folder with
# the native steam.exe and acs.exe stand-ins, Steam's VDF files and the game's cfg folder, the
# game's documents folder, and writes the registry values Steam keeps (Mono: ~/.mono/registry).
# usage: bash stubs/steam-standin.sh [STEAM_DIR]   (default ~/SteamStandIn; run after the build)
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
steam=$(realpath -m "${1:-$HOME/SteamStandIn}")
natives="$here/../SOLROTIX.Client.App/bin/Debug/net48/native"
game="$steam/steamapps/common/assettocorsa"

mkdir -p "$steam/config" "$game/system/cfg" "$game/apps/python" "$game/content/cars" "$HOME/Assetto Corsa/cfg"
cp "$natives/steam.exe" "$steam/steam.exe"
cp "$natives/acs.exe" "$game/acs.exe"
[ -f "$game/system/cfg/assetto_corsa.ini" ] || printf '[LOG]\nSUPPRESS=1\n' > "$game/system/cfg/assetto_corsa.ini"
[ -f "$HOME/Assetto Corsa/cfg/python.ini" ] || printf '[SETTINGS]\nENABLE_DEV_APPS=0\n' > "$HOME/Assetto Corsa/cfg/python.ini"

cat > "$steam/config/loginusers.vdf" <<VDF
"users"
{
	"76561198000000001"
	{
		"AccountName"		"standin"
		"PersonaName"		"Stand-in Driver"
		"MostRecent"		"1"
		"Timestamp"		"$(date +%s)"
	}
}
VDF
cat > "$steam/steamapps/libraryfolders.vdf" <<VDF
"libraryfolders"
{
	"0"
	{
		"path"		"$steam"
		"apps"
		{
			"244210"		"0"
		}
	}
}
VDF
cat > "$steam/steamapps/appmanifest_244210.acf" <<VDF
"AppState"
{
	"appid"		"244210"
	"name"		"Assetto Corsa"
	"installdir"		"assettocorsa"
	"InstalledDepots"
	{
		"244211"
		{
			"manifest"		"1"
			"size"		"1"
		}
	}
}
VDF

mono "$here/StandIns/bin/Debug/net48/StandIns.exe" steam-registry "$steam"
echo "Steam stand-in in $steam"
