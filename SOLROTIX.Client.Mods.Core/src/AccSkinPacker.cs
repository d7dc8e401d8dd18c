/*
 * Builds a zip of one ACC skin in the temp folder. It stages the car JSON under Cars/ and, when a
 * livery folder exists, copies it under Liveries/ with a generated preview.jpg. The staging
 * folder's contents are then zipped and the staging folder is deleted. The resulting layout is
 * what AccSkinInstaller extracts into Customs.
 */
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Processing;
using System.IO;
using System.IO.Compression;
using SOLROTIX.Client.Core;

namespace SOLROTIX.Client.Mods.Core
{
    public class AccSkinPacker
    {
        // Create Assetto Corsa Competizione paint/skin/livery package which contains both the car custom JSON and the corresponding livery folder, if it exists
        public string CreatePackage(AccSkin skin)
        {
            // Names derive from the JSON file name, e.g. "my.json" gives staging folder "my.json"
            // and "SolrotixLiveryPackage_my.json.zip".
            var tempRootFolder = Path.Combine(Path.GetTempPath(), "SolrotixAppTemp");
            var carJsonFileName = Path.GetFileName(skin.CarJsonFile);
            var zipFile = Path.Combine(tempRootFolder, "SolrotixLiveryPackage_" + carJsonFileName + ".zip");
            var stagingFolder = Path.Combine(tempRootFolder, carJsonFileName);            

            // Leftovers from an earlier run with the same JSON name are removed first, because
            // File.Copy without overwrite and ZipFile.CreateFromDirectory both throw when their
            // target already exists.
            if (Directory.Exists(stagingFolder))
                Directory.Delete(stagingFolder, true);

            if (File.Exists(zipFile))
                File.Delete(zipFile);

            Directory.CreateDirectory(stagingFolder);

            try
            {
                Directory.CreateDirectory(Path.Combine(stagingFolder, "Cars"));
                File.Copy(skin.CarJsonFile, Path.Combine(stagingFolder, "Cars", carJsonFileName));

                if (skin.LiveryFolder != null)
                {
                    Directory.CreateDirectory(Path.Combine(stagingFolder, "Liveries"));
                    FileCopyHelper.Copy(skin.LiveryFolder, Path.Combine(stagingFolder, "Liveries", Path.GetFileName(skin.LiveryFolder)));
                    // The preview is written into the staged copy, so the user's own livery folder
                    // is not modified.
                    GeneratePreviewJpgFile(skin, Path.Combine(stagingFolder, "Liveries", Path.GetFileName(skin.LiveryFolder), "preview.jpg"));
                }

                // Passing false for includeBaseDirectory puts Cars/ and Liveries/ at the zip root
                // instead of under the staging folder name.
                ZipFile.CreateFromDirectory(stagingFolder, zipFile, CompressionLevel.Optimal, false);

                return zipFile;
            }
            finally
            {
                // Staging is removed whether packing succeeds or throws; on success the zip stays
                // in place for the caller.
                if (Directory.Exists(stagingFolder))
                    Directory.Delete(stagingFolder, true);
            }
        }
        private void GeneratePreviewJpgFile(AccSkin skin, string outputFile)
        {
            // Decals are preferred over sponsors; with neither file, no preview is written.
            var pngFile = skin.DecalsPngFile ?? skin.SponsorsPngFile;
            if (pngFile != null)
            {
                using (var image = Image.Load(pngFile))
                {
                    // Pad keeps the aspect ratio and fills the rest, e.g. a 2048×1024 image is
                    // scaled to 512×256 and padded to 512×512.
                    image.Mutate(x => x.Resize(new ResizeOptions
                    {
                        Mode = ResizeMode.Pad,
                        Size = new Size(512, 512)
                    }));
                    image.SaveAsJpeg(outputFile);
                }
            }
        }
    }
}
