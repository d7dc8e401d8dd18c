/*
 * Fills in missing game paths in the settings. Steam is located first, and its path guides the
 * Assetto Corsa search. The documents folders are set after that. Findings are shown in one
 * dialog, and the return value tells Program whether to store the settings.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;
using SOLROTIX.Client.Core;
using SOLROTIX.Client.Mods.Core;
using SOLROTIX.SteamClient.Helper;

namespace SOLROTIX.Client.App
{
    public static class SettingsDetector
    {
        public static bool DetectSettings(SettingsModel settings)
        {
            var stuffDetected = false;

            var stringBuilder = new StringBuilder();

            var steamPath = settings.SteamPath;
            // A stored path is kept only if steam.exe exists in it. Otherwise steamPath takes
            // whatever the search returns, even when that is empty.
            if (string.IsNullOrWhiteSpace(steamPath) || !File.Exists(Path.Combine(steamPath, "steam.exe")))
            {
                var steamHelper = new SteamHelper(Logger.Current);
                steamPath = steamHelper.FindSteamInstallPath();
                if (!string.IsNullOrWhiteSpace(steamPath))
                {
                    settings.SteamPath = steamPath;
                    stuffDetected = true;

                    stringBuilder.Append("Found Steam in " + steamPath + "\r\n");
                }
                else
                {
                    stringBuilder.Append("Cannot find Steam, is it installed?");
                }
            }

            var assettoHelper = new AcGameHelper(Logger.Current);

            // The game is searched only when no path is stored yet, and only when Steam was found.
            if (!string.IsNullOrEmpty(steamPath) && string.IsNullOrWhiteSpace(settings.AssettoPath))
            {
                var assettoPath = assettoHelper.FindAssettoCorsaPath(steamPath);
                if (!string.IsNullOrEmpty(assettoPath))
                {

                    settings.AssettoPath = assettoPath;
                    stuffDetected = true;

                    stringBuilder.Append("Found Assetto Corsa in " + assettoPath + "\r\n");
                }
            }

            // This needs a game path and overwrites any differing stored folder. It adds no
            // message, so it can make the method return true without a dialog.
            if (!string.IsNullOrEmpty(settings.AssettoPath) && assettoHelper.GetMyAssettoCorsaFolderPath() != settings.MyAssettoPath)
            {
                settings.MyAssettoPath = assettoHelper.GetMyAssettoCorsaFolderPath();
                stuffDetected = true;
            }

            var accHelper = new AccGameHelper();
            var accPath = accHelper.GetMyDocumentsPath();
            // Unlike the folder above, this path is filled only when empty and is never
            // overwritten.
            if (!string.IsNullOrEmpty(accPath) && string.IsNullOrEmpty(settings.MyAccPath))
            {
                settings.MyAccPath = accPath;
                stuffDetected = true;

                stringBuilder.Append("Found Assetto Corsa Competizione documents path in " + settings.MyAccPath + "\r\n");
            }

            if (!string.IsNullOrWhiteSpace(stringBuilder.ToString()))
            {
                MessageBox.Show(stringBuilder.ToString(), "SOLROTIX Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            return stuffDetected;
        }
    }
}
