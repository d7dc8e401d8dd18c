/*
 * Offers to turn on D-BOX motion integration when the D-BOX Assetto Corsa launcher exists at one
 * of two fixed Program Files paths, checking the 64-bit location first. The answer is recorded as
 * flags on the passed SettingsModel, which is persisted through Store, and modal message boxes
 * show the question and the result.
 */
using System.Windows.Forms;

namespace SOLROTIX.Client.Core
{
    public class DboxHelper
    {
        public static void DetectDbox(SettingsModel settings)
        {
            // Skips everything once the user has answered or integration is already on. When
            // neither launcher path exists, DboxAsked stays false, so the check repeats on every
            // later call.
            if (settings.DboxAsked || settings.DboxEnabled)
                return;

            string launcherPath = null;
            if (System.IO.File.Exists("C:\\Program files\\D-BOX\\Gaming\\Assetto Corsa\\ACWithLiveMotion.exe"))
            {
                launcherPath = "C:\\Program files\\D-BOX\\Gaming\\Assetto Corsa\\ACWithLiveMotion.exe";
            }
            else if (System.IO.File.Exists("C:\\Program files (x86)\\D-BOX\\Gaming\\Assetto Corsa\\ACWithLiveMotion.exe"))
            {
                launcherPath = "C:\\Program files (x86)\\D-BOX\\Gaming\\Assetto Corsa\\ACWithLiveMotion.exe";
            }

            if (launcherPath != null)
            {
                if (MessageBox.Show($"Seems like you have D-BOX motion launcher for Assetto Corsa at \"{launcherPath}\".\r\n"+
                    "Would you like to enable D-BOX integration with this launcher?",
                    "SOLROTIX Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    settings.DboxEnabled = true;
                    settings.DboxLauncherPath = launcherPath;
                    settings.DboxAsked = true;
                    settings.Store();
                    MessageBox.Show($"D-BOX integration is now enabled with launcher at \"{launcherPath}\"!", "SOLROTIX Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Declining still records DboxAsked, so the question is not shown again.
                    settings.DboxAsked = true;
                    settings.Store();
                }
            }

        }
    }
}
