/*
 * Tests the game launcher end to end against executables laid out like a Steam install. First the
 * launcher alone writes race.ini, edits assetto_corsa.ini and tracks the game process until it
 * exits. Then the main form runs the same launch through its API request. Each test lays out a
 * fresh temp game folder, and every launch reads the same car, track and server values from one
 * shared request. The form test drives the form's private timer and state methods by reflection,
 * in this order: direct launch, end of run, confirmed launch with a countdown, then a launch that
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using IniParser.Parser;
using SOLROTIX.Client.Core;
using SOLROTIX.Client.Core.Dtos;
using SOLROTIX.Client.Mods.Core;
using Xunit;

namespace SOLROTIX.Tests
{
    /// <summary>
    /// Launches the native game stand-in (stubs/native), which writes its log under
    /// $HOME/Assetto Corsa like the game does under Documents.
    /// </summary>
    public class AcGameLauncherTests
    {
        /// <summary>
        /// The executables are copied from a "native" folder beside the test assembly; CodeBase is
        /// a URI, so Uri.LocalPath turns it into a file path.
        /// </summary>
        private static readonly string StandInDir = Path.Combine(Path.GetDirectoryName(new Uri(typeof(AcGameLauncherTests).Assembly.CodeBase).LocalPath), "native");

        private static SettingsModel LayOutGame(SettingsModel.ACLaunchMethodEnum method)
        {
            // Each call makes a unique temp folder that acts as the Steam root, with the game
            // under steamapps/common/assettocorsa, so runs never share game files.
            var steam = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "launch-" + Guid.NewGuid())).FullName;
            var game = Directory.CreateDirectory(Path.Combine(steam, "steamapps", "common", "assettocorsa")).FullName;
            Directory.CreateDirectory(Path.Combine(game, "system", "cfg"));
            // SUPPRESS starts at 1 so the launch test can see it turned to 0, and FPS=60 shows
            // that other keys survive the edit.
            File.WriteAllText(Path.Combine(game, "system", "cfg", "assetto_corsa.ini"), "[LOG]\nSUPPRESS=1\n[VIDEO]\nFPS=60\n");
            File.Copy(Path.Combine(StandInDir, "steam.exe"), Path.Combine(steam, "steam.exe"));
            File.Copy(Path.Combine(StandInDir, "acs.exe"), Path.Combine(game, "acs.exe"));

            // Set for the whole process before any launch; the waits below allow up to 15 s for
            // the game to exit, well past this value of 2.
            Environment.SetEnvironmentVariable("ACS_STANDIN_SECONDS", "2");
            // MyAssettoPath is the user's real Documents\Assetto Corsa, not a temp folder, so
            // every test writes and reads race.ini there.
            return new SettingsModel
            {
                SteamPath = steam,
                AssettoPath = game,
                MyAssettoPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Assetto Corsa"),
                ACLaunchMethod = method,
            };
        }

        private static LaunchAcRequestDto Request()
        {
            // One app mod and one CSP mod make the mod list non-empty; TrackConfig is empty, so
            // the track is given without a layout.
            return new LaunchAcRequestDto
            {
                RemoteIp = "127.0.0.1", TcpPort = 9600, HttpPort = 8081, Title = "Sunday Cup", Password = "pw",
                DriverName = "Jane Driver", DriverGuid = "76561198000000001", Car = "ks_mazda_mx5_cup", Skin = "00_red",
                Track = "magione", TrackConfig = "", NationalityCode3 = "ITA", Params = "postAcSceneWait=0",
                Mods = new List<GameModDto>
                {
                    new GameModDto { Uid = "app-1", Type = "AcApp", Data = "{\"GameName\":\"timer\"}" },
                    new GameModDto { Uid = "csp-1", Type = "AcCsp", Data = "{}" },
                },
            };
        }

        [Theory]
        [InlineData(SettingsModel.ACLaunchMethodEnum.DirectAcs)]
        [InlineData(SettingsModel.ACLaunchMethodEnum.SteamLaunch)]
        public void Launch_writes_race_ini_enables_logging_and_waits_for_the_game(SettingsModel.ACLaunchMethodEnum method)
        {
            var settings = LayOutGame(method);
            var request = Request();
            var launcher = new AcGameLauncher(settings, new TestLogger());

            launcher.Launch(request, request.Mods, false);

            Assert.True(launcher.CheckIsRunning());
            // race.ini lands in MyAssettoPath/cfg, and each value below comes from a field of
            // Request(), e.g. TcpPort 9600 becomes SERVER_PORT and HttpPort 8081 becomes
            // SERVER_HTTP_PORT.
            var race = new IniDataParser().Parse(File.ReadAllText(Path.Combine(settings.MyAssettoPath, "cfg", "race.ini")));
            Assert.Equal("ks_mazda_mx5_cup", race["RACE"]["MODEL"]);
            Assert.Equal("00_red", race["CAR_0"]["SKIN"]);
            Assert.Equal("magione", race["RACE"]["TRACK"]);
            Assert.Equal("127.0.0.1", race["REMOTE"]["SERVER_IP"]);
            Assert.Equal("9600", race["REMOTE"]["SERVER_PORT"]);
            Assert.Equal("8081", race["REMOTE"]["SERVER_HTTP_PORT"]);
            Assert.Equal("Jane Driver", race["CAR_0"]["DRIVER_NAME"]);
            Assert.Equal("ITA", race["CAR_0"]["NATION_CODE"]);
            Assert.Equal("0", race["GHOST_CAR"]["RECORDING"]);
            var ini = new IniFile(Path.Combine(settings.AssettoPath, "system", "cfg", "assetto_corsa.ini"));
            ini.ReadIfExists();
            // SUPPRESS was 1 in the laid-out file; the launch sets it to 0 and leaves FPS=60 as it
            // was.
            Assert.Equal("0", ini.GetValue("LOG", "SUPPRESS"));
            Assert.Equal("60", ini.GetValue("VIDEO", "FPS"));

            // Polls every 200 ms for at most 15 s and then requires the process to have ended, so
            // a game that never exits fails the test instead of hanging it.
            var until = DateTime.Now.AddSeconds(15);
            while (launcher.CheckIsRunning() && DateTime.Now < until)
            {
                Thread.Sleep(200);
            }
            Assert.False(launcher.CheckIsRunning());
        }

        [Fact]
        public void LaunchAc_callback_shows_running_until_the_game_ends_and_a_failure_in_the_error_panel()
        {
            var game = LayOutGame(SettingsModel.ACLaunchMethodEnum.DirectAcs);
            using (var app = new MainFormHarness())
            {
                // Only the temp layout's paths go into the harness's own settings; with
                // ConfirmGameLaunch off, the API request launches at once.
                app.Settings.SteamPath = game.SteamPath;
                app.Settings.AssettoPath = game.AssettoPath;
                app.Settings.MyAssettoPath = game.MyAssettoPath;
                app.Settings.ACLaunchMethod = SettingsModel.ACLaunchMethodEnum.DirectAcs;
                app.Settings.ConfirmGameLaunch = false;
                app.Settings.DboxEnabled = false;
                var button = app.Get<System.Windows.Forms.Button>("actionButton");

                // The request arrives on the API thread like a remote call; Success and the
                // "Running..." caption show that the game started without any confirmation.
                var launched = app.CallFromApiThread<LaunchAcResponseDto>("ApiLaunchRequest", Request());

                Assert.True(launched.Success);
                Assert.Equal("Running...", button.Text);
                Assert.Contains("Jane Driver", File.ReadAllText(Path.Combine(game.MyAssettoPath, "cfg", "race.ini")));

                // The one-second timer runs while the window is shown; its ticks end the run.
                typeof(SOLROTIX.Client.App.MainForm).GetField("_activated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(app.Form, true);
                // Each Invoke counts as one timer tick; the loop ticks every 200 ms, for up to 15
                // s, until the caption leaves "Running...", and then the form must have dropped
                // its launcher.
                var tick = typeof(SOLROTIX.Client.App.MainForm).GetMethod("Timer1Second", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var until = DateTime.Now.AddSeconds(15);
                while (button.Text == "Running..." && DateTime.Now < until)
                {
                    Thread.Sleep(200);
                    tick.Invoke(app.Form, null);
                }
                Assert.NotEqual("Running...", button.Text);
                Assert.Null(app.Get<AcGameLauncher>("_launcher"));

                // As after a passed check with Steam running and the game installed.
                foreach (var flag in new[] { "_isUpToDate", "_isSteamRunning", "_isSteamUserLoggedIn", "_settingsValid" })
                {
                    typeof(SOLROTIX.Client.App.MainForm).GetField(flag, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(app.Form, true);
                }
                // The detected game list must also hold "Assetto Corsa"; with ConfirmGameLaunch
                // on, the next request waits for the user instead of launching.
                app.Get<List<string>>("_detectedGames").Add("Assetto Corsa");
                app.Settings.ConfirmGameLaunch = true;
                Assert.True(app.CallFromApiThread<LaunchAcResponseDto>("ApiLaunchRequest", Request()).Success);
                // The caption counts down from 10 while the form stays idle (_isBusy false); after
                // sleeping just over a second, UpdateState recomputes it to 9.
                Assert.Equal("Launch - Sunday Cup (10)", button.Text);
                Assert.False(app.Get<bool>("_isBusy"));
                Thread.Sleep(1100);
                typeof(SOLROTIX.Client.App.MainForm).GetMethod("UpdateState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(app.Form, null);
                Assert.Equal("Launch - Sunday Cup (9)", button.Text);
                // The click confirms the pending launch, which finishes asynchronously, so a pool
                // task waits for _launcher and the "Running..." caption while Pump keeps the
                // form's message loop turning.
                var click = typeof(SOLROTIX.Client.App.MainForm).GetMethod("actionButton_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                click.Invoke(app.Form, new object[] { button, EventArgs.Empty });
                MainFormHarness.Pump(System.Threading.Tasks.Task.Run(() =>
                {
                    while (app.Get<AcGameLauncher>("_launcher") == null || button.Text != "Running...") Thread.Sleep(50);
                }));
                Assert.Equal("Running...", button.Text);
                // Waits 3 s, more than the ACS_STANDIN_SECONDS value of 2, then ticks once before
                // ConfirmGameLaunch is switched off for the last request.
                Thread.Sleep(3000);
                tick.Invoke(app.Form, null);
                app.Settings.ConfirmGameLaunch = false;

                // Without acs.exe the DirectAcs launch cannot start; the API reports failure and
                // the error panel's messageLabel carries "executable not found".
                File.Delete(Path.Combine(game.AssettoPath, "acs.exe"));
                var failed = app.CallFromApiThread<LaunchAcResponseDto>("ApiLaunchRequest", Request());

                Assert.False(failed.Success);
                var message = app.Get<SOLROTIX.Client.App.ErrorPanelControl>("errorPanelControl1").Controls.OfType<System.Windows.Forms.Label>().Single(x => x.Name == "messageLabel").Text;
                Assert.Contains("executable not found", message);
            }
        }
    }
}
