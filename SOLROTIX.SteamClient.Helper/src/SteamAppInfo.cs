/*
 * Describes one installed Steam app: id, install folder and installed DLC ids.
 */
namespace SOLROTIX.SteamClient.Helper
{
    public class SteamAppInfo
    {
        public int AppId { get; set; }
        public string FolderPath { get; set; }
        public int[] InstalledDlcAppIds { get; set; }
    }
}
