/*
 * Finds the Steam install folder from the registry, lists its library folders from
 * libraryfolders.vdf, and reads an app's appmanifest file to build a SteamAppInfo with install
 * folder and DLC ids. Methods that take an optional steamPath use FindSteamInstallPath when it is
 * null. GetLastUsedGuid reads config/loginusers.vdf through SteamLoginUsersFile, picks the most
 * recent account, and logs any failure instead of throwing. Static methods read per-app and
 * ActiveProcess values under the Steam registry key and treat any value above zero as set.
 */
using Gameloop.Vdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SOLROTIX.Client.Core;

namespace SOLROTIX.SteamClient.Helper
{
    public class SteamHelper
    {
        // https://steamdb.info/app/244210/info/ - Assetto Corsa
        public const int AppId_AssettoCorsa = 244210;
        public const int AppId_AssettoCorsaCompetizione = 805550;

        private readonly ILogger _logger;

        public SteamHelper(ILogger logger)
        {
            _logger = logger;
        }

        public string FindSteamInstallPath()
        {
            // Turns every backslash into a slash and then every slash into the platform separator,
            // so "a/b\c" ends up with one kind of separator; a missing registry value stays null
            // through the chain.
            var installPath = RegistryHelper.ReadRegistryValue("Software\\Valve\\Steam", "SteamExe")?
                .Replace('\\', '/') // fix mixed path separators
                .Replace('/', Path.DirectorySeparatorChar);
            
            // Drops the executable name to keep its folder; null in gives null out.
            installPath = Path.GetDirectoryName(installPath);

            // GetFullPath normalizes the folder into an absolute path.
            installPath = installPath != null
                ? Path.GetFullPath(installPath)
                : null;

            return installPath;
        }

        public SteamAppInfo GetAppInfo(int appId, string steamPath = null)
        {
            steamPath = steamPath ?? FindSteamInstallPath();
            
            // Libraries are searched in the order FindLibraryAppFolders yields them and the first
            // one holding the manifest wins; null is returned if none does.
            foreach (var libraryFolder in FindLibraryAppFolders(steamPath))
            {
                // Each steam library folder contains an appmanifest file for each installed application
                var appManifestFile = Path.Combine(libraryFolder, $"appmanifest_{appId}.acf");
                if (File.Exists(appManifestFile))
                {
                    var appManifest = VdfConvert.Deserialize(File.ReadAllText(appManifestFile));

                    // Installation dir relative to "steamapps/common"
                    var installDir = appManifest.GetPropertyValue<string>("installdir");
                    
                    // Read all installed dlcs that are listed in InstalledDepots section
                    var dlcs = new List<int>();
                    // The key match is case-insensitive; depots stays null when the manifest has
                    // no InstalledDepots section.
                    var depots = appManifest.GetProperty("InstalledDepots")?.Value.Children();
                    if (depots != null)
                    {
                        foreach (var depot in depots)
                        {
                            // A depot with no dlcappid key, or one whose value is not a plain
                            // value, gives null here and is skipped.
                            var dlcAppId = depot.GetPropertyValue<string>("dlcappid");
                            // Steam may write an empty string instead of a dlc app id, so we check for an empty dlcappid
                            if (!string.IsNullOrEmpty(dlcAppId) && dlcAppId.All(char.IsDigit))
                            {
                                dlcs.Add(int.Parse(dlcAppId));
                            }
                        }
                    }

                    // FolderPath is the library's steamapps folder plus "common" plus installdir.
                    return new SteamAppInfo
                    {
                        AppId = appId,
                        FolderPath = Path.Combine(libraryFolder, "common", installDir),
                        InstalledDlcAppIds = dlcs.ToArray()
                    };
                }
            }
            
            return null;
        }

        /// <summary>
        /// Steam can be installed to multiple library locations. This function returns a list of all library folders. Usually there will just be one steamapps folder.
        /// </summary>
        public IEnumerable<string> FindLibraryAppFolders(string steamPath = null)
        {
            // The iterator is lazy, so even this fallback lookup only runs when enumeration
            // starts.
            steamPath = steamPath ?? FindSteamInstallPath();
            
            // Default install folder
            yield return Path.Combine(steamPath, "steamapps");

            // Read library folders from steam/steamapps/libraryfolders.vdf file
            var libraryFoldersFile = Path.Combine(steamPath, "steamapps", "libraryfolders.vdf");
            if (File.Exists(libraryFoldersFile))
            {
                _logger.Debug("Searching for steam libraries in libraryfolders.vdf");
                var libraryFoldersVdf = File.ReadAllText(libraryFoldersFile);

                foreach (var folder in ParseLibraryFolders(libraryFoldersVdf))
                {
                    var steamappsFolder = Path.Combine(folder, "steamapps");
                    // Listed libraries are yielded only if their steamapps subfolder exists.
                    if (Directory.Exists(steamappsFolder))
                    {
                        yield return Path.Combine(steamappsFolder);
                    }
                }
            }
        }

