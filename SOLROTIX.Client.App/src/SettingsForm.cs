/*
 * Lets the user edit the client's stored settings. The constructor loads a SettingsModel and reads
 * whether the autostart link exists. Load copies the model into the controls and shows warnings.
 * Save copies the controls back, stores the model, syncs the autostart link and closes.
 * Auto-detect fills the model through SettingsDetector and refreshes the controls. The browse
 * buttons and the DBOX checkbox only change controls, so nothing reaches the model until Save.
 * Warnings reflect the model as it was when validated, not unsaved text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using SOLROTIX.Client.App.Properties;
using SOLROTIX.Client.Core;

namespace SOLROTIX.Client.App
{
    public partial class SettingsForm : Form
    {
        /// <summary>
        /// The same name is passed to IsInstalled, Install and Uninstall, so all three calls refer
        /// to one autostart entry.
        /// </summary>
        internal const string AutoStartLinkName = "World Sim Series";

        private SettingsModel _settings;
        /// <summary>
        /// Parallel to _acLaunchMethodTitles: combo index i shows title i and maps to value i, so
        /// both arrays must keep the same order and length.
        /// </summary>
        private SettingsModel.ACLaunchMethodEnum[] _acLaunchMethodValues = {
            SettingsModel.ACLaunchMethodEnum.DirectAcs,
            SettingsModel.ACLaunchMethodEnum.SteamLaunch,
            SettingsModel.ACLaunchMethodEnum.ContentManager
        };
        String[] _acLaunchMethodTitles = {
            "Direct acs.exe",
            "Steam Launch",
            "Content Manager"
        };

        /// <summary>
        /// InitializeComponent must run first so the controls exist. The model is loaded here, but
        /// its values reach the controls only in SettingsForm_Load. The autostart checkbox reflects
        /// the real link state rather than a model field.
        /// </summary>
        public SettingsForm()
        {
            InitializeComponent();

            _settings = new SettingsModel();
            _settings.Load();

            autostartCheckbox.Checked = AutoStartHelper.IsInstalled(AutoStartLinkName);

            acLaunchMethodCombo.Items.Clear();
            // The combo holds exactly the titles, so its indices line up with
            // _acLaunchMethodValues.
            acLaunchMethodCombo.Items.AddRange(_acLaunchMethodTitles);
        }

        private void SettingsForm_Load(object sender, EventArgs e)
        {
            UpdateFormFromModel();
            ValidateSettings();
        }

        private void UpdateFormFromModel()
        {
            assettoPathEdit.Text = _settings.AssettoPath;
            myAssettoPathEdit.Text = _settings.MyAssettoPath;
            myAccPathEdit.Text = _settings.MyAccPath;
            steamPathEdit.Text = _settings.SteamPath;
            dboxCheckbox.Checked = _settings.DboxEnabled;
            dboxPathText.Text = _settings.DboxLauncherPath;
            confirmGameLaunchCheckbox.Checked = _settings.ConfirmGameLaunch;
            // Finds the array position of the stored method, e.g. ContentManager gives index 2. A
            // value missing from the array makes FirstOrDefault return null, so the selection
            // falls back to 0 (Direct acs.exe).
            acLaunchMethodCombo.SelectedIndex = _acLaunchMethodValues
                .Select((value, index) => new { value, index})
                .Where(x => x.value == _settings.ACLaunchMethod)
                .FirstOrDefault()?.index ?? 0;
        }

        /// <summary>
        /// Overwrites every model field from the controls. The launch method lookup expects
        /// SelectedIndex to be 0 to 2, as UpdateFormFromModel sets it.
        /// </summary>
        private void UpdateModel()
        {
            _settings.AssettoPath = assettoPathEdit.Text;
            _settings.MyAssettoPath = myAssettoPathEdit.Text;
            _settings.MyAccPath = myAccPathEdit.Text;
            _settings.SteamPath = steamPathEdit.Text;
            _settings.DboxLauncherPath = dboxPathText.Text;
            _settings.DboxEnabled = dboxCheckbox.Checked;
            _settings.ConfirmGameLaunch = confirmGameLaunchCheckbox.Checked;
            _settings.ACLaunchMethod = _acLaunchMethodValues[acLaunchMethodCombo.SelectedIndex];
        }

        /// <summary>
        /// Validates the model, not the text boxes. When validation passes, the four field warnings
        /// are hidden. Otherwise only the AssettoPath, SteamPath and DboxLauncherPath error keys
        /// are checked, and each shows or hides its warning, with the error text as tooltip.
        /// </summary>
        private bool ValidateSettings()
        {
            IDictionary<string, string> errors;
            if (_settings.Validate(out errors))
            {
                assettoPathWarning.Visible = false;
                myAssettoPathWarning.Visible = false;
                steamPathWarning.Visible = false;
                dboxWarning.Visible = false;
            }
            else
            {
                string error;
                if (errors.TryGetValue("AssettoPath", out error))
                {
                    tooltips.SetToolTip(assettoPathWarning, error);
                    assettoPathWarning.Visible = true;
                }
                else
                {
                    assettoPathWarning.Visible = false;
                }
                if (errors.TryGetValue("SteamPath", out error))
                {
                    tooltips.SetToolTip(steamPathWarning, error);
                    steamPathWarning.Visible = true;
                }
                else
                {
                    steamPathWarning.Visible = false;
                }
                if (errors.TryGetValue("DboxLauncherPath", out error))
                {
                    tooltips.SetToolTip(dboxWarning, error);
                    dboxWarning.Visible = true;
                }
                else
                {
                    dboxWarning.Visible = false;
                }
            }

            // Returns the save button's current Enabled state, which this method does not change.
            return saveButton.Enabled;
        }

        private void SettingsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            
        }

        /// <summary>
        /// The model is updated before Store so the stored values match the controls.
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            UpdateModel();
            // Any exception in this block, including one from UpdateAutostart, lands in the catch.
            // The form then stays open with the save warning and exception message shown. Close
            // runs only when every step succeeds.
            try
            {
                _settings.Store();
                saveWarning.Visible = false;
                UpdateAutostart();
                Close();
            }
            catch (Exception ex)
            {
                tooltips.SetToolTip(saveWarning, "Cannot store settings in windows registry: " + ex.Message);
                saveWarning.Visible = true;
            }
        }

        /// <summary>
        /// Acts only when the checkbox and the real link state differ, so saving twice neither
        /// installs twice nor removes a missing link. The link targets the entry assembly's file
        /// location.
        /// </summary>
        private void UpdateAutostart()
        {
            bool isInstalled = AutoStartHelper.IsInstalled(AutoStartLinkName);
            if (autostartCheckbox.Checked && !isInstalled)
            {
                AutoStartHelper.Install(AutoStartLinkName, Assembly.GetEntryAssembly().Location);
            }
            else if (!autostartCheckbox.Checked && isInstalled)
            {
                AutoStartHelper.Uninstall(AutoStartLinkName);
            }
        }

        /// <summary>
        /// The detector writes straight into the model, and the controls are then refreshed from
        /// it, so unsaved edits in the text boxes are replaced.
        /// </summary>
        private void AutodetectButton_Click(object sender, EventArgs e)
        {
            SettingsDetector.DetectSettings(_settings);
            UpdateFormFromModel();
            ValidateSettings();
        }

        private void BrowseAssettoPathButton_Click(object sender, EventArgs e)
        {
            // The dialog opens at the path already typed, and the text changes only when the user
            // confirms with OK.
            using (FolderBrowserDialog dlg = new FolderBrowserDialog()
            {
                SelectedPath = assettoPathEdit.Text,
                ShowNewFolderButton = false,
                Description = @"Select 'assettocorsa' folder (that has 'content' subfolder)"
            })
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    assettoPathEdit.Text = dlg.SelectedPath;
                }
            }
        }

        private void BrowseMyAssettoPathButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog()
            {
                SelectedPath = myAssettoPathEdit.Text,
                ShowNewFolderButton = false,
                Description = @"Select 'My Documents\Assetto Corsa' folder, should have 'cfg' folder inside"
            })
            {
                // The whitespace check keeps an empty selection from clearing the existing path.
                if (dlg.ShowDialog() == DialogResult.OK && !string.IsNullOrWhiteSpace(dlg.SelectedPath))
                {
                    myAssettoPathEdit.Text = dlg.SelectedPath;
                }
            }
        }

        private void BrowseSteamPathButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog()
            {
                SelectedPath = steamPathEdit.Text,
                ShowNewFolderButton = false,
                Description = @"Select Steam folder (that contains 'steam.exe')"
            })
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    steamPathEdit.Text = dlg.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Unchecking also clears the path, so the next Save stores an empty launcher path along
        /// with DboxEnabled false.
        /// </summary>
        private void DboxCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            dboxPathBrowseBtn.Enabled = dboxCheckbox.Checked;
            dboxPathText.Enabled = dboxCheckbox.Checked;
            if (!dboxCheckbox.Checked)
            {
                dboxPathText.Text = string.Empty;
            }
        }

        private void DboxPathBrowseBtn_Click(object sender, EventArgs e)
        {
            // The filter lists the launcher executable name first and all files second.
            // CheckFileExists makes the dialog reject names of files that do not exist.
            using (OpenFileDialog dlg = new OpenFileDialog()
            {
                FileName = dboxPathText.Text,
                Filter = "ACDboxLauncher.exe|ACDBOXLauncher.exe|All files|*.*",
                CheckFileExists = true
            })
            {
                // File.Exists repeats the existence check before the path is copied into the text
                // box.
                if (dlg.ShowDialog() == DialogResult.OK && !string.IsNullOrWhiteSpace(dlg.FileName) && File.Exists(dlg.FileName))
                {
                    dboxPathText.Text = dlg.FileName;
                }
            }
        }

        private void AcLaunchMethodCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void MyAccPathBrowseBtn_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog()
            {
                SelectedPath = myAccPathEdit.Text,
                ShowNewFolderButton = false,
                Description = @"Select 'My Documents\Assetto Corsa Competizione' folder, should have 'Customs' folder inside"
            })
            {
                // As with the Assetto Corsa documents folder, a blank selection leaves the current
                // text unchanged.
                if (dlg.ShowDialog() == DialogResult.OK && !string.IsNullOrWhiteSpace(dlg.SelectedPath))
                {
                    myAccPathEdit.Text = dlg.SelectedPath;
                }
            }
        }
    }
}
