/*
 * Property bags handed to mod code: progress callback, optional cancellation token, logger, user
 * interaction service and settings, with AcModContext adding the game folder path.
 */
using System;
using System.Threading;
using SOLROTIX.Client.Core;

namespace SOLROTIX.Client.Mods.Core
{
    internal class ModContext
    {
        public Action<int> ProgressReport { get; set; }
        public CancellationToken? CancellationToken { get; set; }

        public ILogger Logger { get;set; }
        public IUserInteractionService UserInteractionService { get; set; }
        public SettingsModel Settings { get; set; }
    }

    internal class AcModContext : ModContext
    {
        public string AssettoPath { get; set; }
    }
}
