using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SOLROTIX.Client.App.Extensions;
using SOLROTIX.Client.Core;
using SOLROTIX.Client.Mods.Core;
using SOLROTIX.SteamClient.Helper;

namespace SOLROTIX.Client.App
{
    internal static class Program
    {
        /// <summary>
        /// Asks for initial ownership. If another process already created this mutex, ownership is
        /// not granted and the WaitOne in Main fails.
        /// </summary>
        private static Mutex _mutex = new Mutex(true, "{049B4577-46B0-4EAA-ADC3-CA82C748734A}");

        /// <summary>
        /// Closes this process's handle of the single-instance mutex, so a copy that this one
        /// starts in its place (self-update) becomes the instance.
        /// </summary>
        internal static void ReleaseSingleInstance()
        {
            _mutex.Dispose();
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            var currentProcess = Process.GetCurrentProcess();
            currentProcess.PriorityClass = ProcessPriorityClass.BelowNormal;

            Logger.Initialize();
            // The API library logs through this same instance, so this has to come after
            // Initialize.
            SOLROTIX.Client.API.Logger.Current = Logger.Current;

            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls13;

            var settings = new SettingsModel();
            try
            {
                // loads from file and checks if the settings were not loaded, falls back to registry, and moves then from the registry to a file
                if (!settings.Load() && settings.LoadFromRegistry())
                {
                    // The registry copy is deleted only after Store returns. If Store throws, the
                    // registry values are kept for the next start.
                    settings.Store();
                    settings.DeleteFromRegistry();
                }
            }
            catch (Exception ex)
            {
                Logger.Current.Error($"Load settings failed: {ex}", ex);
            }

            // This check comes before the single-instance check, so an elevated command runs even
            // while the main instance is open. The command text must follow as the second
            // argument.
            if (args.Length != 0 && args[0] == "/command")
            {
                ElevatedCommand.ExecuteInnerCommandAsync(args[1]).Wait();
                return;
            }

            // Only one instance of SOLROTIX
            if (!_mutex.WaitOne(TimeSpan.Zero, true))
            {
                // Broadcasts WM_SHOWME so the running instance can show itself, then this process
                // exits without opening a window.
                NativeMethods.PostMessage(
                    (IntPtr)NativeMethods.HWND_BROADCAST,
                    NativeMethods.WM_SHOWME,
                    IntPtr.Zero,
                    IntPtr.Zero);
                return;
            }

            try
            {
                // Settings are written to the file only when detection changed something.
                if (SettingsDetector.DetectSettings(settings))
                {
                    settings.Store();
                }

                SettingsMigrator.MigrateToNewest(settings);

                DboxHelper.DetectDbox(settings);

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                var mainForm = new MainForm();

                // "/hide" is accepted at any position in the arguments.
                if (args.Contains("/hide"))
                {
                    mainForm.InitializeHidden();
                }
                else
                {
                    mainForm.Show();
                }

                // Run is called without a form, so closing the main window does not end the loop.
                // Only an explicit Application.Exit does.
                Application.Run();
            }
            finally
            {
                // Released in finally on the same thread that acquired it, even when startup
                // throws.
                _mutex.ReleaseMutex();
                _mutex.Dispose();
            }
        }
    }
}
