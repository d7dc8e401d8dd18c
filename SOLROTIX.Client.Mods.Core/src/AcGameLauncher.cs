/*
 * Writes the game's config and log settings, starts the game, and watches it until a scene has
 * loaded. Launch turns on game logging and writes cfg/race.ini with the join parameters. It then
 * either passes that ini to the acmanager: URL handler, or starts the game through Steam, the dbox
 * launcher or the exe directly. Matching process ids are recorded before the start so the new
 * process can be told apart, and each mod's before- and after-launch steps run around the start.
 * The chosen pid stays in _lastLaunchedPid for CheckIsRunning, and CleanupAfterLaunch restores the
 * AssettoCorsa.exe that the dbox path overwrites.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using SOLROTIX.Client.Core;
using SOLROTIX.Client.Core.Dtos;
using SOLROTIX.SteamClient.Helper;

namespace SOLROTIX.Client.Mods.Core
{
    public class AcGameLauncher
    {
        /// <summary>
        /// Pid picked by the last successful Launch, or zero when none is known. CheckIsRunning
        /// sets it back to zero once the process is gone or cannot be read.
        /// </summary>
        private int _lastLaunchedPid;

        /// <summary>
        /// Install folder holding acs.exe, AssettoCorsa.exe, system/cfg and steam_appid.txt.
        /// </summary>
        private readonly string _assettoPath;

        /// <summary>
        /// Per-user folder holding cfg/race.ini and logs/log.txt, which both the launch waits read.
        /// </summary>
        private readonly string _myAssettoPath;
        private readonly string _steamPath;
        /// <summary>
        /// Null unless DboxEnabled is set. A non-empty value routes every non-ContentManager start
        /// through LaunchWithDboxLauncher and makes CleanupAfterLaunch restore the exe.
        /// </summary>
        private readonly string _dboxLauncherPath;
        private readonly SettingsModel.ACLaunchMethodEnum _launchMode;

        private readonly SettingsModel _settings;

        private readonly ILogger _logger;

        /// <summary>
        /// Passed to steam.exe as -applaunch and written to steam_appid.txt before a direct exe
        /// start.
        /// </summary>
        const string _steamAppidAssettoCorsa = "244210";

        /// <summary>
        /// Path and mode values are copied out once, so later changes to those settings properties
        /// don't reach this instance. The whole settings object is still kept for ModHelper.
        /// </summary>
        public AcGameLauncher(SettingsModel settings, ILogger logger)
        {
            _assettoPath = settings.AssettoPath;
            _myAssettoPath = settings.MyAssettoPath;
            _steamPath = settings.SteamPath;
            _dboxLauncherPath = settings.DboxEnabled ? settings.DboxLauncherPath : null; // fallback to normal launch when not enabled
            _launchMode = settings.ACLaunchMethod;
            _settings = settings;
            _logger = logger;
        }

        /// <summary>
        /// Static, so callers can get the per-user game folder under the current user's Documents
        /// folder without building a launcher.
        /// </summary>
        public static string GetMyAssettoCorsaFolderPath()
        {
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                "Assetto Corsa");
        }

        /// <summary>
        /// Throws when no new game process appears, when the game exits early, or when the scene
        /// wait times out. These failures first run CleanupAfterLaunch and then rethrow.
        /// ContentManager mode returns before any mod step runs.
        /// </summary>
        public void Launch(LaunchAcRequestDto parameters, IList<GameModDto> mods, bool safeMode)
        { 
            // Both waits further down read the game's log file, so the [LOG] setting is written
            // before any start.
            EnableAssettoLogging(_assettoPath);

            // race.ini is written for every mode, including ContentManager, which is only handed
            // this file's path.
            ConfigureRaceIni(parameters, _myAssettoPath);

            if (_launchMode == SettingsModel.ACLaunchMethodEnum.ContentManager)
            {
                LaunchWithContentManager();
                return;
            }

            // Optional tuning keys read from Params: procname, waitAcs, waitAcScene,
            // waitAcSceneInt and postAcSceneWait.
            var paramBucket = new ParamParser(parameters.Params);

            var modHelper = new ModHelper(_settings, _logger, null);

            foreach (var modDto in mods)
            {
                _logger.Info("Launching with mod: " + Newtonsoft.Json.JsonConvert.SerializeObject(modDto));
            }

            try
            {
                // NOTE: Detects already running processed before launch for easier pid selection after launch
                var existingPids = DetectAcsProcesses(paramBucket); // already running processes

                // Without safe mode the game is started first and mods are prepared afterwards.
                // With safe mode mods are prepared first and the start moves below them.
                if (!safeMode)
                {
                    // True only in SteamLaunch mode; otherwise the exe is started directly. A dbox
                    // launcher path takes precedence over both.
                    LaunchAcsProcessWithSteam(_launchMode == SettingsModel.ACLaunchMethodEnum.SteamLaunch);
                }

                try
                {
                    // NOTE: Prelaunch mods after main process already started for files to be already accessible.
                    foreach (var modDto in mods)
                    {
                        // The catch wraps the whole loop, so one mod's exception skips the
                        // remaining mods' preparation but not the launch.
                        modHelper.PrepareModBeforeLaunch(modDto, _assettoPath);
                    }
                }
                catch (Exception e)
                {
                    _logger.Error("Error running before launch mod: " + e.Message, e);
                }

                if (safeMode)
                {
                    LaunchAcsProcessWithSteam(_launchMode == SettingsModel.ACLaunchMethodEnum.SteamLaunch);
                }

                // Defaults to 10000 ms to find the new process. For example, waitAcs=5000 in
                // Params halves it.
                var timeout = paramBucket.GetIntOrDefault("waitAcs") ?? 10000;
                // Excluding existingPids keeps a game process that was already running from being
                // picked. The scan repeats every 100 ms until a new one appears or the timeout
                // passes.
                int[] acsProcessPids = DetectAcsProcesses(paramBucket, existingPids, timeout);

                if (acsProcessPids == null || !acsProcessPids.Any())
                {
                    throw new Exception("Assetto corsa did not start after launching through steam");
                }
                // When several new matching processes appear, the first in enumeration order is
                // kept.
                _lastLaunchedPid = acsProcessPids[0];


                _logger.Info($"OK - PID {_lastLaunchedPid}");


                // GetProcessById throws if the process has already gone, which lands in the catch
                // below: cleanup, then rethrow.
                using (var process = Process.GetProcessById(_lastLaunchedPid))
                {
                    var logFilePath = Path.Combine(_myAssettoPath, "logs", "log.txt");
                    // Watches log.txt for the text STARTING PHYSICS ENGINE, which this method
                    // treats as the scene having loaded.
                    using (var logWatcher = new FileContentWatcher(logFilePath, "STARTING PHYSICS ENGINE"))
                    {
                        // WaitForExit(0) returns at once, true only if the process has exited, so
                        // each poll does not block.
                        Func<bool> isProcessExited = () => process.WaitForExit(0);
                        Func<bool> monitorLogFile = () => logWatcher.Check(0);
                        // Defaults are 120000 for the whole scene wait and 2 as the interval
                        // argument to PollWaiter. Both can be overridden through Params.
                        var waitAcScene =
                            paramBucket.GetIntOrDefault("waitAcScene") ?? 120000; //wait before AC process must be loaded
                        var waitAcSceneInt = paramBucket.GetIntOrDefault("waitAcSceneInt") ?? 2;

                        _logger.Info("Waiting for assetto to load scene...");
                        // The result is compared by reference against the delegates:
                        // isProcessExited means the game quit, null means time ran out, and
                        // anything else means the log marker was seen.
                        var waitResult = PollWaiter.WaitAny(waitAcScene, waitAcSceneInt, isProcessExited,
                            monitorLogFile);

                        if (waitResult == isProcessExited)
                        {
                            throw new Exception("Assetto Corsa exited too soon");
                        }

                        if (waitResult == null)
                        {
                            throw new Exception("Timeout while waiting for Assetto Corsa log file");
                        }

                        _logger.Info("AC started successfully!");
                    }
                }

                // Extra pause after the scene loads before Launch returns, 1000 ms unless
                // postAcSceneWait is given.
                System.Threading.Thread.Sleep(paramBucket.GetIntOrDefault("postAcSceneWait") ?? 1000);
            }
            catch (Exception ex)
            {
                // The bare throw below keeps the original stack trace after cleanup has run.
                _logger.Error("AC launch failed!", ex);

                CleanupAfterLaunch();

                // forward the exception
                throw;
            }
            finally
            {
                // NOTE: Always let the mod do the after launch procedure
                try
                {
                    // Runs after both success and a rethrown failure. As with preparation, one
                    // failing mod skips the rest.
                    foreach (var modDto in mods)
                    {
                        modHelper.DoAfterModLaunch(modDto, _assettoPath);
                    }
                }
                catch (Exception e)
                {
                    _logger.Error("Error running after launch mod: " + e.Message, e);
                }
            }

            _logger.Info("Done");
        }

        /// <summary>
        /// Hands the URL-encoded race.ini path to the shell, which starts whatever is registered
        /// for acmanager:. No process is tracked and no pid is stored.
        /// </summary>
        private void LaunchWithContentManager()
        {
            Process.Start($@"acmanager://race/config?configFile={HttpUtility.UrlEncode(Path.Combine(_myAssettoPath, "cfg", "race.ini"))}");
        }

        /// <summary>
        /// Only acts when a dbox launcher is set. It copies the backed-up AssettoCorsa.exe back
        /// over the acs.exe copy placed there by LaunchWithDboxLauncher. Errors are logged, not
        /// thrown.
        /// </summary>
        public void CleanupAfterLaunch()
        {
            if (!string.IsNullOrEmpty(_dboxLauncherPath))
            {
                var backupDir = Path.Combine(_assettoPath, "BACKUP_SOLROTIX");

                try
                {
                    if (File.Exists(Path.Combine(backupDir, "AssettoCorsa.exe")))
                    {
                        _logger.Debug("Restoring AC launcher file AssettoCorsa.exe");
                        File.Copy(Path.Combine(backupDir, "AssettoCorsa.exe"), Path.Combine(_assettoPath, "AssettoCorsa.exe"), true);
                    }
                    else
                    {
                        _logger.Error("BACKUP_SOLROTIX\\AssettoCorsa.exe not found, not restoring AC launcher file AssettoCorsa.exe");
                    }
                }
                catch (Exception e)
                {
                    _logger.Error("Restoring AC files failed", e);
                }
            }
        }

        /// <summary>
        /// True only while the stored pid refers to a process that has not exited. Every other
        /// outcome, including exceptions for a pid that no longer exists, clears the pid so later
        /// calls return false without a lookup.
        /// </summary>
        public bool CheckIsRunning()
        { 
            try
            {
                // look for ac assigned pid
                if (_lastLaunchedPid > 0)
                {
                    using (var process = Process.GetProcessById(_lastLaunchedPid))
                    {
                        if (!process.HasExited)
                        {
                            _logger.Debug($"Check is running AC process {_lastLaunchedPid} - yes");

                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Debug($"Check is running AC process {_lastLaunchedPid} - failed: {e.Message}");
            }

            _lastLaunchedPid = 0;
            return false;
        }

        /// <summary>
        /// Asks Steam app info first, then falls back to steamapps/common/assettocorsa containing
        /// acs.exe under steamPath. Returns null when neither is found or when reading throws.
        /// </summary>
        public string FindAssettoCorsaPath(string steamPath)
        {
            try
            {
                var helper = new SteamHelper(_logger);

                var appInfo = helper.GetAppInfo(SteamHelper.AppId_AssettoCorsa, steamPath);

                if (appInfo != null && !string.IsNullOrEmpty(appInfo.FolderPath))
                {
                    return appInfo.FolderPath;
                }
                else
                {
                    // fallback if steam config not found
                    var acsFile = Path.Combine(steamPath, "steamapps", "common", "assettocorsa", "acs.exe");
                    if (File.Exists(acsFile))
                    {
                        return Path.GetDirectoryName(acsFile);
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error("Libraryfolders.vdf read failed", e);
            }

            return null;
        }

        /// <summary>
        /// Sets [LOG] SUPPRESS=0 in the install folder's assetto_corsa.ini, starting from an empty
        /// ini if the file is absent. The file is saved only when the value changed. A failure is
        /// logged and the launch goes on.
        /// </summary>
        private void EnableAssettoLogging(string assettoPath)
        {
            // enable logging
            var assettoCorsaIniPath = Path.Combine(assettoPath, "system", "cfg", "assetto_corsa.ini");
            var assettoCorsaIniFile = new IniFile(assettoCorsaIniPath);
            try
            {
                assettoCorsaIniFile.ReadIfExists();
                assettoCorsaIniFile.SetValue("LOG", "SUPPRESS", "0");
                if (assettoCorsaIniFile.SaveIfChanged())
                {
                    _logger.Info($"Updated \"{assettoCorsaIniPath}\" with [LOG] SUPPRESS=0");
                }
            }
            catch (Exception e)
            {
                _logger.Error("Could not set [LOG] SUPPRESS=0", e);
            }
        }

        /// <summary>
        /// Returns the ids of all running processes whose name is in the list and not in
        /// exceptPids, or an empty array. With the default timeout of 0 the do-while scans exactly
        /// once. Names are compared without .exe and case-sensitively.
        /// </summary>
        private int[] DetectAcsProcesses(ParamParser paramBucket, int[] exceptPids = null, int timeout = 0)
        {
            var expectingProcessNames = paramBucket.GetStrList("procname");
            if (!expectingProcessNames.Any())
            {
                // Defaults used when Params gives no procname.
                expectingProcessNames.Add("acs");
                expectingProcessNames.Add("acs_x86");
                expectingProcessNames.Add("AssettoCorsa");
            }

            _logger.Info($"Checking if acs ({string.Join("|", expectingProcessNames)}) process is running");

            Stopwatch totalTimeStopwatch = new Stopwatch();
            totalTimeStopwatch.Start();
            Process[] found = null;
            do
            {
                found = Process.GetProcesses().Where(x => expectingProcessNames.Contains(x.ProcessName) && (exceptPids == null || !exceptPids.Contains(x.Id))).ToArray();
                if (found.Any())
                {
                    break;
                }

                Thread.Sleep(100);
            } while (totalTimeStopwatch.ElapsedMilliseconds < timeout);

            totalTimeStopwatch.Stop();

            return found.Select(x => x.Id).ToArray();
        }

        /// <summary>
        /// Writes the app id only when the file is missing; an existing steam_appid.txt is left
        /// untouched.
        /// </summary>
        private void CreateAppIdFile()
        {
            var steamAppIdFile = Path.Combine(_assettoPath, "steam_appid.txt");

            if (!File.Exists(steamAppIdFile))
            {
                File.WriteAllText(steamAppIdFile, _steamAppidAssettoCorsa);
            }
        }

        /// <summary>
        /// Returns the log's last write time once the file exists and, if modifiedLaterThan is
        /// given, that time differs from it, so any change counts, not only a later one. Returns
        /// null after timeoutMs. With 0 it makes at most two checks about 100 ms apart.
        /// </summary>
        private DateTime? DetectLogFile(int timeoutMs, DateTime? modifiedLaterThan = null)
        {
            var logFile = Path.Combine(_myAssettoPath, "logs", "log.txt");
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            while (true)
            {
                if (File.Exists(logFile))
                {
                    var lastModified = File.GetLastWriteTime(logFile);
                    if ((modifiedLaterThan == null || lastModified != modifiedLaterThan.GetValueOrDefault()))
                    {
                        _logger.Info($"OK - Log file detected - lastModified={lastModified:s}");
                        return lastModified;
                    }
                }

                if (stopwatch.ElapsedMilliseconds > timeoutMs)
                {
                    return null;
                }

                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Chooses between the dbox launcher, steam.exe and the game exe. It then requires the log
        /// file's write time to change within 30000 ms. If no log existed before the start, any log
        /// that appears counts.
        /// </summary>
        private void LaunchAcsProcessWithSteam(bool steamLaunch)
        {
            var logFileModifiedTimeBeforeStart = DetectLogFile(0);

            // --- Start

            if (!string.IsNullOrEmpty(_dboxLauncherPath))
            {
                // --- Dedicated box launcher

                LaunchWithDboxLauncher();
            }
            else if (steamLaunch)
            {
                // --- Launch with Steam

                string folder = _steamPath;
                // steam.exe is expected directly in the configured Steam folder. /spawn goes to
                // the game in both the Steam and the direct start.
                var exePath = Path.Combine(folder, "steam.exe");

                _logger.Info($"Starting game through steam using \"{exePath}\" in folder \"{folder}\"...");

                var psi = new ProcessStartInfo
                {
                    FileName = exePath,
                    WorkingDirectory = folder,
                    Arguments = $"-applaunch {_steamAppidAssettoCorsa} /spawn"
                };
                // Disposing releases only the Process handle; the started process keeps running.
                using (var p = Process.Start(psi))
                {
                }
            }
            else
            {
                // --- Launch

                CreateAppIdFile();

                // Uses acs.exe on a 64-bit OS and acs_x86.exe otherwise, and throws before
                // starting if that file is absent.
                var exeNamePath = Path.Combine(_assettoPath, Environment.Is64BitOperatingSystem ? "acs.exe" : "acs_x86.exe");

                if (!File.Exists(exeNamePath))
                {
                    throw new Exception($"Assetto Corsa executable not found in \"{exeNamePath}\" in folder \"{_assettoPath}\"");
                }
                
                _logger.Info($"Starting process \"{exeNamePath}\" in folder \"{_assettoPath}\"...");

                var psi = new ProcessStartInfo
                {
                    FileName = exeNamePath,
                    WorkingDirectory = _assettoPath,
                    Arguments = "/spawn"
                };
                using (var p = Process.Start(psi))
                {
                }
            }

            // --- Wait for log to be asserted

            var logFileModifiedTimeAfterStart = DetectLogFile(30000, logFileModifiedTimeBeforeStart);

            // Null here means the write time never changed within 30 s after the start.
            if (logFileModifiedTimeAfterStart == null)
            {
                throw new Exception("Assetto Corsa log file not detected after start");
            }
        }

        /// <summary>
        /// Backs up acs.exe and AssettoCorsa.exe only when no backup exists yet, so the first
        /// copies are kept across launches. It then replaces AssettoCorsa.exe with acs.exe, so
        /// starting AssettoCorsa.exe runs acs.exe's code until CleanupAfterLaunch restores it.
        /// Finally it starts the launcher from its own folder.
        /// </summary>
        private void LaunchWithDboxLauncher()
        {
            var backupDir = Path.Combine(_assettoPath, "BACKUP_SOLROTIX");
            if (!Directory.Exists(backupDir))
            {
                _logger.Debug($"Creating AC launcher exe backup files");
                Directory.CreateDirectory(backupDir);
            }

            if (!File.Exists(Path.Combine(backupDir, "acs.exe")))
            {
                _logger.Debug("Backuping AC acs.exe");
                File.Copy(Path.Combine(_assettoPath, "acs.exe"), Path.Combine(backupDir, "acs.exe"));
            }

            if (!File.Exists(Path.Combine(backupDir, "AssettoCorsa.exe")))
            {
                _logger.Debug("Backuping AC AssettoCorsa.exe");
                File.Copy(Path.Combine(_assettoPath, "AssettoCorsa.exe"), Path.Combine(backupDir, "AssettoCorsa.exe"));
            }

            _logger.Debug("Overwriting AssettoCorsa.exe with acs.exe");
            File.Copy(Path.Combine(_assettoPath, "acs.exe"), Path.Combine(_assettoPath, "AssettoCorsa.exe"), true); // overwrite

            _logger.Info($"Starting game through DBOX launcher using \"{_dboxLauncherPath}\" in folder...");
            var psi = new ProcessStartInfo
            {
                FileName = _dboxLauncherPath,
                WorkingDirectory = Path.GetDirectoryName(_dboxLauncherPath)
            };

            // Only the handle is released here; the launcher process is left running.
            using (var p = Process.Start(psi)) // dont kill it !
            {
            }
        }

        /// <summary>
        /// Starts each time from the embedded initial_race template, not from the existing
        /// race.ini. It sets the RACE, REMOTE, CAR_0 and REPLAY keys from the request and writes
        /// with no spaces around '=', since AssigmentSpacer is empty. The cfg folder is created if
        /// needed.
        /// </summary>
        private void ConfigureRaceIni(LaunchAcRequestDto parameters, string myAssettoPath)
        {
            var iniFormatter = new IniParser.Model.Formatting.DefaultIniDataFormatter(
                new IniParser.Model.Configuration.IniParserConfiguration()
                {
                    AssigmentSpacer = ""
                }
            );

            _logger.Info("Configuring race.ini");

            var raceCfgFolder = Path.Combine(myAssettoPath, "cfg");

            if (!Directory.Exists(raceCfgFolder))
            {
                _logger.Info("creating cfg directory");
                Directory.CreateDirectory(raceCfgFolder);
            }

            var raceIniPath = Path.Combine(raceCfgFolder, "race.ini");

            var contents = InternalResources.initial_race;

            IniParser.Model.IniData raceIni;
            try
            {
                raceIni = new IniParser.Parser.IniDataParser().Parse(contents);
            }
            catch
            {
                _logger.Info("could not read race.ini - overwriting with initial race.ini");
                contents = File.ReadAllText(raceIniPath);

                File.WriteAllText(raceIniPath, InternalResources.initial_race);

                raceIni = new IniParser.Parser.IniDataParser().Parse(contents);
            }

            _logger.Info($"modifying contents");

            raceIni.Sections["RACE"]["MODEL"] = parameters.Car;
            raceIni.Sections["RACE"]["SKIN"] = parameters.Skin;
            raceIni.Sections["RACE"]["TRACK"] = parameters.Track;
            raceIni.Sections["RACE"]["CONFIG_TRACK"] = parameters.TrackConfig;

            raceIni.Sections["REMOTE"]["SERVER_IP"] = parameters.RemoteIp;
            // Ports are written as plain decimal strings, for example 9600 becomes "9600".
            raceIni.Sections["REMOTE"]["SERVER_PORT"] = parameters.TcpPort.ToString();
            raceIni.Sections["REMOTE"]["SERVER_NAME"] = parameters.Title;
            raceIni.Sections["REMOTE"]["SERVER_HTTP_PORT"] = parameters.HttpPort.ToString();
            raceIni.Sections["REMOTE"]["REQUESTED_CAR"] = parameters.Car;
            raceIni.Sections["REMOTE"]["NAME"] = parameters.DriverName;
            // TEAM and CAR_0 SETUP are always written empty.
            raceIni.Sections["REMOTE"]["TEAM"] = "";
            raceIni.Sections["REMOTE"]["PASSWORD"] = parameters.Password;
            raceIni.Sections["REMOTE"]["GUID"] = parameters.DriverGuid;
            // REMOTE ACTIVE=1 here and REPLAY ACTIVE=0 below are written on every launch, whatever
            // the template holds.
            raceIni.Sections["REMOTE"]["ACTIVE"] = "1";

            raceIni.Sections["CAR_0"]["SETUP"] = "";
            raceIni.Sections["CAR_0"]["MODEL"] = parameters.Car;
            raceIni.Sections["CAR_0"]["SKIN"] = parameters.Skin;
            raceIni.Sections["CAR_0"]["DRIVER_NAME"] = parameters.DriverName;
            // The same three-letter code fills both NATIONALITY and NATION_CODE.
            raceIni.Sections["CAR_0"]["NATIONALITY"] = parameters.NationalityCode3;
            raceIni.Sections["CAR_0"]["NATION_CODE"] = parameters.NationalityCode3;

            raceIni.Sections["REPLAY"]["ACTIVE"] = "0";

            _logger.Info($"writing race ini with join parameters \"{raceIniPath}\"...");
            File.WriteAllText(raceIniPath, raceIni.ToString(iniFormatter));
            _logger.Info("OK");
        }
    }
}
