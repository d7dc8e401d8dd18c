/*
 * Collects a problem description, then SaveReport writes a timestamped zip into ReportFolder. The
 * zip holds description.txt, the settings as indented JSON in state.json, and each file of
 * Logger.LogFolder under "logs/". The save button requires non-blank text, saves, shows the path
 * and closes with OK. A failure is logged and shown, and the form stays open so the user can try
 * again. Cancel closes the form through the designer's CancelButton.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using SOLROTIX.Client.Core;

namespace SOLROTIX.Client.App
{
    /// <summary>
    /// Lets the user describe a problem and saves one zip with that text, the settings as
    /// state.json and the log files, for sending to support.
    /// </summary>
    public partial class ReportForm : Form
    {
        /// <summary>
        /// These settings are used only to be serialized into state.json.
        /// </summary>
        private readonly SettingsModel _settings;

        public ReportForm(SettingsModel settings)
        {
            InitializeComponent();

            _settings = settings;
        }

        /// <summary>
        /// Folder the reports are saved in.
        /// </summary>
        public static string ReportFolder => Path.Combine(Constants.AppDataFolder, "Reports");

        /// <summary>
        /// Writes the report zip and returns its path.
        /// </summary>
        public string SaveReport(string description)
        {
            Directory.CreateDirectory(ReportFolder);
            var reportPath = Path.Combine(ReportFolder, $"report-{DateTime.Now:yyyyMMdd-HHmmss}.zip");

            using (var zip = ZipFile.Open(reportPath, ZipArchiveMode.Create))
            {
                AddText(zip, "description.txt", description);
                AddText(zip, "state.json", JsonConvert.SerializeObject(_settings, Formatting.Indented));

                // Without a log folder, the zip holds just the two text entries.
                if (Directory.Exists(Logger.LogFolder))
                {
                    foreach (var logFile in Directory.GetFiles(Logger.LogFolder))
                    {
                        // The logger keeps its file open, so it is read with sharing.
                        using (var source = new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                        using (var target = zip.CreateEntry("logs/" + Path.GetFileName(logFile)).Open())
                        {
                            // The file is copied at whatever length it has at this moment.
                            source.CopyTo(target);
                        }
                    }
                }
            }

            // This is logged after the zip is closed, so the line appears only in later reports,
            // not in this one.
            Logger.Current.Info("Saved problem report " + reportPath);
            return reportPath;
        }

        private static void AddText(ZipArchive zip, string name, string text)
        {
            // UTF8Encoding(false) writes no byte-order mark. Disposing the writer closes the
            // entry, which must happen before the next CreateEntry, since Create mode allows one
            // open entry at a time.
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
            {
                // A null text gives an empty entry rather than an exception.
                writer.Write(text ?? string.Empty);
            }
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            // Whitespace-only text counts as no description.
            if (string.IsNullOrWhiteSpace(descriptionText.Text))
            {
                MessageBox.Show("Please describe the problem first.", "SOLROTIX Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            try
            {
                var reportPath = SaveReport(descriptionText.Text);
                MessageBox.Show($"Report saved to \"{reportPath}\". Please send this file to support.", "SOLROTIX Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Nothing is closed here, so the user keeps the typed text and can retry.
                Logger.Current.Error("Saving problem report failed", ex);
                MessageBox.Show("Could not save the report: " + ex.Message, "SOLROTIX Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
