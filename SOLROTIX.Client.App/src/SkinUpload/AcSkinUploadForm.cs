/*
 * Fills the base upload form with the Assetto Corsa skins of one car model, read from the game
 * folder, and packs the chosen one. Each result from the reader becomes a SkinListItem that keeps
 * the read skin as Skin. CreatePackage later casts that object back to AcSkin.
 */
using System.Collections.Generic;
using System.Linq;
using SOLROTIX.Client.Mods.Core;

namespace SOLROTIX.Client.App.SkinUpload
{
    /// <summary>
    /// Uploads a livery of Assetto Corsa: the skin folders of the car model.
    /// </summary>
    public class AcSkinUploadForm : SkinUploadForm
    {
        private readonly string _carModel;
        private readonly string _assettoPath;

        public AcSkinUploadForm(int carId, string temporaryAccessToken, string carModel, string assettoPath, string[] excludeSkinnamePrefixes)
            : base(carId, temporaryAccessToken, excludeSkinnamePrefixes)
        {
            _carModel = carModel;
            _assettoPath = assettoPath;
            Text = "Upload livery of " + carModel;
        }

        protected override IEnumerable<SkinListItem> ReadSkins()
        {
            // Reader errors are carried over, so an unreadable skin is listed with its message
            // next to the title.
            return new AcSkinsReader(_assettoPath).EnumerateAll(_carModel)
                .Select(x => new SkinListItem { Title = x.Title, ErrorMessage = x.ErrorMessage, Skin = x });
        }

        protected override string CreatePackage(object skin)
        {
            // Expects the AcSkin that ReadSkins stored in SkinListItem.Skin; any other object
            // fails the cast.
            return new AcSkinPacker(Logger.Current).CreatePackage((AcSkin)skin);
        }
    }
}
