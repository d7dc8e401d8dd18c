using System;
using System.Collections.Generic;
using System.IO;
using SOLROTIX.Client.Core;
using SOLROTIX.Client.Core.Exceptions;

namespace SOLROTIX.Client.Mods.Core
{
    public class AccSkinsReader
    {
        private readonly string _accDocumentsPath;

        public AccSkinsReader(string accDocumentsPath = null)
        {
            _accDocumentsPath = accDocumentsPath ?? Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "Assetto Corsa Competizione");
        }

        /// <summary>
        /// Enumeration is lazy, so files are read as the caller iterates. It yields nothing when
        /// the documents folder or its Customs/Cars folder is absent.
        /// </summary>
        public IEnumerable<AccSkin> EnumerateAll()
        {
            if (Directory.Exists(Path.Combine(_accDocumentsPath, "Customs", "Cars")))
            {
                var jsonFilesRoot = Path.Combine(_accDocumentsPath, "Customs", "Cars");
                foreach (var file in Directory.EnumerateFiles(jsonFilesRoot, "*.json"))
                {
                    // Local write time is compared with DateTime.Now, e.g. a file saved 30 minutes
                    // ago is flagged as recently modified.
                    var updated = File.GetLastWriteTime(file);
                    var item = new AccSkin
                    {
                        CarJsonFile = file,
                        LastModified = updated,
                        Title = Path.GetFileName(file),
                        IsModifiedRecently = DateTime.Now.Subtract(updated).TotalMinutes < 60
                    };
                    try
                    {
                        // If the text deserializes to null, as with an empty file, the field
                        // access below throws and the catch handles it.
                        var parsed = Newtonsoft.Json.JsonConvert.DeserializeObject<AccCustomCarJson>(FileContentReader.ReadAllTextAnyEncoding(file));

                        // An empty team name is stored as null.
                        item.TeamName = string.IsNullOrEmpty(parsed.teamName) ? null : parsed.teamName;
                        item.CarModel = parsed.carModelType;

                        if (!string.IsNullOrEmpty(parsed.customSkinName))
                        {
                            // The skin name is joined into the path as it stands; a livery folder
                            // that doesn't exist just leaves the livery fields null.
                            var liveryRoot = Path.Combine(_accDocumentsPath, "Customs", "Liveries", parsed.customSkinName);
                            if (Directory.Exists(liveryRoot))
                            {
                                item.LiveryFolder = liveryRoot;

                                var decalsFile = Path.Combine(liveryRoot, "decals.png");
                                if (File.Exists(decalsFile))
                                    item.DecalsPngFile = decalsFile;

                                var sponsorsFile = Path.Combine(liveryRoot, "sponsors.png");
                                if (File.Exists(sponsorsFile))
                                    item.SponsorsPngFile = sponsorsFile;
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        // Fields set before the failure are kept, and the item is still returned.
                        item.ErrorMessage = "Could not read " + file + " - ensure that syntax is correct";
                    }
                    // The yield sits outside the try because C# forbids yield return inside a try
                    // block that has a catch clause.
                    yield return item;
                }
            }
        }
    }
}
