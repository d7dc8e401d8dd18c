/*
 * Builds a throwaway game and documents folder pair with one app installed and enabled in
 * python.ini, plus a zip of a second app served by a local HTTP server. The server answers HEAD
 * with the archive size and GET with the bytes from an optional Range start, and it records every
 * start offset in RangeRequests so tests can prove a download resumed. Three mod records describe
 * the installed app, the downloadable one and one of an unknown type. LeavePartialDownload seeds
 * the download cache with half the archive, and Dispose stops the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading;
using SOLROTIX.Client.Core;
using SOLROTIX.Client.Core.Dtos;

namespace SOLROTIX.Tests
{
    /// <summary>
    /// A game folder with one installed and enabled app, and a server that hands out the archive
    /// of a missing app with HEAD sizes and Range requests.
    /// </summary>
    public sealed class ContentFixture : IDisposable
    {
        /// <summary>
        /// A bytesPerSecond of 0 sends at full speed; a positive value throttles, e.g. 8192 gives a
        /// 500 ms sleep after each 4096-byte block.
        /// </summary>
        public ContentFixture(int bytesPerSecond = 0)
        {
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "content-" + Guid.NewGuid())).FullName;
            Settings = new SettingsModel
            {
                AssettoPath = Directory.CreateDirectory(Path.Combine(root, "assettocorsa")).FullName,
                MyAssettoPath = Directory.CreateDirectory(Path.Combine(root, "documents")).FullName,
            };
            Directory.CreateDirectory(Path.Combine(Settings.AssettoPath, "apps", "python", "installed_app"));
            File.WriteAllText(Path.Combine(Settings.AssettoPath, "apps", "python", "installed_app", "installed_app.py"), "print('hi')");
            Directory.CreateDirectory(Path.Combine(Settings.MyAssettoPath, "cfg"));
            // OTHER_APP stays ACTIVE=0 so tests can check that enabling a new app touches only its
            // own section.
            File.WriteAllText(Path.Combine(Settings.MyAssettoPath, "cfg", "python.ini"), "[INSTALLED_APP]\nACTIVE=1\n\n[OTHER_APP]\nACTIVE=0\n");

            Archive = Path.Combine(root, "missing_app.zip");
            // The fixed seed 7 makes the archive the same on every run, so its length, and the
            // half used for a partial download, stay stable.
            var random = new Random(7);
            using (var zip = ZipFile.Open(Archive, ZipArchiveMode.Create))
            {
                // Besides the app's own files, the list holds a root readme, an executable, a path
                // leading out of the game folder and a game config file, all of which
                // AssertInstalled expects extraction to leave out.
                foreach (var entry in new[] { "apps/python/missing_app/missing_app.py", "apps/python/missing_app/lib/data.txt", "content/gui/icons/missing_app.png", "readme.txt", "apps/python/missing_app/setup.exe", "../escape.txt", "system/cfg/assetto_corsa.ini" })
                {
                    using (var writer = new StreamWriter(zip.CreateEntry(entry).Open()))
                    {
                        // Each entry holds its name plus the base64 of 30000 random bytes, so the
                        // files are large and hard to compress and the archive spans many
                        // 4096-byte blocks.
                        var noise = new byte[30000];
                        random.NextBytes(noise);
                        writer.Write(entry + Convert.ToBase64String(noise));
                    }
                }
            }

            Server = new LocalHttpServer(context =>
            {
                var bytes = File.ReadAllBytes(Archive);
                long start = 0;
                var range = context.Request.Headers["Range"];
                if (range != null)
                {
                    // Handles only the open-ended form "bytes=N-": Substring(6) drops "bytes=" and
                    // TrimEnd drops the dash, so "bytes=20480-" resumes at offset 20480 with
                    // status 206.
                    start = long.Parse(range.Substring(6).TrimEnd('-'));
                    RangeRequests.Add(start);
                    context.Response.StatusCode = 206;
                }
                // The length is what remains after the start offset; a HEAD request gets only this
                // header and no body.
                context.Response.ContentLength64 = bytes.Length - start;
                if (context.Request.HttpMethod == "HEAD")
                {
                    return;
                }
                for (var i = start; i < bytes.Length; i += 4096)
                {
                    context.Response.OutputStream.Write(bytes, (int)i, (int)Math.Min(4096, bytes.Length - i));
                    if (bytesPerSecond > 0)
                    {
                        Thread.Sleep(4096 * 1000 / bytesPerSecond);
                    }
                }
            });

            var uid = "missing-" + Guid.NewGuid().ToString("N");
            Installed = new GameModDto { Uid = "installed-" + Guid.NewGuid().ToString("N"), Name = "Installed app", Type = "AcApp", Version = "1", Data = "{\"GameName\":\"installed_app\"}", Checksums = new Dictionary<string, string> { ["apps/python/installed_app/installed_app.py"] = "file" } };
            // Only Missing has a Url, pointing at this server; Installed carries a "file" checksum
            // rule on its script, and Unknown has a type no handler knows.
            Missing = new GameModDto { Uid = uid, Name = "Missing app", Type = "AcApp", Version = "2", Url = Server.Url + "/mods/missing_app.zip", Data = "{\"GameName\":\"missing_app\"}" };
            Unknown = new GameModDto { Uid = "unknown-" + Guid.NewGuid().ToString("N"), Name = "Strange thing", Type = "Hovercraft", Version = "1" };
        }

        public SettingsModel Settings { get; }

        public string Archive { get; }

        public LocalHttpServer Server { get; }

        public List<long> RangeRequests { get; } = new List<long>();

        public GameModDto Installed { get; }

        public GameModDto Missing { get; }

        public GameModDto Unknown { get; }

        /// <summary>
        /// The cache path for the Missing mod, whose Version "2" appears as the _2 suffix.
        /// </summary>
        public string DownloadedFile => Path.Combine(Constants.AppDataFolder, "Downloads", Missing.Uid + "_2.zip");

        /// <summary>
        /// Leaves the first half of the archive in the download cache, as an interrupted download
        /// does.
        /// </summary>
        public void LeavePartialDownload()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(DownloadedFile));
            var bytes = File.ReadAllBytes(Archive);
            // Keeps Length / 2 bytes, e.g. 20500 of 41000, which is also the offset the resumed
            // download must request.
            File.WriteAllBytes(DownloadedFile, bytes.Take(bytes.Length / 2).ToArray());
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
