using System.Collections.Generic;
using System.Linq;
using SOLROTIX.Client.Mods.Core;

namespace SOLROTIX.Client.App.SkinUpload
{
    /// <summary>
    /// Uploads a livery of Assetto Corsa Competizione: the custom car files of the car model.
    /// Files that could not be read are listed with their error and cannot be chosen.
    /// </summary>
    public class AccSkinUploadForm : SkinUploadForm
    {
        private readonly int _modelId;

        public AccSkinUploadForm(int carId, string temporaryAccessToken, int modelId, string[] excludeSkinnamePrefixes)
            : base(carId, temporaryAccessToken, excludeSkinnamePrefixes)
        {
            _modelId = modelId;
        }

        protected override IEnumerable<SkinListItem> ReadSkins()
        {
            return new AccSkinsReader().EnumerateAll()
                .Where(x => x.ErrorMessage != null || x.CarModel == _modelId)
                .OrderByDescending(x => x.LastModified)
                .Select(x => new SkinListItem
                {
                    Title = x.TeamName != null ? $"{x.Title} ({x.TeamName})" : x.Title,
                    ErrorMessage = x.ErrorMessage,
                    Skin = x,
                });
        }

        protected override string CreatePackage(object skin)
        {
            return new AccSkinPacker().CreatePackage((AccSkin)skin);
        }
    }
}
