/*
 * Holds the launcher's user settings and persists them as indented JSON in state.json under
 * Constants.AppDataFolder. Load overlays the file onto the current instance, and Store writes
 * every public property back, replacing the file. Two obsolete methods read settings from a
 * registry subtree and delete that subtree. Validate checks the configured paths against the file
 * system and reports each problem under its property name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace SOLROTIX.Client.Core
{
    public class SettingsModel
    {
        /// <summary>
        /// Private, so Json.NET leaves it out of the serialized settings. It is fixed when the
        /// object is constructed.
        /// </summary>
        private readonly string _settingsJsonPath = Path.Combine(Constants.AppDataFolder, "state.json");

        /// <summary>
        /// Stored in JSON as its integer value, so renumbering members would change what existing
        /// state files mean.
        /// </summary>
        public enum ACLaunchMethodEnum
        {
            DirectAcs = 0,
            SteamLaunch = 1,
            ContentManager = 2,
        }

        public string AssettoPath { get; set; }

        public string MyAssettoPath { get; set; }
        public string MyAccPath { get; set; }

        public string SteamPath { get; set; }

        public string DboxLauncherPath { get; set; }

        public bool DboxEnabled { get; set; }
        public bool DboxAsked { get; set; }

        public bool AutoStart { get; set; }

        public bool DoNotAskInstall { get; set; }

        public bool FirstClosed { get; set; }

        public bool ConfirmGameLaunch { get; set; }

        public ACLaunchMethodEnum ACLaunchMethod { get; set; }

        public int SettingsVersion { get; set; }

        public string[] OverrideVerifiedModUids { get; set; }

        /// <summary>
        /// Creates the folder first, because File.WriteAllText fails when the directory is missing.
        /// The file is overwritten in full.
        /// </summary>
        public void Store()
        {
            var storageDir = Path.GetDirectoryName(this._settingsJsonPath);
            if (!Directory.Exists(storageDir))
                Directory.CreateDirectory(storageDir);

            File.WriteAllText(this._settingsJsonPath, JsonConvert.SerializeObject(this, Formatting.Indented));
        }

        [Obsolete]
        public void DeleteFromRegistry()
        {
            using (var currentUser = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default))
            {
                // Passing false makes the call do nothing, instead of throwing, when the subtree
                // does not exist.
                currentUser.DeleteSubKeyTree("Software\\GalroVel", false);
            }
        }

        /// <summary>
        /// PopulateObject sets only the properties present in the file, so the others keep their
        /// current values. Returns false and changes nothing when the file is absent.
        /// </summary>
        public bool Load()
        {
            if (File.Exists(this._settingsJsonPath))
            {
                JsonConvert.PopulateObject(File.ReadAllText(this._settingsJsonPath), this);
                return true;
            }

            return false;
        }

        [Obsolete]
        public bool LoadFromRegistry()
        {
            using (var currentUser = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default))
            using (var launcherKey = currentUser.OpenSubKey(@"Software\GalroVel\Launcher"))
            {
                if (launcherKey == null)
                {
                    return false;
                }

                // A missing value becomes null through the ?. chain rather than throwing.
                this.AssettoPath = launcherKey.GetValue("AssettoPath")?.ToString();
                this.SteamPath = launcherKey.GetValue("SteamPath")?.ToString();
                this.DboxLauncherPath = launcherKey.GetValue("DboxLauncherPath")?.ToString();
                // Flags are stored as numbers: "1" gives true and "0" gives false. A missing or
                // non-numeric value leaves the property unchanged.
                if (int.TryParse(launcherKey.GetValue("DboxEnabled")?.ToString(), out var dbe))
                {
                    this.DboxEnabled = dbe > 0;
                }
                if (int.TryParse(launcherKey.GetValue("DboxAsked")?.ToString(), out var dba))
                {
                    this.DboxAsked = dba > 0;
                }
                if (int.TryParse(launcherKey.GetValue("FirstClosed")?.ToString(), out var fc))
                {
                    this.FirstClosed = fc > 0;
                }
                if (int.TryParse(launcherKey.GetValue("ConfirmGameLaunch")?.ToString(), out var cgl))
                {
                    this.ConfirmGameLaunch = cgl > 0;
                }

                if (int.TryParse(launcherKey.GetValue("SettingsVersion")?.ToString(), out var ver))
                {
                    this.SettingsVersion = ver;
                }

                // Accepts a member name or its number; for example, "1" gives SteamLaunch. Unlike
                // the other values, a missing or unparsable one resets the property to DirectAcs.
                if (Enum.TryParse<ACLaunchMethodEnum>(launcherKey.GetValue("ACLaunchMethod")?.ToString(), out var acLaunchMethod))
                {
                    this.ACLaunchMethod = acLaunchMethod;
                }
                else
                    this.ACLaunchMethod = ACLaunchMethodEnum.DirectAcs;

                return true;
            }
        }

        /// <summary>
        /// Always hands back a fresh dictionary keyed by property name, and returns true only when
        /// that dictionary stays empty.
        /// </summary>
        public bool Validate(out IDictionary<string, string> errorsByProperty)
        {
            errorsByProperty = new Dictionary<string, string>();

            // An empty game path is not an error. Only a path that is set must contain acs.exe.
            if (!string.IsNullOrEmpty(this.AssettoPath))
            {
                var ap = this.AssettoPath ?? string.Empty;
                if (!File.Exists(Path.Combine(ap, "acs.exe")))
                {
                    errorsByProperty[nameof(this.AssettoPath)] = $"Assetto Corsa executable \"{ap}\\acs.exe\" was not found!";
                }
            }

            // The DBOX launcher path is checked only while DBOX is enabled, and it must name an
            // existing file.
            if (this.DboxEnabled)
            {
                if (string.IsNullOrEmpty(this.DboxLauncherPath) || !File.Exists(this.DboxLauncherPath))
                {
                    errorsByProperty[nameof(this.DboxLauncherPath)] = $"DBOX launcher file \"{this.DboxLauncherPath}\" was not found!";
                }
            }

            // Steam is always checked. A null SteamPath reduces to plain "steam.exe", resolved
            // against the current directory.
            var steamPath = Path.Combine(this.SteamPath ?? string.Empty, "steam.exe");
            if (!File.Exists(steamPath))
            {
                errorsByProperty[nameof(this.SteamPath)] = $"Steam.exe \"{steamPath}\" was not found!";
            }

            return errorsByProperty.Count == 0;
        }
    }
}
