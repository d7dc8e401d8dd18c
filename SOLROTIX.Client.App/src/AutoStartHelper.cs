/*
 * Checks, creates and removes an autostart shortcut with a caller-given name in the current user's
 * Startup folder. IsInstalled returns false when there is no Startup folder, while Install and
 * Uninstall throw a UserException in that case. IsInstalled adds ".lnk" to the name itself, but
 * Install and Uninstall pass the path without an extension.
 */
using System;
using System.IO;
using SOLROTIX.Client.Core.Exceptions;

namespace SOLROTIX.Client.App
{
    /// <summary>
    /// Autostart is a shortcut in the user's Startup folder that starts the app with /hide.
    /// </summary>
    public static class AutoStartHelper
    {
        public static bool IsInstalled(string name)
        {
            var startupFolder = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
            // The check must test for an empty folder path first; for example, name "App" is
            // looked up as "<Startup>\App.lnk".
            return !string.IsNullOrEmpty(startupFolder) && File.Exists(Path.Combine(startupFolder, name) + ".lnk");
        }

        public static void Install(string name, string executablePath)
        {
            ShortcutHelper.Create(Path.Combine(GetStartupFolder(), name), executablePath, "/hide");
        }

        public static void Uninstall(string name)
        {
            ShortcutHelper.Delete(Path.Combine(GetStartupFolder(), name));
        }

        private static string GetStartupFolder()
        {
            var startupFolder = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
            if (string.IsNullOrEmpty(startupFolder))
            {
                // Throwing here matters: with an empty folder, Path.Combine would return the bare
                // name, a path relative to the working directory.
                throw new UserException("This system has no Startup folder for autostart");
            }
            return startupFolder;
        }
    }
}
