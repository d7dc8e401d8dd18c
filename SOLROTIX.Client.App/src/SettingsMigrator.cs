using System;
using SOLROTIX.Client.Core;

namespace SOLROTIX.Client.App
{
    /// <summary>
    /// Brings stored settings up to the newest SettingsVersion, one step per version.
    /// </summary>
    public static class SettingsMigrator
    {
        public const int NewestVersion = 1;

        public static void MigrateToNewest(SettingsModel settings)
        {
            if (settings.SettingsVersion >= NewestVersion)
            {
                return;
            }

            if (settings.SettingsVersion < 1)
            {
                MigrateAutoStartToShortcut(settings);
            }

            settings.SettingsVersion = NewestVersion;
            settings.Store();
            Logger.Current.Info($"Settings migrated to version {NewestVersion}");
        }

        /// <summary>
        /// Version 1: autostart is the Startup shortcut the settings dialog reads, not the stored
        /// AutoStart flag; a flag set before then becomes the shortcut.
        /// </summary>
        private static void MigrateAutoStartToShortcut(SettingsModel settings)
        {
            if (!settings.AutoStart || AutoStartHelper.IsInstalled(SettingsForm.AutoStartLinkName))
            {
                return;
            }

            try
            {
                AutoStartHelper.Install(SettingsForm.AutoStartLinkName, System.Reflection.Assembly.GetEntryAssembly().Location);
            }
            catch (Exception ex)
            {
                Logger.Current.Error("Could not move autostart to the Startup folder", ex);
            }
        }
    }
}
