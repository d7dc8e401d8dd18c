// Stand-in for the client's installer: the server hands out this program under the installer's name.
using System;
using System.IO;
using System.Reflection;

namespace SOLROTIX.StandIns
{
    public static class InstallerStandIn
    {
        public const string NamePrefix = "SOLROTIX-Client-Setup-";

        /// <summary>
        /// Started as SOLROTIX-Client-Setup-VERSION.exe, records the run with that version in
        /// installer-runs.txt beside itself and returns true; under any other name returns false.
        /// </summary>
        public static bool TryRun()
        {
            var exe = Assembly.GetEntryAssembly().Location;
            var name = Path.GetFileNameWithoutExtension(exe);
            if (!name.StartsWith(NamePrefix, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            var line = $"Installer stand-in of SOLROTIX Client {name.Substring(NamePrefix.Length)} ran at {DateTime.Now:s}";
            Console.WriteLine(line);
            File.AppendAllText(Path.Combine(Path.GetDirectoryName(exe), "installer-runs.txt"), line + Environment.NewLine);
            return true;
        }
    }
}
