/*
 * Returns the Assetto Corsa Competizione folder under the user's Documents, or null when that
 * folder does not exist on disk.
 */
using System.IO;

namespace SOLROTIX.Client.Mods.Core
{
    public class AccGameHelper
    {
        public string GetMyDocumentsPath()
        {
            var accFolder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "Assetto Corsa Competizione");
            if (!Directory.Exists(accFolder))
                return null;

            return accFolder;
        }
    }
}
