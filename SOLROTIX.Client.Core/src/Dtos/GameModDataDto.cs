/*
 * Plain data shape that GameModDto.GetData deserializes from a mod's Data JSON string: names,
 * paths, file lists and Steam app ids. Numeric fields read 0 and the others null when the JSON
 * leaves them out.
 */
namespace SOLROTIX.Client.Core.Dtos
{
    public class GameModDataDto
    {
        public string Type { get; set; }

        public string GameName { get; set; }

        public string[] Cars { get; set; }

        public string[] Tracks { get; set; }

        public string SkinName { get; set; }

        public string ConfigName { get; set; }

        public string[] SkinNames { get; set; }

        public string RelativePath { get; set; }

        public string[] CheckFiles { get; set; }

        public int SteamAppId { get; set; }

        public int SteamDlcAppId { get; set; }

        public string CspMinVersion { get; set; }
    }
}
