using System;
using System.Windows.Forms;

namespace SOLROTIX.Client.App
{
    /// <summary>
    /// Overlay over the main window that shows a failure until it is closed.
    /// </summary>
    public partial class ErrorPanelControl : UserControl
    {
        public ErrorPanelControl()
        {
            InitializeComponent();
        }

        public void ShowMessage(string message)
        {
            messageLabel.Text = message;
            Show();
            BringToFront();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
