/*
 * Implements the core user-interaction interface with modal WinForms message boxes, and offers one
 * shared instance.
 */
using System.Windows.Forms;
using SOLROTIX.Client.Core;

namespace SOLROTIX.Client.App
{
    internal class UserInteractionService : IUserInteractionService
    {
        /// <summary>
        /// A single shared instance used through the interface.
        /// </summary>
        public static IUserInteractionService Instance = new UserInteractionService();

        public bool Confirm(string message)
        {
            // Only Yes gives true; No or closing the box gives false.
            var result = MessageBox.Show(message, "SOLROTIX Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            return result == DialogResult.Yes;
        }

        public void ShowInfo(string message)
        {
            MessageBox.Show(message, "SOLROTIX Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void ShowError(string message)
        {
            MessageBox.Show(message, "SOLROTIX Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
