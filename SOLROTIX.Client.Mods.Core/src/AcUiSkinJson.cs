/*
 * Plain holder of four string fields for a skin: skinname, drivername, number and team.
 */
namespace SOLROTIX.Client.Mods.Core
{
    public class AcUiSkinJson
    {
        public string skinname { get; set; }
        public string drivername { get; set; }
        public string number { get; set; }
        public string team { get; set; }
    }
}
