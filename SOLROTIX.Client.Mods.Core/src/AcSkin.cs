/*
 * Plain data for one car skin: folder, name, car model, display title, team, and an error text.
 */
namespace SOLROTIX.Client.Mods.Core
{
    public class AcSkin
    {
        public string Title { get; set; }
        public string TeamName { get; set; }
        public string SkinFolder { get; set; }
        public string Skinname { get; set; }
        public string CarModel { get; set; }
        public string ErrorMessage { get; set; }
    }
}
