/*
 * Lists a car's skins as one AcSkin per subfolder of content/cars/<model>/skins under the game
 * folder, titled by folder name. It yields nothing when that folder is missing, and the directory
 * is only read as the caller enumerates.
 */
using System.Collections.Generic;
using System.IO;

namespace SOLROTIX.Client.Mods.Core
{
    public class AcSkinsReader
    {
        private readonly string _assettoCorsaPath;
        public AcSkinsReader(string assettoCorsaPath)
        {
            _assettoCorsaPath = assettoCorsaPath;
        }

        public IEnumerable<AcSkin> EnumerateAll(string carModel)
        {
            var skinsDirPath = Path.Combine(_assettoCorsaPath, "content", "cars", carModel, "skins");

            if (Directory.Exists(skinsDirPath))
            {
                foreach (var skinDirPath in Directory.EnumerateDirectories(skinsDirPath))
                {
                    var skin = new AcSkin
                    {
                        CarModel = carModel,
                        SkinFolder = skinDirPath,
                        Skinname = Path.GetFileName(skinDirPath),
                    };

                    skin.Title = skin.Skinname;

                    yield return skin;
                }
            }
        }
    }
}
