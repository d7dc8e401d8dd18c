/*
 * Checks a remote text feed for a newer build, downloads it to the temp folder, and then either
 * runs it, swaps it in for the running executable, or copies it into a per-user app folder. The
 * calls must come in order: FetchLatestVersion fills the filename, download address and suggested
 * ports, DownloadNewVersion reads them and records the downloaded path, and RunInstaller,
 * UpdateSelf and Install act on that path. The class also locates Steam and the Assetto Corsa
 * folder through the registry.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;

namespace SOLROTIX.Client.App
{
    class SelfUpdater
    {
        private static HttpClient _httpClient;
        // SOLROTIX_UPDATER_URL points the update feed elsewhere, e.g. at a local stand-in.
        private string _updaterUrl = Environment.GetEnvironmentVariable("SOLROTIX_UPDATER_URL") ?? "https://updates.example/client-app";
        /// <summary>
        /// Empty until FetchLatestVersion reads the feed's third line.
        /// </summary>
        public int[] WebSuggestedApiPorts = new int[0];

        private string _lastFilename;
        private string _lastUrl;
        public string _downloadedVersionFile;

        public bool AreWeLatestVersion(string latestVersion)
        {
            string self = GetSelfVersion();
            if (Version.TryParse(self, out var s) && Version.TryParse(latestVersion, out var v))
            {
                return v <= s;
            }
            return latestVersion == self;
        }

        public string GetInstalledPath()
        {
            return Assembly.GetExecutingAssembly().Location;
        }

        /// <summary>
        /// Returns the feed's version and filename and stores the filename, the ports and any
        /// download address for DownloadNewVersion.
        /// </summary>
        public async Task<Tuple<string, string>> FetchLatestVersion()
        {
            // One client is created on first use and then shared by every instance.
            _httpClient = _httpClient ?? new HttpClient();
            var response = await _httpClient.GetAsync($"{_updaterUrl}/latest.txt");
            // An error page is no feed: its first line must not be taken as the latest version.
            response.EnsureSuccessStatusCode();
            var stream = await response.Content.ReadAsStreamAsync();
            using (var sr = new StreamReader(stream))
            {
                var version = sr.ReadLine();
                // Each line the feed lacks becomes null; an empty body gives a null version as
                // well.
                var filename = sr.EndOfStream ? null : sr.ReadLine();
                var apiPortSuggestions = sr.EndOfStream ? null : sr.ReadLine();
                var url = sr.EndOfStream ? null : sr.ReadLine();
                // Parts that are not numbers, or are zero or below, are dropped; for example,
                // "8080,abc,-1, 9090" gives [8080, 9090], since int.TryParse accepts surrounding
                // spaces.
                WebSuggestedApiPorts = (apiPortSuggestions ?? string.Empty).Split(',').Select(x => int.TryParse(x, out var val) ? val : 0).Where(x => x > 0).ToArray();

                this._lastFilename = filename;
                // A download address named by the feed is taken only over TLS; otherwise the
                // installer comes from the feed's own folder.
                this._lastUrl = Uri.TryCreate(url, UriKind.Absolute, out var uri) && uri.Scheme == Uri.UriSchemeHttps ? url : null;

                return Tuple.Create(version, filename);
            }
        }

        public async Task<string> DownloadNewVersion()
        {
            var tempDir = Path.GetFullPath(Path.GetTempPath());
            // GetFileName keeps only the last segment of the feed's name, so "..\x\setup.exe"
            // becomes "setup.exe"; a null name falls back to "latest.exe".
            var downloadedPath = Path.GetFullPath(Path.Combine(tempDir, Path.GetFileName(this._lastFilename ?? "latest.exe")));
            // The file's folder must be the temp folder itself. GetTempPath ends with a separator
            // and GetDirectoryName does not, so the separator is trimmed before the comparison.
            if (!string.Equals(Path.GetDirectoryName(downloadedPath), tempDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("Invalid update file name");
            }
            using (var client = new WebClient())
            {
                // A file of the same name left by an earlier download is removed first.
                if (File.Exists(downloadedPath))
                {
                    File.Delete(downloadedPath);
                }
                // The HTTPS address from the feed is used when present; otherwise the file is
                // fetched from the feed's folder. The query value changes with the current
                // millisecond so that caches do not serve an older copy.
                await client.DownloadFileTaskAsync(new Uri((this._lastUrl ?? $"{_updaterUrl}/{this._lastFilename ?? "latest.exe"}") + $"?v={DateTime.Now.Millisecond}"), downloadedPath);
                // RunInstaller, UpdateSelf and Install all read this path.
                this._downloadedVersionFile = downloadedPath;
                return downloadedPath;
            }
        }

        /// <summary>
        /// Returns null when Steam's key is missing in both hives.
        /// </summary>
        public string FindSteamInstallPath()
        {
            return ReadRegistryValue(@"Software\Valve\Steam", "InstallPath");
        }

        /// <summary>
        /// Looks only in the default Steam library and returns null unless acs.exe is there.
        /// </summary>
        public string FindAssettoCorsaFolder(string steamPath)
        {
            var gamePath = Path.Combine(steamPath, "steamapps", "common", "assettocorsa");
            if (File.Exists(Path.Combine(gamePath, "acs.exe")))
            {
                return gamePath;
            }
            return null;
        }

        /// <summary>
        /// Same lookup as FindSteamInstallPath, but a missing path throws instead of returning
        /// null.
        /// </summary>
        public string FindInstallPath()
        {
            var path = ReadRegistryValue(@"Software\Valve\Steam", "InstallPath");
            if (string.IsNullOrEmpty(path))
            {
                throw new Exception("Steam was not found");
            }

            return path;
        }

        /// <summary>
        /// Removes the ".old" copy that UpdateSelf leaves behind when it cannot delete that copy
        /// itself.
        /// </summary>
        public void CleanupFiles()
        {
            var oldFilePath = this.GetInstalledPath() + ".old";
            if (File.Exists(oldFilePath))
            {
                File.Delete(oldFilePath);
            }
        }

        public void RunInstaller()
        {
            Process.Start(this._downloadedVersionFile);
        }

        public void UpdateSelf()
        {
            var mainExe = GetInstalledPath();
            var oldMainExe = mainExe + ".old";

            if (File.Exists(oldMainExe))
            {
                File.Delete(oldMainExe);
            }

            // Windows lets a running executable be renamed but not deleted, so the current file is
            // moved aside to free its name for the new build.
            File.Move(mainExe, oldMainExe);
            File.Move(this._downloadedVersionFile, mainExe);

            try
            {
                // While this process still runs, the delete usually fails; the error is swallowed
                // and CleanupFiles removes the file on a later start.
                File.Delete(oldMainExe);
            }
            catch { }
            
            // The new copy must find the single-instance mutex free, or it would only signal this
            // one, which is about to be killed.
            Program.ReleaseSingleInstance();
            Process.Start(mainExe);
            // Kill ends the process at once, skipping normal shutdown, so that the new copy takes
            // over.
            Process.GetCurrentProcess().Kill();
        }

        public async Task Install()
        {
            // Personal is the user's Documents folder.
            var appDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Racing Hub", "app");
            if (!Directory.Exists(appDir))
            {
                Directory.CreateDirectory(appDir);
            }

            var filePath = Path.Combine(appDir, "SOLROTIX Client.exe");
            // File.Move throws if the target already exists, so any earlier copy is removed first.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            if (this._downloadedVersionFile != null)
            {
                File.Move(this._downloadedVersionFile, filePath);
            }
            else
            {
                var executablePath = Assembly.GetExecutingAssembly().Location;
                // The copy is skipped when the app already runs from the target path.
                if (Path.GetFullPath(executablePath) != Path.GetFullPath(filePath))
                {
                    File.Copy(executablePath, filePath, true);
                }
            }

            if (!File.Exists(filePath))
            {
                throw new Exception("Installation failed");
            }
        }

        /// <summary>
        /// Starts the executable at the path Install writes to.
        /// </summary>
        public void LaunchInstalled()
        {
            var appDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Racing Hub", "app");
            var filePath = Path.Combine(appDir, "SOLROTIX Client.exe");

            Process.Start(filePath);
        }

        public string GetSelfVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Searches CurrentUser before LocalMachine and returns the first value found. Any
        /// exception gives null rather than defaultValue, while a value missing from both hives
        /// gives defaultValue.
        /// </summary>
        private string ReadRegistryValue(string key, string valueKey, string defaultValue = null)
        {
            try
            {
                RegistryHive[] hives = new[]
                {
                    RegistryHive.CurrentUser,
                    RegistryHive.LocalMachine,
                };

                foreach (var hive in hives)
                {
                    using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
                    {
                        using (var subKey = baseKey.OpenSubKey(key))
                        {
                            var value = subKey?.GetValue(valueKey)?.ToString();
                            if (value != null)
                            {
                                return value;
                            }
                        }
                    }
                }
            }
            catch
            {
                return null;
            }

            return defaultValue;
        }
    }
}
