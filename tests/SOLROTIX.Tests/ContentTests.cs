/*
 * Drives content checking and installation through the main form's API against ContentFixture,
 * then tests the building blocks directly. The check test shows that missing and unknown mods are
 * reported in request order, and that a passing result is cached until IgnoreCache forces a
 * recheck. Installation runs both through the form and through the serialized command run in this
 * process, and both paths share AssertInstalled, which checks the extraction filter and the
 * python.ini edit. The last two tests pin down the default extract filter and each checksum rule
 * form case by case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SOLROTIX.Client.App;
using SOLROTIX.Client.Core;
using SOLROTIX.Client.Core.Dtos;
using SOLROTIX.Client.Mods.Core;
using Xunit;

namespace SOLROTIX.Tests
{
    public class ContentTests
    {
        [Fact]
        public void CheckContent_lists_missing_and_unknown_mods_and_then_serves_the_installed_one_from_the_cache()
        {
            using (var content = new ContentFixture())
            using (var app = new MainFormHarness())
            {
                app.Settings.AssettoPath = content.Settings.AssettoPath;
                app.Settings.MyAssettoPath = content.Settings.MyAssettoPath;
                app.Settings.OverrideVerifiedModUids = null;

                // Installed passes and is left out; Missing and Unknown come back in request
                // order, each with its own reason, so "Hovercraft" appears only in the second
                // message.
                var result = app.CallFromApiThread<CheckContentResultDto>("ApiCheckContent",
                    new CheckContentRequestDto { Mods = new[] { content.Installed, content.Missing, content.Unknown } });

                Assert.False(result.Success);
                Assert.Equal(new[] { content.Missing.Uid, content.Unknown.Uid }, result.InstallMods.Select(x => x.Uid));
                Assert.Contains("missing_app", result.InstallMods[0].ErrorMessage);
                Assert.DoesNotContain("Hovercraft", result.InstallMods[0].ErrorMessage);
                Assert.Contains("Hovercraft", result.InstallMods[1].ErrorMessage);

                // After the app's folder is deleted, a plain check still succeeds from the earlier
                // result; only IgnoreCache reads the disk again and fails.
                Directory.Delete(Path.Combine(content.Settings.AssettoPath, "apps", "python", "installed_app"), true);
                var cached = app.CallFromApiThread<CheckContentResultDto>("ApiCheckContent", new CheckContentRequestDto { Mods = new[] { content.Installed } });
                Assert.True(cached.Success);

                var forced = app.CallFromApiThread<CheckContentResultDto>("ApiCheckContent", new CheckContentRequestDto { IgnoreCache = true, Mods = new[] { content.Installed } });
                Assert.False(forced.Success);
            }
        }

        [Fact]
        public void InstallContent_resumes_the_download_extracts_the_allowed_entries_and_enables_the_app()
        {
            using (var content = new ContentFixture())
            using (var app = new MainFormHarness())
            {
                app.Settings.AssettoPath = content.Settings.AssettoPath;
                app.Settings.MyAssettoPath = content.Settings.MyAssettoPath;
                // The cache already holds half the archive, so the install must request only the
                // rest instead of starting over.
                content.LeavePartialDownload();

                var result = app.CallFromApiThread<InstallContentResultDto>("ApiInstallContent", new InstallContentRequestDto { Mods = new[] { content.Missing } });

                Assert.True(result.Success);
                Assert.False(app.Get<ErrorPanelControl>("errorPanelControl1").Visible);
                // Exactly one Range request, starting at half the archive length, proves the
                // download resumed; a fresh download adds nothing to RangeRequests.
                Assert.Equal(new[] { new FileInfo(content.Archive).Length / 2 }, content.RangeRequests);
                AssertInstalled(content);

                // The harness thread runs a Windows Forms context, so blocking waits leave it first.
                var freed = System.Threading.Tasks.Task.Run(() => new ModHelper(content.Settings, new TestLogger(), null).ClearDownloadedMods()).Result;
                // ClearDownloadedMods returns the bytes it freed, at least the archive's size, and
                // removes the cached file.
                Assert.True(freed >= new FileInfo(content.Archive).Length);
                Assert.False(File.Exists(content.DownloadedFile));
            }
        }

        [Fact]
        public void Elevated_copy_runs_the_serialized_install_command()
        {
            using (var content = new ContentFixture())
            {
                MainFormHarness.InitializeLogger();
                // The install command is turned into text and run back through
                // ExecuteInnerCommandAsync in this process; its outcome shows in
                // Environment.ExitCode, which must be 0.
                var text = ElevatedCommand.CreateCommandText(new InstallContentCommand(new InstallContentRequestDto { Mods = new[] { content.Missing } }, content.Settings));

                System.Threading.Tasks.Task.Run(() => ElevatedCommand.ExecuteInnerCommandAsync(text)).Wait();

                Assert.Equal(0, Environment.ExitCode);
                AssertInstalled(content);
            }
        }

        private static void AssertInstalled(ContentFixture content)
        {
            // Files under apps and content must be extracted; the root readme, the executable, the
            // system config and the entry pointing above the game folder must all be absent.
            var game = content.Settings.AssettoPath;
            Assert.True(File.Exists(Path.Combine(game, "apps", "python", "missing_app", "missing_app.py")));
            Assert.True(File.Exists(Path.Combine(game, "apps", "python", "missing_app", "lib", "data.txt")));
            Assert.True(File.Exists(Path.Combine(game, "content", "gui", "icons", "missing_app.png")));
            Assert.False(File.Exists(Path.Combine(game, "readme.txt")));
            Assert.False(File.Exists(Path.Combine(game, "apps", "python", "missing_app", "setup.exe")));
            Assert.False(File.Exists(Path.Combine(game, "system", "cfg", "assetto_corsa.ini")));
            Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(game), "escape.txt")));

            var pythonIni = new IniFile(Path.Combine(content.Settings.MyAssettoPath, "cfg", "python.ini"));
            pythonIni.ReadIfExists();
            // The new app's section gets ACTIVE=1 while OTHER_APP keeps 0; CheckModInstalled must
            // then pass, and if it does not, its messages become the failure text.
            Assert.Equal("1", pythonIni.GetValue("MISSING_APP", "ACTIVE"));
            Assert.Equal("0", pythonIni.GetValue("OTHER_APP", "ACTIVE"));

            var messages = new List<string>();
            Assert.True(System.Threading.Tasks.Task.Run(() => new ModHelper(content.Settings, new TestLogger(), null).CheckModInstalled(content.Missing, messages.Add)).Result, string.Join("; ", messages));
        }

        /// <summary>
        /// Backslash separators are accepted like forward ones; parent-folder steps, rooted or
        /// drive paths, and .exe or .bat files are refused, whatever the letter case of the
        /// extension and even under content.
        /// </summary>
        [Theory]
        [InlineData("apps/python/app/app.py", true)]
        [InlineData("apps\\python\\app\\lib\\x.pyd", true)]
        [InlineData("../apps/python/app/app.py", false)]
        [InlineData("apps/python/../../../etc/passwd", false)]
        [InlineData("/etc/passwd", false)]
        [InlineData("C:/Windows/win.ini", false)]
        [InlineData("apps/python/app/tool.EXE", false)]
        [InlineData("content/gui/run.bat", false)]
        public void Default_extract_filter_refuses_escaping_paths_and_executables(string entry, bool allowed)
        {
            Assert.Equal(allowed, PackageExtractHelper.DefaultExtractFilterEntries(entry));
        }

        [Fact]
        public void Checksums_check_counts_hashes_presence_and_absence()
        {
            // Two .dds files and one .json under skins, plus hello.txt at the root, give known
            // counts: 3 files in all, 2 of them with the dds extension.
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sums-" + Guid.NewGuid())).FullName;
            Directory.CreateDirectory(Path.Combine(root, "skins"));
            File.WriteAllText(Path.Combine(root, "skins", "a.dds"), "a");
            File.WriteAllText(Path.Combine(root, "skins", "b.dds"), "b");
            File.WriteAllText(Path.Combine(root, "skins", "c.json"), "c");
            File.WriteAllText(Path.Combine(root, "hello.txt"), "hello");
            // The expected MD5 of hello.txt in upper-case hex; the file_md5 form below passes with
            // the same digest in lower case.
            const string helloMd5 = "5D41402ABC4B2A76B9719D911017C592";

            // Each pair is checked alone; a bare digest, "file", "no_file", file_count with an
            // optional extension and file_md5 all pass here, and an unknown rule name such as
            // future_rule is accepted.
            var passes = new[]
            {
                ("skins", "file_count:3"),
                ("skins", "file_count:2:dds"),
                ("hello.txt", helloMd5),
                ("hello.txt", "file_md5:00:" + helloMd5.ToLower()),
                ("hello.txt", "file"),
                ("gone.txt", "no_file"),
                ("whatever", "future_rule:1"),
            };
            var messages = new List<string>();
            foreach (var pass in passes)
            {
                Assert.True(ModChecksumHelper.CheckChecksums(new Dictionary<string, string> { [pass.Item1] = pass.Item2 }, root, messages.Add), pass.Item2 + ": " + string.Join("; ", messages));
            }

            // Every one of these must fail and report at least one message; a bare "0123" fails as
            // a digest that does not match.
            var failures = new[]
            {
                ("skins", "file_count:4"),
                ("skins", "file_count:1:d*s"),
                ("hello.txt", "file_md5:00:11"),
                ("gone.txt", "file"),
                ("hello.txt", "no_file"),
                ("hello.txt", "0123"),
            };
            foreach (var failure in failures)
            {
                // Cleared for each case so Assert.NotEmpty sees only this rule's messages.
                messages.Clear();
                Assert.False(ModChecksumHelper.CheckChecksums(new Dictionary<string, string> { [failure.Item1] = failure.Item2 }, root, messages.Add), failure.Item2);
                Assert.NotEmpty(messages);
            }
        }
    }
}
