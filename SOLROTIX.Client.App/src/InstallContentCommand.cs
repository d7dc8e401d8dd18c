/*
 * Installs the mods of one request in order through ModHelper and raises StatusChanged with a
 * title and percent for each mod. Serialize packs the request and settings whole, so an elevated
 * copy can rebuild the command through CommandManager. Cancellation is checked before each mod and
 * is also passed into InstallMod.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SOLROTIX.Client.App.InterprocessContracts;
using SOLROTIX.Client.Core;
using SOLROTIX.Client.Core.Dtos;
using SOLROTIX.Client.Mods.Core;

namespace SOLROTIX.Client.App
{
    /// <summary>
    /// Installs each mod of the request through ModHelper, one after another, reporting which mod
    /// is being installed and its percent.
    /// </summary>
    public class InstallContentCommand : ISerializableCommand
    {
        private readonly InstallContentRequestDto _request;
        private readonly SettingsModel _settings;

        public InstallContentCommand(InstallContentRequestDto request, SettingsModel settings)
        {
            _request = request;
            _settings = settings;
        }

        public string Type => "InstallContent";

        public string StatusText { get; private set; } = "Installing content...";

        public int? StatusProgress { get; private set; }

        public bool Cancellable => true;

        public string DefaultErrorText => "Installing game content failed";

        public event Action<ICommand> StatusChanged;

        public async Task ExecuteAsync(CancellationToken? cancellationToken = null)
        {
            // A null mod list counts as empty: the loop is skipped and the status goes straight to
            // "Content installed".
            var mods = _request.Mods ?? new GameModDto[0];
            var modHelper = new ModHelper(_settings, Logger.Current, UserInteractionService.Instance);

            for (var i = 0; i < mods.Count; i++)
            {
                cancellationToken?.ThrowIfCancellationRequested();

                // For example, the second of three mods named X gives "Installing X (2/3)...". The
                // progress callback reuses this title.
                var title = $"Installing {mods[i].Name} ({i + 1}/{mods.Count})...";
                // Progress is reset to 0 before each mod, so the previous mod's last percent is
                // not shown.
                SetStatus(title, 0);

                await modHelper.InstallMod(mods[i], percent => SetStatus(title, percent), cancellationToken);
            }

            SetStatus("Content installed", null);
        }

        public string Serialize()
        {
            // The property names must match InstallContentCommandSerializableData, because
            // CommandManager deserializes into that type.
            return JsonConvert.SerializeObject(new InstallContentCommandSerializableData
            {
                Settings = _settings,
                InstallContentRequest = _request,
            });
        }

        /// <summary>
        /// Both values are set before the event fires, so a handler always reads a matching text
        /// and progress pair.
        /// </summary>
        private void SetStatus(string text, int? progress)
        {
            StatusText = text;
            StatusProgress = progress;
            StatusChanged?.Invoke(this);
        }
    }
}