        public IEnumerable<string> ParseLibraryFolders(string libraryFoldersVdfContent)
        {
            var data = VdfConvert.Deserialize(libraryFoldersVdfContent);

            // Keys are read as "1", "2", ... and the loop ends at the first index with no usable
            // path, so with keys 1, 2 and 4 only the first two are returned and a key "0" is never
            // read.
            for (var i = 1;; i++)
            {
                // In the older layout the key holds the path string directly; when it holds an
                // object instead, this returns null because the value is not a plain value.
                var path = data.GetPropertyValue<string>(i.ToString());
                
                // Fallback to new libraryfolders.vdf format
                if (string.IsNullOrEmpty(path))
                {
                    // In the newer layout each numbered key holds an object whose "path" child is
                    // the folder.
                    path = data.GetProperty(i.ToString())?.Value.GetPropertyValue<string>("path");
                    if (string.IsNullOrEmpty(path))
                    {
                        break;
                    }
                }

                yield return Path.Combine(path);
            }
        }

        public string GetLastUsedGuid(string steamPath = null)
        {
            try
            {
                // Any exception, including a missing loginusers.vdf, is logged and turns into a
                // null result.
                return SteamLoginUsersFile.FromSteamFolder(steamPath ?? FindSteamInstallPath()).GetMostRecentSteamId();
            }
            catch (Exception ex)
            {
                _logger.Error("Get last Guid failed", ex);
            }

            return null;
        }

        public static bool IsSteamRunning()
        {
            // A pid of zero or below counts as Steam not running.
            var pid = RegistryHelper.ReadRegistryIntValue("Software\\Valve\\Steam\\ActiveProcess", "pid");
            return pid > 0;
        }

        public static bool IsAppRunning(int appid)
        {
            var s = RegistryHelper.ReadRegistryIntValue($"Software\\Valve\\Steam\\Apps\\{appid}", "Running");
            return s > 0;
        }

        public static bool IsAppUpdating(int appid)
        {
            var s = RegistryHelper.ReadRegistryIntValue($"Software\\Valve\\Steam\\Apps\\{appid}", "Updating");
            return s > 0;
        }

        public static bool IsAppInstalled(int appid)
        {
            var s = RegistryHelper.ReadRegistryIntValue($"Software\\Valve\\Steam\\Apps\\{appid}", "Installed");
            return s > 0;
        }

        public static bool IsSteamLoggedIn()
        {
            // An ActiveUser of zero or below counts as nobody logged in.
            var activeUser = RegistryHelper.ReadRegistryIntValue("Software\\Valve\\Steam\\ActiveProcess", "ActiveUser");
            return activeUser > 0;
        }
    }

    /// <summary>
    /// Holds the raw loginusers.vdf text; parsing waits until GetMostRecentSteamId. Instances come
    /// from FromSteamFolder, which throws if the file is missing, or FromContent.
    /// </summary>
    class SteamLoginUsersFile
    {
        private readonly string _content;

        protected SteamLoginUsersFile(string content)
        {
            _content = content;
        }

        public static SteamLoginUsersFile FromSteamFolder(string steamPath)
        {
            var loginUsersFile = Path.Combine(steamPath, "config", "loginusers.vdf");
            if (!File.Exists(loginUsersFile))
                throw new Exception("Steam loginusers.vdf file does not exist in " + loginUsersFile);
            var fileContent = File.ReadAllText(loginUsersFile);
            return new SteamLoginUsersFile(fileContent);
        }

        public static SteamLoginUsersFile FromContent(string content)
        {
            return new SteamLoginUsersFile(content);
        }

        public string GetMostRecentSteamId()
        {
            // Each child of the root is one account keyed by its steam id; a missing or
            // non-numeric mostrecent or timestamp becomes 0.
            var logins = VdfConvert.Deserialize(_content).Value.Children<Gameloop.Vdf.Linq.VProperty>().Select(x => new {
                steamid = x.Key,
                mostrecent = ParseIntOrZero(x.GetPropertyValue<string>("mostrecent") ?? ""),
                timestamp = ParseIntOrZero(x.GetPropertyValue<string>("timestamp") ?? "")
            }).ToList();

            // Picks the first account with mostrecent above 0, else the highest positive
            // timestamp, else the first account; with A (timestamp 100) and B (timestamp 200) B
            // wins, but A wins if its mostrecent is 1. An empty file yields null.
            var newest = logins.FirstOrDefault(x => x.mostrecent > 0)
                ?? logins.Where(x => x.timestamp > 0).OrderByDescending(x => x.timestamp).FirstOrDefault()
                ?? logins.FirstOrDefault();

            return newest?.steamid;
        }

        internal static int ParseIntOrZero(string s)
        {
            int result;
            // Null, empty, non-numeric and out-of-range input all give 0.
            return int.TryParse(s, out result) ? result : 0;
        }
    }
}
