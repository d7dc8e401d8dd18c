/*
 * Target type for deserializing a custom car JSON file in AccSkinsReader; only these four fields
 * are read.
 */
namespace SOLROTIX.Client.Mods.Core
{
    public class AccCustomCarJson
    {
        public int carModelType { get; set; }
        public string displayName { get; set; }
        public string teamName { get; set; }
        public string customSkinName { get; set; }
    }
}
