// Stand-in for the registry values the Steam client writes (Mono keeps them under ~/.mono/registry).
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace SOLROTIX.StandIns
{
    public static class SteamRegistry
    {
        /// <summary>
        /// Account id of the stand-in user 76561198000000001 in loginusers.vdf.
        /// </summary>
        private const int ActiveUser = 39734273;

        public static void Write(string steamDir, bool loggedIn)
        {
            var steamExe = Path.GetFullPath(Path.Combine(steamDir, "steam.exe"));
            using (var steam = Registry.CurrentUser.CreateSubKey(@"Software\Valve\Steam"))
            {
                steam.SetValue("SteamExe", steamExe.Replace('\\', '/'));
                steam.SetValue("SteamPath", Path.GetDirectoryName(steamExe).Replace('\\', '/'));
            }
            using (var active = Registry.CurrentUser.CreateSubKey(@"Software\Valve\Steam\ActiveProcess"))
            {
                active.SetValue("pid", Process.GetCurrentProcess().Id, RegistryValueKind.DWord);
                active.SetValue("ActiveUser", loggedIn ? ActiveUser : 0, RegistryValueKind.DWord);
            }
            using (var app = Registry.CurrentUser.CreateSubKey(@"Software\Valve\Steam\Apps\244210"))
            {
                app.SetValue("Installed", 1, RegistryValueKind.DWord);
                app.SetValue("Running", 0, RegistryValueKind.DWord);
                app.SetValue("Updating", 0, RegistryValueKind.DWord);
            }
            Console.WriteLine($"Steam registry values written for {steamExe}");
        }
    }
}
