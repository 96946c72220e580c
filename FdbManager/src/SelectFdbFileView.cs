/*
 * Lets the user pick a file through an open-file dialog, exposes the chosen path as FdbFilePath,
 * and raises Back, Done and Exit events for the host. The path box is read-only, so its text
 * changes only through the dialog or SetDefaults. Done is enabled only while the box holds a path.
 * Unlike the password on the owner page, the path is kept when the page is shown again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using WinFormsAux;

namespace FdbManager
{
    public partial class SelectFdbFileView : UserControl
    {
        public event EventHandler BackButtonClick;
        public event EventHandler DoneButtonClick;
        public event EventHandler ExitButtonClick;

        public SelectFdbFileView()
        {
            InitializeComponent();
        }

        public string FdbFilePath { get { return fdbFileTextBox.Text; } }

        public void SetDefaults()
        {
            fdbFileTextBox.Clear();
        }

        public void OnEnterKeyDown()
        {
            // An Enter key forwarded by the host is ignored while no file is chosen.
            if (doneButton.Enabled)
            {
                doneButton_Click(this, new EventArgs());
            }
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            openFileDialog.ShowDialog(this);
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            if (BackButtonClick != null)
            {
                BackButtonClick(this, new EventArgs());
            }
        }

        private void doneButton_Click(object sender, EventArgs e)
        {
            if (DoneButtonClick != null)
            {
                DoneButtonClick(this, new EventArgs());
            }
        }

        private void exitButton_Click(object sender, EventArgs e)
        {
            if (ExitButtonClick != null)
            {
                ExitButtonClick(this, new EventArgs());
            }
        }

        private void fdbFileTextBox_TextChanged(object sender, EventArgs e)
        {
            // When SetDefaults clears a non-empty path, this handler runs and disables Done.
            doneButton.Enabled = fdbFileTextBox.TextLength > 0;
        }

        private void openFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            fdbFileTextBox.Text = openFileDialog.FileName;
        }

        private void SelectFdbFileView_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                fdbFileTextBox.Focus();
            }
        }
    }
}
