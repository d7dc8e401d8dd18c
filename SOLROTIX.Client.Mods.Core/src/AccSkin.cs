/*
 * Describes one custom car JSON found by AccSkinsReader, along with its optional livery folder and
 * PNGs; AccSkinPacker uses the file paths to build a package.
 */
using System;

namespace SOLROTIX.Client.Mods.Core
{
    public class AccSkin
    {
        public string Title { get; set; }
        public string TeamName { get; set; }
        public string CarJsonFile { get; set; }
        public string LiveryFolder { get; set; }
        public int CarModel { get; set; }

        // Optional error message
        public string ErrorMessage { get; set; }

        public DateTime LastModified { get; set; }
        /// <summary>
        /// AccSkinsReader sets this when the file was last written less than 60 minutes ago.
        /// </summary>
        public bool IsModifiedRecently { get; set; }

        public string DecalsPngFile { get; set; }
        public string SponsorsPngFile { get; set; }
    }
}
