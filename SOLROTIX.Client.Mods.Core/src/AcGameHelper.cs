/*
 * Finds the two Assetto Corsa folders: the per-user documents folder, and the game install folder
 * under a given Steam path. The install lookup falls back to the default Steam library location,
 * logs any exception, and returns null when neither way finds the game.
 */
using System;
using System.IO;
using SOLROTIX.Client.Core;
using SOLROTIX.SteamClient.Helper;

namespace SOLROTIX.Client.Mods.Core
{
    public class AcGameHelper
    {
        readonly ILogger _logger;

        public AcGameHelper(ILogger logger)
        {
            _logger = logger;
        }

        public string GetMyAssettoCorsaFolderPath()
        {
            // Returned without checking that the folder exists.
            return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "Assetto Corsa");
        }

        public string FindAssettoCorsaPath(string steamPath)
        {
            try
            {
                var steamHelper = new SteamHelper(_logger);
                // Steam's app info is tried first; its folder path wins when non-empty.
                var info = steamHelper.GetAppInfo(SteamHelper.AppId_AssettoCorsa, steamPath);
                if (info != null && !string.IsNullOrEmpty(info.FolderPath))
                    return info.FolderPath;

                // Alternative attempt without reading config
                var path = Path.Combine(steamPath, "steamapps", "common", "assettocorsa", "acs.exe");
                // When found, this returns the folder holding acs.exe, e.g.
                // <steamPath>/steamapps/common/assettocorsa.
                if (File.Exists(path))
                    return Path.GetDirectoryName(path);
            }
            catch (Exception exc)
            {
                _logger.Error("Libraryfolders.vdf read failed", exc);
            }
            // Callers must handle null; it covers both "not found" and a lookup that threw.
            return null;
        }
    }
}
