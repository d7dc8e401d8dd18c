/*
 * Installs a livery package into the Customs folder of the ACC documents folder, which defaults to
 * Documents\Assetto Corsa Competizione. It also verifies installed files against checksums.
 * Extraction keeps only entries that pass the default filter and lie under cars/ or liveries/.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using SOLROTIX.Client.Core;
using SOLROTIX.Client.Core.Exceptions;

namespace SOLROTIX.Client.Mods.Core
{
    public class AccSkinInstaller
    {
        private readonly string _accDocumentsPath;

        public AccSkinInstaller(string accDocumentsPath = null)
        {
            _accDocumentsPath = accDocumentsPath ?? Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "Assetto Corsa Competizione");
        }

        public async Task Install(string packageFilePath)
        {
            // The folder is not created here; its absence throws a UserException instead of
            // extracting.
            if (!Directory.Exists(_accDocumentsPath))            
                throw new UserException(_accDocumentsPath + " does not exist. If you haven't started Assetto Corsa Competizione yet, try launching it, and try livery upload again.");

            // The package holds Cars/ and Liveries/ at its root, as AccSkinPacker makes it; they
            // belong under Customs.
            await PackageExtractHelper.ExtractZipWithProgress(packageFilePath, Path.Combine(_accDocumentsPath, "Customs"), null, false, null, ExtractEntryFilter);
        }

        /// <summary>
        /// Unlike the AcAppMod filter, backslashes are not converted, so only entry names using
        /// forward slashes can pass the cars/ and liveries/ test.
        /// </summary>
        private bool ExtractEntryFilter(string entry)
        {
            if (!PackageExtractHelper.DefaultExtractFilterEntries(entry))
                return false;

            // Only entries whose lower-cased path starts with cars/ or liveries/ are extracted; all
            // other entries in the package are skipped.
            if (!entry.ToLower().StartsWith("cars/") && !entry.ToLower().StartsWith("liveries/"))
                return false;

            return true;
        }

        public bool Verify(string skinName, IDictionary<string, string> checksums, System.Action<string> errorMessage)
        {
            var path = Path.Combine(_accDocumentsPath, "Customs", "Cars", Path.GetFileName(skinName));            

            // Checksum paths are checked relative to the documents folder itself, not Customs; a
            // null dictionary skips the check and returns true.
            if (checksums != null && !ModChecksumHelper.CheckChecksums(checksums, _accDocumentsPath, errorMessage))
                return false;

            return true;
        }
    }
}
