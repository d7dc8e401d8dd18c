using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using SOLROTIX.Client.Core;
using SOLROTIX.Client.Core.Exceptions;

namespace SOLROTIX.Client.App.SkinUpload
{
    /// <summary>
    /// Lists a car's liveries, packs the chosen one and uploads it to the portal with the
    /// temporary token; closes with OK once the portal has taken it.
    /// </summary>
    public partial class SkinUploadForm : Form
    {
        private readonly int _carId;
        private readonly string _temporaryAccessToken;
        private readonly string[] _excludeSkinnamePrefixes;

        /// <summary>
        /// Only for the designer.
        /// </summary>
        protected SkinUploadForm()
        {
            InitializeComponent();
        }

        protected SkinUploadForm(int carId, string temporaryAccessToken, string[] excludeSkinnamePrefixes) : this()
        {
            _carId = carId;
            _temporaryAccessToken = temporaryAccessToken;
            _excludeSkinnamePrefixes = excludeSkinnamePrefixes ?? new string[0];
        }

        /// <summary>
        /// The car's liveries, read errors included.
        /// </summary>
        protected virtual IEnumerable<SkinListItem> ReadSkins()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Packs the skin and returns the package file.
        /// </summary>
        protected virtual string CreatePackage(object skin)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Lists the liveries again, leaving out names that start with an excluded prefix.
        /// </summary>
        internal void LoadSkins()
        {
            skinsList.Items.Clear();
            try
            {
                var skins = ReadSkins()
                    .Where(x => !_excludeSkinnamePrefixes.Any(p => !string.IsNullOrEmpty(p) && x.Title.StartsWith(p, StringComparison.OrdinalIgnoreCase)))
                    .ToArray();
                skinsList.Items.AddRange(skins);
                statusLabel.Text = skins.Length == 0 ? "No liveries found for this car" : "Choose the livery to upload";
            }
            catch (Exception ex)
            {
                Logger.Current.Error("Reading liveries failed", ex);
                statusLabel.Text = "Could not read liveries: " + ex.Message;
            }
            UpdateButtons();
        }

        internal IList<SkinListItem> Skins => skinsList.Items.Cast<SkinListItem>().ToList();

        /// <summary>
        /// Packs and uploads the item; failures are shown in the status line. Returns true after
        /// a successful upload.
        /// </summary>
        internal async Task<bool> UploadAsync(SkinListItem item)
        {
            uploadButton.Enabled = false;
            skinsList.Enabled = false;
            try
            {
                statusLabel.Text = "Packing " + item.Title + "...";
                var packageFile = await Task.Run(() => CreatePackage(item.Skin));

                statusLabel.Text = "Uploading " + item.Title + "...";
                await new SolrotixPortalApiClient().UploadCustomLiveryAsync(_carId, packageFile, _temporaryAccessToken);

                Logger.Current.Info($"Uploaded livery {item.Title} for car {_carId}");
                statusLabel.Text = "Uploaded " + item.Title;
                return true;
            }
            catch (UserException ex)
            {
                statusLabel.Text = ex.Message;
            }
            catch (Exception ex)
            {
                Logger.Current.Error("Livery upload failed", ex);
                statusLabel.Text = "Upload failed: " + ex.Message;
            }
            finally
            {
                skinsList.Enabled = true;
                UpdateButtons();
            }
            return false;
        }

        private void UpdateButtons()
        {
            uploadButton.Enabled = skinsList.SelectedItem is SkinListItem item && item.ErrorMessage == null;
        }

        private void SkinUploadForm_Load(object sender, EventArgs e)
        {
            LoadSkins();
        }

        private void SkinsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private async void UploadButton_Click(object sender, EventArgs e)
        {
            if (skinsList.SelectedItem is SkinListItem item && await UploadAsync(item))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
