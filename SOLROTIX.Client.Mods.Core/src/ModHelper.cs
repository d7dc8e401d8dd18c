using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SOLROTIX.Client.Core;
using SOLROTIX.Client.Core.Dtos;
using SOLROTIX.Client.Core.Exceptions;

namespace SOLROTIX.Client.Mods.Core
{
    /// <summary>
    /// Entry point for game content: checks, downloads and installs a mod by its Type ("AcApp",
    /// "AcCsp", "AccSkin") and keeps downloaded archives in a cache under the app data folder.
    /// </summary>
    public class ModHelper
    {
        public const string TypeAcApp = "AcApp";
        public const string TypeAcCsp = "AcCsp";
        public const string TypeAccSkin = "AccSkin";

        private static readonly string DownloadCacheFolder = Path.Combine(Constants.AppDataFolder, "Downloads");

        private readonly SettingsModel _settings;
        private readonly ILogger _logger;
        private readonly IUserInteractionService _userInteractionService;

        public ModHelper(SettingsModel settings, ILogger logger, IUserInteractionService userInteractionService)
        {
            _settings = settings;
            _logger = logger;
            _userInteractionService = userInteractionService;
        }

        /// <summary>
        /// Each failing condition is passed to errorMessage; an unknown type fails with a message.
        /// </summary>
        public async Task<bool> CheckModInstalled(GameModDto mod, Action<string> errorMessage)
        {
            var context = CreateContext(null, null);

            switch (mod.Type)
            {
                case TypeAcApp:
                    return await AcAppMod.Verify(mod, errorMessage, context);
                case TypeAcCsp:
                    return await AcCspMod.Verify(mod, errorMessage, context);
                case TypeAccSkin:
                    return new AccSkinInstaller(_settings.MyAccPath).Verify(mod.GetData()?.SkinName, mod.Checksums, errorMessage);
                default:
                    errorMessage($"Unknown content type \"{mod.Type}\" of \"{mod.Name}\"");
                    return false;
            }
        }

        /// <summary>
        /// Brings the mod to its installed state. The patch (AcCsp) cannot be installed here: it is
        /// checked again, and a failed check ends in a UserException carrying its messages.
        /// </summary>
        public async Task InstallMod(GameModDto mod, Action<int> progressReport, CancellationToken? cancellationToken)
        {
            var context = CreateContext(progressReport, cancellationToken);

            _logger.Info($"Installing {mod.Type} mod {mod.Uid} \"{mod.Name}\"");

            switch (mod.Type)
            {
                case TypeAcApp:
                    await AcAppMod.Install(mod, context);
                    break;
                case TypeAcCsp:
                    var messages = new StringBuilder();
                    if (!await AcCspMod.Verify(mod, x => messages.AppendLine(x), context))
                    {
                        throw new UserException(messages.ToString().Trim());
                    }
                    break;
                case TypeAccSkin:
                    var packageFile = await DownloadMod(mod, progressReport, cancellationToken);
                    await new AccSkinInstaller(_settings.MyAccPath).Install(packageFile);
                    break;
                default:
                    throw new UserException($"Unknown content type \"{mod.Type}\" of \"{mod.Name}\"");
            }
        }

        /// <summary>
        /// Downloads mod.Url into the cache, resuming a partial file from an earlier try, and
        /// returns the file's path. The name holds the uid and version, so a new version is
        /// downloaded anew.
        /// </summary>
        public async Task<string> DownloadMod(GameModDto mod, Action<int> progressReport, CancellationToken? cancellationToken = null)
        {
            if (string.IsNullOrEmpty(mod.Url))
            {
                throw new UserException($"No download address for \"{mod.Name}\"");
            }

            Directory.CreateDirectory(DownloadCacheFolder);

            var extension = Path.GetExtension(new Uri(mod.Url).AbsolutePath);
            var fileName = $"{mod.Uid}_{mod.Version}{extension}";
            fileName = new string(fileName.Select(x => Path.GetInvalidFileNameChars().Contains(x) ? '_' : x).ToArray());
            var filePath = Path.Combine(DownloadCacheFolder, fileName);

            _logger.Info($"Downloading {mod.Url} to {filePath}");

            await new HttpResumingFileDownloader(mod.Url, filePath).DownloadAsync(progressReport, cancellationToken);

            return filePath;
        }

        /// <summary>
        /// Deletes the download cache and returns the bytes it held.
        /// </summary>
        public async Task<long> ClearDownloadedMods()
        {
            return await Task.Run(() =>
            {
                if (!Directory.Exists(DownloadCacheFolder))
                {
                    return 0L;
                }

                var size = new DirectoryInfo(DownloadCacheFolder).EnumerateFiles("*", SearchOption.AllDirectories).Sum(x => x.Length);
                Directory.Delete(DownloadCacheFolder, true);
                _logger.Info($"Cleared download cache {DownloadCacheFolder}, {size} bytes");
                return size;
            });
        }

        /// <summary>
        /// None of the known types has a step before the game starts.
        /// </summary>
        public void PrepareModBeforeLaunch(GameModDto mod, string assettoPath)
        {
            _logger.Debug($"No before-launch step for {mod.Type} mod {mod.Uid} in {assettoPath}");
        }

        /// <summary>
        /// None of the known types has a step after the game has started.
        /// </summary>
        public void DoAfterModLaunch(GameModDto mod, string assettoPath)
        {
            _logger.Debug($"No after-launch step for {mod.Type} mod {mod.Uid} in {assettoPath}");
        }

        private ModContext CreateContext(Action<int> progressReport, CancellationToken? cancellationToken)
        {
            return new ModContext
            {
                Settings = _settings,
                Logger = _logger,
                UserInteractionService = _userInteractionService,
                ProgressReport = progressReport,
                CancellationToken = cancellationToken,
            };
        }
    }
}
