/*
 * Verifies a mod's files against a map from relative path to rule. A rule is file_count:N with an
 * optional extension, file_md5 followed by one or more hashes of which any may match, no_file,
 * file, or a bare MD5 hash. Every entry is checked, each problem goes to the optional callback,
 * and the result is true only when nothing failed. A value with two or more parts and an unknown
 * prefix matches no branch and passes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace SOLROTIX.Client.Mods.Core
{
    internal class ModChecksumHelper
    {
        public static bool CheckChecksums(IDictionary<string, string> checksums, string path, Action<string> errorMessage)
        {
            var hasErrors = false;

            foreach (var checksum in checksums)
            {
                var fullPath = Path.Combine(path, checksum.Key);

                var checksumValue = checksum.Value;

                var checksumParts = checksumValue.Split(':');

                // For example, file_count:12:dds gives count 12 and extension dds, and counts
                // *.dds files in the folder path+key.
                if (checksumParts.Length > 1 && checksumParts[0] == "file_count")
                {
                    var countParsed = int.TryParse(checksumParts[1], out var count);

                    var fileExtension = checksumParts.Length >= 3 ? checksumParts[2] : null;


                    // The extension must be only letters and digits, so characters such as * or
                    // path separators never reach the search pattern.
                    if (!countParsed ||
                        (fileExtension != null &&
                         !fileExtension.All(x => Char.IsLetterOrDigit(x))))
                    {
                        errorMessage?.Invoke("Invalid mod data");
                        hasErrors = true;
                    }
                    else
                    {
                        if (!CheckFileCount(fullPath, count, fileExtension, errorMessage))
                        {
                            hasErrors = true;
                        }
                    }
                }
                else if (checksumParts.Length >= 2 && checksumParts[0] == "file_md5")
                {
                    // Any stops at the first matching hash, but each earlier non-matching hash
                    // still reports through the callback.
                    if (!checksumParts.Skip(1).Any(c => CheckFileMd5Hash(fullPath, c, errorMessage)))
                    {
                        hasErrors = true;
                    }
                }
                else if (checksumValue == "no_file")
                {
                    if (File.Exists(fullPath))
                    {
                        errorMessage?.Invoke($"{fullPath} should not exist");
                        hasErrors = true;
                    }
                }
                else if (checksumValue == "file")
                {
                    if (!File.Exists(fullPath))
                    {
                        errorMessage?.Invoke($"{fullPath} does not exist");
                        hasErrors = true;
                    }
                }
                else if (checksumParts.Length == 1)
                {
                    // no_file and file are also single-part values, so they are matched before
                    // this bare-hash branch.
                    if (!CheckFileMd5Hash(fullPath, checksumValue, errorMessage))
                    {
                        hasErrors = true;
                    }
                }
            }

            return !hasErrors;
        }

        /// <summary>
        /// Compares the lowercase hex digest with the expected value lowercased, so uppercase
        /// hashes are accepted. A missing file reports that it is missing and fails.
        /// </summary>
        static bool CheckFileMd5Hash(string fullPath, string checksum, Action<string> errorMessage)
        {
            if (File.Exists(fullPath))
            {
                using (var md5 = MD5.Create())
                {
                    using (var stream = File.OpenRead(fullPath))
                    {
                        var hash = md5.ComputeHash(stream);
                        var actual = string.Join("", hash.Select(x => x.ToString("x2")));
                        if (actual == checksum.ToLower())
                        {
                            return true;
                        }
                        else
                        {
                            if (errorMessage != null)
                            {
                                errorMessage.Invoke($"{fullPath} does not match");
                            }

                            return false;
                        }
                    }
                }

            }
            else
            {
                if (errorMessage != null)
                {
                    errorMessage.Invoke($"{fullPath} is missing");
                }

                return false;
            }

        }

        /// <summary>
        /// Requires an exact count. A missing folder makes EnumerateFiles throw, and nothing here
        /// catches it.
        /// </summary>
        private static bool CheckFileCount(string folderPath, int count, string fileExtension = null, Action<string> errorMessage = null)
        {
            var filesInFolder = fileExtension == null
                ? Directory.EnumerateFiles(folderPath)
                : Directory.EnumerateFiles(folderPath, "*." + fileExtension);

            var actual = filesInFolder.Count();

            if (actual == count)
            {
                return true;
            }

            if (errorMessage != null)
            {
                errorMessage.Invoke("Folder " + folderPath + " contains more files than it should (");
            }

            return false;
        }
    }
}
