/*
 * Drives MainForm through MainFormHarness and reflection the way the running program does: API
 * calls from a pool thread while the test thread pumps messages, plus menu clicks and key
 * handling. Each test then reads private fields to check what the window shows. Other tests check
 * settings validation, the problem report zip, and the self-updater against a LocalHttpServer
 * serving a feed and installers. The tests share process-wide state such as the app logger, an
 * environment variable and the API's settings, so each sets what it needs before use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SOLROTIX.Client.API;
using SOLROTIX.Client.App;
using SOLROTIX.Client.Core;
using SOLROTIX.Client.Core.Dtos;
using Xunit;

namespace SOLROTIX.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void Install_command_shows_its_status_and_progress_and_a_cancel_ends_in_the_error_panel()
        {
            // The progress checks below need a reading above 20 and below 100 percent, so the
            // install must not finish within one pump.
            using (var content = new ContentFixture(bytesPerSecond: 60000))
            using (var app = new MainFormHarness())
            {
                app.Settings.AssettoPath = content.Settings.AssettoPath;
                app.Settings.MyAssettoPath = content.Settings.MyAssettoPath;
                var button = app.Get<Button>("actionButton");
                var cancel = app.Get<ToolStripMenuItem>("cancelMenuItem");
                var texts = new HashSet<string>();
                var progress = new List<int>();
                var cancelShown = false;

                // The observer runs on each pump of the test thread, so it samples the button text
                // and progress as the UI thread changes them. Once progress passes 20 percent with
                // cancel enabled, it records whether the menu item is shown and clicks it, which
                // makes the install end with an error.
                app.CallFromApiThread<InstallContentResultDto>("ApiInstallContent", new InstallContentRequestDto { Mods = new[] { content.Missing } }, () =>
                {
                    texts.Add(button.Text);
                    var percent = app.Get<int?>("_actionButtonProgress");
                    // percent is a nullable int, and the comparison is false for null, so nothing
                    // is recorded before the command sets progress or after it clears it.
                    if (percent > 0)
                    {
                        progress.Add(percent.Value);
                        if (percent > 20 && cancel.Enabled)
                        {
                            cancelShown = cancel.Available;
                            cancel.PerformClick();
                        }
                    }
                });

                // Texts are gathered in a set, since the same text is seen on many pumps.
                Assert.Contains("Installing Missing app (1/1)...", texts);
                Assert.Contains(progress, x => x > 20 && x < 100);
                Assert.True(cancelShown);
                var errorPanel = app.Get<ErrorPanelControl>("errorPanelControl1");
                // A cancelled install shows as a failure: the error panel's message label holds
                // the generic install error, and the progress field goes back to null.
                Assert.Equal("Installing game content failed", errorPanel.Controls.OfType<Label>().Single(x => x.Name == "messageLabel").Text);
                Assert.True(errorPanel.Visible);
                Assert.Null(app.Get<int?>("_actionButtonProgress"));
                // Escape is fed straight to ProcessCmdKey as a key-down message (0x100). The
                // assertions show that it hides the error panel and clears the executing command.
                var escape = Message.Create(app.Form.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero);
                var handled = (bool)typeof(MainForm).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(app.Form, new object[] { escape, Keys.Escape });
                Assert.True(handled);
                Assert.False(errorPanel.Visible);
                Assert.Null(app.Get<ICommand>("_executingCommand"));
                // The cancelled install leaves the missing app's python file absent from the game
                // folder.
                Assert.False(File.Exists(Path.Combine(content.Settings.AssettoPath, "apps", "python", "missing_app", "missing_app.py")));
            }
        }

        [Fact]
        public void Closing_the_window_hides_it_and_Exit_stops_the_api_and_closes_it()
        {
            using (var app = new MainFormHarness())
            using (var client = new HttpClient())
            {
                // A port as the update feed suggests it, for when 42010-42012 are taken.
                var suggested = LocalHttpServer.FreePort();
                app.Get<SelfUpdater>("_updater").WebSuggestedApiPorts = new[] { suggested };
                Action startStopApi = () => typeof(MainForm).GetMethod("StartStopApi", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(app.Form, null);

                // While other listeners hold the ports the start fails; once they are free the
                // next start succeeds and its error is gone.
                var blockers = new[] { 42010, 42011, 42012, suggested }.Select(port => new TcpListener(IPAddress.Loopback, port)).ToList();
                foreach (var blocker in blockers)
                {
                    // Start throws SocketException when something else already holds that port;
                    // the port stays taken either way, which is all the first start needs.
                    try { blocker.Start(); } catch (SocketException) { }
                }
                // StartStopApi records the failure in _apiErrorMessage, so the test reads that
                // field.
                startStopApi();
                Assert.NotNull(app.Get<string>("_apiErrorMessage"));
                blockers.ForEach(x => x.Stop());
                startStopApi();
                Assert.Null(app.Get<string>("_apiErrorMessage"));
                // The ping at this port answers below, which shows ListenPort holds the port the
                // successful start bound.
                var ping = $"http://127.0.0.1:{SolrotixApi.Settings.ListenPort}/ping";
                var exit = app.Get<ToolStripMenuItem>("exitMenuItem");
                // Showing starts a check, which keeps the menu disabled until it ends.
                Action showAndWaitForTheCheck = () =>
                {
                    app.Form.Show();
                    // SpinUntil runs on a pool thread so this thread can keep pumping, which lets
                    // the check finish and enable Exit. It gives up after 60 seconds, and Pump
                    // then reports a timeout once its own 60 seconds run out.
                    MainFormHarness.Pump(Task.Run(() => SpinWait.SpinUntil(() => exit.Enabled, 60000)));
                };

                showAndWaitForTheCheck();
                // Close on the shown form only hides it: the form is not disposed and the API
                // still answers ping.
                app.Form.Close();
                Application.DoEvents();
                Assert.False(app.Form.Visible);
                Assert.False(app.Form.IsDisposed);
                Assert.NotEmpty(client.GetStringAsync(ping).Result);

                showAndWaitForTheCheck();
                // Exit closes the form, and Application.Exit closes it once more; a third close
                // would repeat without end and crash the test host, so it fails here instead.
                // Closing is raised before the form's own FormClosing handler.
                var closes = 0;
                // The handler counts closes, and a failed assert thrown here escapes from the
                // close call itself.
                app.Form.Closing += (sender, e) => Assert.True(++closes <= 2, "Exit closed the form again and again");
                exit.PerformClick();
                Application.DoEvents();
                Assert.True(app.Form.IsDisposed);
                // After Exit the API is stopped, so the ping request fails.
                Assert.ThrowsAny<Exception>(() => client.GetStringAsync(ping).Result);
            }
        }

        [Fact]
        public void Settings_validation_files_each_error_under_the_field_the_dialog_marks()
        {
            var settings = new SettingsModel { SteamPath = "/no/steam", AssettoPath = "/no/game", DboxEnabled = true, DboxLauncherPath = "/no/dbox.exe" };

            // Validate returns false and fills errors with one entry per invalid field, keyed by
            // property name.
            Assert.False(settings.Validate(out var errors));

            // Sorting the keys makes the comparison independent of the order in which errors were
            // added.
            Assert.Equal(new[] { "AssettoPath", "DboxLauncherPath", "SteamPath" }, errors.Keys.OrderBy(x => x));
            Assert.Contains("dbox.exe", errors["DboxLauncherPath"]);
            Assert.Contains("steam.exe", errors["SteamPath"]);
        }

        [Fact]
        public void Problem_report_holds_the_description_the_settings_and_the_logs()
        {
            // The report bundles the app logger's file, so the logger is set up and given a known
            // line first.
            MainFormHarness.InitializeLogger();
            SOLROTIX.Client.App.Logger.Current.Info("report test line");

            var report = new ReportForm(new SettingsModel { SteamPath = "/steam/for/report" }).SaveReport("The game did not start");

            // SaveReport returns the path of a zip holding description.txt, state.json with the
            // settings, and logs/client.log.
            using (var zip = ZipFile.OpenRead(report))
            {
                Assert.Equal("The game did not start", new StreamReader(zip.GetEntry("description.txt").Open()).ReadToEnd());
                Assert.Contains("/steam/for/report", new StreamReader(zip.GetEntry("state.json").Open()).ReadToEnd());
                Assert.Contains("report test line", new StreamReader(zip.GetEntry("logs/client.log").Open()).ReadToEnd());
            }
        }

        [Fact]
        public void Self_updater_reads_the_feed_and_downloads_the_named_installer()
        {
            // Feed lines are the version, the installer file name, then a comma list of suggested
            // API ports; the x is skipped, giving 42020 and 42021.
            var feed = "9.1.0.0\nSetup-9.1.exe\n42020,x,42021\n";
            using (var server = new LocalHttpServer(context =>
            {
                var files = new Dictionary<string, string> { ["/feed/latest.txt"] = feed, ["/feed/Setup-9.1.exe"] = "installer bytes", ["/feed/latest.exe"] = "default installer", ["/plain/Setup-9.1.exe"] = "plain installer" };
                // feed is captured by the handler, so reassigning it below changes what the next
                // fetch reads. A null text counts as not found and gets a 503.
                var found = files.TryGetValue(context.Request.Url.AbsolutePath, out var text) && text != null;
                var body = System.Text.Encoding.UTF8.GetBytes(found ? text : "Service unavailable");
                context.Response.StatusCode = found ? 200 : 503;
                context.Response.OutputStream.Write(body, 0, body.Length);
            }))
            {
                // The feed address is taken from this variable when the updater is built, so it is
                // set only around CreateInstance and cleared straight after.
                Environment.SetEnvironmentVariable("SOLROTIX_UPDATER_URL", server.Url + "/feed");
                var updaterType = typeof(MainForm).Assembly.GetType("SOLROTIX.Client.App.SelfUpdater");
                // true lets Activator call a non-public constructor.
                dynamic updater = Activator.CreateInstance(updaterType, true);
                Environment.SetEnvironmentVariable("SOLROTIX_UPDATER_URL", null);

                Func<Tuple<string, string>> fetch = () => ((System.Threading.Tasks.Task<Tuple<string, string>>)updaterType.GetMethod("FetchLatestVersion").Invoke(updater, null)).Result;
                Func<string> download = () => File.ReadAllText(((System.Threading.Tasks.Task<string>)updaterType.GetMethod("DownloadNewVersion").Invoke(updater, null)).Result);
                var latest = fetch();
                Assert.Equal("9.1.0.0", latest.Item1);
                Assert.False((bool)updaterType.GetMethod("AreWeLatestVersion").Invoke(updater, new object[] { latest.Item1 }));
                Assert.Equal(new[] { 42020, 42021 }, (int[])updaterType.GetField("WebSuggestedApiPorts").GetValue(updater));
                Assert.Equal("installer bytes", download());

                // A download address the feed names is taken over TLS only.
                feed = $"9.1.0.0\nSetup-9.1.exe\n\n{server.Url}/plain/Setup-9.1.exe\n";
                // The plain address serves different bytes, so getting "installer bytes" shows
                // that the named address was passed over for the feed path.
                fetch();
                Assert.Equal("installer bytes", download());

                // With no installer name the feed's default one is fetched.
                feed = "9.2.0.0\n";
                // With only a version line, the download falls back to latest.exe under the feed.
                fetch();
                Assert.Equal("default installer", download());

                // An error page gives no version.
                feed = null;
                // The server answers 503 for a null feed, and the fetch task faults.
                Assert.ThrowsAny<Exception>(() => fetch());
            }
        }
    }
}
