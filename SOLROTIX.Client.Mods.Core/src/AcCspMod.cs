/*
 * Checks that Custom Shaders Patch is present, recent enough and not switched off. It reads the
 * version resource of dwrite.dll in the game folder and the ENABLED flag from two general.ini
 * files. Each failed check reports one message and returns false.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using SOLROTIX.Client.Core;
using SOLROTIX.Client.Core.Dtos;

namespace SOLROTIX.Client.Mods.Core
{
    internal class AcCspMod
    {
        public static async Task<bool> Verify(GameModDto mod, Action<string> errorMessage, ModContext context)
        {
            var data = mod.GetData();

            var dWrite = Path.Combine(context.Settings.AssettoPath, "dwrite.dll");
            if (!File.Exists(dWrite))
            {
                errorMessage("Assetto Corsa installation invalid, Please check Assetto Corsa folder in SOLROTIX app settings");
                return false;
            }

            var versionInfo = FileVersionInfo.GetVersionInfo(dWrite);
            // The comparison ignores case; a null description becomes an empty string and fails.
            if (!(versionInfo.FileDescription ?? string.Empty).ToLower().StartsWith("custom shaders patch"))
            {
                errorMessage("Custom Shaders Patch is not installed. Minimum version " + data.CspMinVersion + " is required. See FAQ for more information.");
                return false;
            }

            // A null CspMinVersion falls back to "0.1.60", and an unparsable file version also
            // fails; e.g. file version "0.1.79" against "0.1.60" passes.
            if (!(Version.TryParse(versionInfo.FileVersion, out var version) && Version.TryParse(data.CspMinVersion ?? "0.1.60", out var minVersion) && version >= minVersion))
            {
                errorMessage("Custom shaders patch minimum version " + data.CspMinVersion + " is required. See FAQ for more information.");
                return false;
            }

            var iniMy = new IniFile(Path.Combine(context.Settings.MyAssettoPath, "cfg", "extension", "general.ini"));
            var iniLocal = new IniFile(Path.Combine(context.Settings.AssettoPath, "extension", "config", "general.ini"));

            var enabledMy = iniMy.ReadIfExists() ? iniMy.GetValue("BASIC", "ENABLED") : null;
            var enabledLocal = iniLocal.ReadIfExists() ? iniLocal.GetValue("BASIC", "ENABLED") : null;

            // ENABLED=1 in the documents file wins over everything else; otherwise a "0" in either
            // file fails. E.g. documents file missing and local "0" fails, but documents "1" with
            // local "0" passes, and both missing passes.
            if (enabledMy != "1")
            {
                if (enabledMy == "0" || enabledLocal == "0")
                {
                    errorMessage("Please enable Custom Shaders Patch. See FAQ for more information.");
                    return false;
                }
            }
            return true;
        }
    }
}
