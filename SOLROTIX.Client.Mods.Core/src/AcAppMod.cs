/*
 * Checks and installs an Assetto Corsa Python app mod. The app counts as installed when its folder
 * under apps/python exists in the game folder and any given checksums match. It counts as enabled
 * when python.ini in the documents cfg folder has ACTIVE=1 in the app's upper-cased section.
 * Install runs both checks again and discards their messages. It downloads and extracts the
 * package only when the installed check fails, then writes the enable flag only when the enabled
 * check fails.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using SOLROTIX.Client.Core;
using SOLROTIX.Client.Core.Dtos;
using SOLROTIX.Client.Core.Exceptions;

namespace SOLROTIX.Client.Mods.Core
{
    internal class AcAppMod
    {
        /// <summary>
        /// Stops at the first failed check, so a missing app reports only its install problem and
        /// not the enabled state as well; nothing is awaited, so it completes synchronously.
        /// </summary>
        public static async Task<bool> Verify(GameModDto mod, Action<string> errorMessage, ModContext context)
        {
            if (!IsAppInstalled(mod, errorMessage, context))
                return false;

            if (!IsAppEnabled(mod, errorMessage, context))
                return false;

            return true;
        }

        public static async Task Install(GameModDto mod, ModContext context)
        {
            // Extraction runs before enabling, and enabling is attempted even when the app was
            // already installed.
            if (!IsAppInstalled(mod, (e) => { }, context))
                await InstallApp(mod, context);

            if (!IsAppEnabled(mod, (e) => { }, context))
                EnableApp(mod.GetData().GameName, context);
        }

        private static async Task InstallApp(GameModDto mod, ModContext context)
        {
            var modHelper = new ModHelper(context.Settings, context.Logger, context.UserInteractionService);

            var packageFile = await modHelper.DownloadMod(mod, context.ProgressReport, context.CancellationToken);

            var assettoFolder = context.Settings.AssettoPath;

            context.Logger.Info("Installing downloaded mod " + Newtonsoft.Json.JsonConvert.SerializeObject(mod) + " to " + assettoFolder);

            // Every zip entry passes through ExtractFilterEntries, so only files under
            // apps/python/ or content/gui/ reach the game folder.
            await PackageExtractHelper.ExtractZipWithProgress(packageFile, assettoFolder, context.ProgressReport, false, context.CancellationToken, ExtractFilterEntries);
        }

        private static void EnableApp(string name, ModContext context)
        {
            var pyIniPath = Path.Combine(context.Settings.MyAssettoPath, "cfg", "python.ini");
            var pyIni = new IniFile(pyIniPath);
            // A missing python.ini is never created here; the method only logs, and if
            // SaveIfChanged returns false nothing is logged.
            if (pyIni.ReadIfExists())
            {
                // Same section naming as IsAppEnabled, e.g. "MyApp" becomes section "MYAPP".
                var section = name.ToUpper();
                if (pyIni.GetValue(section, "ACTIVE") != "1")
                {
                    pyIni.SetValue(section, "ACTIVE", "1");
                    if (pyIni.SaveIfChanged())
                    {
                        context.Logger.Debug("Enabled assetto corsa python app '" + name + "' in " + pyIniPath);
                        return;
                    }
                }
                else
                {
                    context.Logger.Debug("Assetto corsa python app '" + name + "' in " + pyIniPath + " is already enabled.");
                    return;
                }
            }
            else
            {
                context.Logger.Debug("Assetto corsa python app config " + pyIniPath + " not found, could not enable app");
            }
        }

        private static bool IsAppEnabled(GameModDto mod, Action<string> errorMessage, ModContext context)
        {
            var data = mod.GetData();                       

            var pyIni = new IniFile(Path.Combine(context.Settings.MyAssettoPath, "cfg", "python.ini"));
            var section = data.GameName.ToUpper();            
            // A missing python.ini counts as not enabled, as does any ACTIVE value other than
            // exactly "1".
            if (!pyIni.ReadIfExists() || pyIni.GetValue(section, "ACTIVE") != "1")
            {
                // errorMessage is called directly here, so callers must pass a non-null callback,
                // unlike IsAppInstalled which uses ?.Invoke.
                errorMessage("AC app '" + data.GameName + "' is not enabled. Will be enabled on install.");                
                return false;
            }

            return true;
        }


        private static bool IsAppInstalled(GameModDto mod, Action<string> errorMessage, ModContext context)
        {
            var data = mod.GetData();

            var appPath = Path.Combine(context.Settings.AssettoPath, "apps", "python", data.GameName);
            if (!Directory.Exists(appPath))
            {
                errorMessage?.Invoke("App directory \"" + appPath + "\" is missing");
                return false;
            }

            // Checksum paths are resolved against the game folder; a null Checksums skips the
            // check.
            if (mod.Checksums != null && !ModChecksumHelper.CheckChecksums(mod.Checksums, context.Settings.AssettoPath, errorMessage))
                return false;

            return true;
        }

        // We're not allowing to install everything, most importantly any executable files, or root DLL, INI or JSON files, for simplicity only installing the GUI files
        private static bool ExtractFilterEntries(string entryPath)
        {            
            if (!PackageExtractHelper.DefaultExtractFilterEntries(entryPath))
                return false;

            // Example: "Apps\Python\MyApp\main.py" becomes "apps/python/myapp/main.py" and passes,
            // while a root "MyApp.exe" is rejected.
            var path = entryPath.Replace('\\', '/').ToLower().Trim();
            if (!path.StartsWith("apps/python/") && !path.StartsWith("content/gui/"))
                return false;

            return true;
        }
    }
}
