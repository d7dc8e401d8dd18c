/*
 * Copies a directory tree recursively, overwriting existing target files and optionally copying
 * only files that match a search pattern. Copy turns the two paths into DirectoryInfo objects and
 * hands them to CopyAll.
 */
using System.IO;

namespace SOLROTIX.Client.Core
{
    public class FileCopyHelper
    {
        public static void Copy(string sourceDirectory, string targetDirectory, string? filter = null)
        {
            var diSource = new DirectoryInfo(sourceDirectory);
            var diTarget = new DirectoryInfo(targetDirectory);

            CopyAll(diSource, diTarget, filter);
        }

        public static void CopyAll(DirectoryInfo source, DirectoryInfo target, string? filter = null)
        {
            var fis = filter != null ? source.GetFiles(filter) : source.GetFiles();

            // With a filter, a target folder is created only when this level has matching files.
            // Subfolders are still visited, so a deeper match creates its whole parent chain
            // through CreateDirectory.
            if (filter == null || fis.Length > 0)
            {
                Directory.CreateDirectory(target.FullName);
            }

            // Copy each file into the new directory.
            foreach (FileInfo fi in fis)
            {
                fi.CopyTo(Path.Combine(target.FullName, fi.Name), true);
            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                DirectoryInfo nextTargetSubDir =
                    new DirectoryInfo(Path.Combine(target.FullName, diSourceSubDir.Name));
                CopyAll(diSourceSubDir, nextTargetSubDir, filter);
            }
        }
    }
}
