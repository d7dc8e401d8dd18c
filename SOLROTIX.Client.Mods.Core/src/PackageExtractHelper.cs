using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SOLROTIX.Client.Mods.Core
{
    internal static class PackageExtractHelper
    {
        /// <summary>
        /// Extensions of files that run by themselves; no package may bring them in.
        /// </summary>
        private static readonly string[] ExecutableExtensions = { ".exe", ".com", ".bat", ".cmd", ".msi", ".scr", ".ps1", ".vbs", ".lnk" };

        /// <summary>
        /// Extracts the entries the filter accepts into targetFolder, overwriting existing files,
        /// and reports progress by uncompressed bytes, 0 to 100. Cancellation is checked before
        /// each entry. With deleteZipAfterExtract the archive is deleted once everything is out.
        /// </summary>
        public static async Task ExtractZipWithProgress(string zipFile, string targetFolder, Action<int> progress, bool deleteZipAfterExtract, CancellationToken? cancellationToken, Func<string, bool> filter)
        {
            await Task.Run(() =>
            {
                using (var archive = ZipFile.OpenRead(zipFile))
                {
                    var entries = archive.Entries.Where(x => !string.IsNullOrEmpty(x.Name) && (filter == null || filter(x.FullName))).ToList();
                    var totalBytes = Math.Max(1, entries.Sum(x => x.Length));
                    long doneBytes = 0;

                    progress?.Invoke(0);

                    foreach (var entry in entries)
                    {
                        cancellationToken?.ThrowIfCancellationRequested();

                        var targetPath = Path.Combine(targetFolder, entry.FullName.Replace('\\', '/'));
                        Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
                        entry.ExtractToFile(targetPath, true);

                        doneBytes += entry.Length;
                        progress?.Invoke((int)(doneBytes * 100 / totalBytes));
                    }
                }
            });

            if (deleteZipAfterExtract)
            {
                File.Delete(zipFile);
            }
        }

        /// <summary>
        /// Refuses entries that would land outside the target folder (rooted paths, drive letters,
        /// ".." segments) and executable files.
        /// </summary>
        public static bool DefaultExtractFilterEntries(string entryPath)
        {
            var path = entryPath.Replace('\\', '/').Trim();

            if (path.StartsWith("/") || path.Contains(":") || path.Split('/').Any(x => x == ".."))
                return false;

            var extension = Path.GetExtension(path).ToLowerInvariant();
            if (ExecutableExtensions.Contains(extension))
                return false;

            return true;
        }
    }
}
