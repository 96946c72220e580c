/*
 * A wizard step that lets the user pick an XML file through an open-file dialog and exposes the
 * chosen path. Its Back, Next and Exit buttons only raise events for the host form to act on. The
 * path box is read-only and is filled only from the dialog's FileOk. Each text change enables Next
 * only for a non-empty path, so clearing a chosen path through SetDefaults disables Next again.
 */
using System;
using System.Windows.Forms;

namespace FdbManager
{
    public partial class SelectXmlFileView : UserControl
    {
        public event EventHandler BackButtonClick;
        public event EventHandler NextButtonClick;
        public event EventHandler ExitButtonClick;

        public SelectXmlFileView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is the raw text of the read-only box, and it is empty after SetDefaults until a
        /// file is picked.
        /// </summary>
        public string XmlFilePath
        {
            get { return this.xmlFileTextBox.Text; }
        }

        public void SetDefaults()
        {
            this.xmlFileTextBox.Clear();
        }

        /// <summary>
        /// Enter acts like Next only while Next is enabled, that is, once a path has been chosen.
        /// </summary>
        public void OnEnterKeyDown()
        {
            if (this.nextButton.Enabled)
                nextButton_Click(this, new EventArgs());
        }

        #region Event Handlers

        private void browseButton_Click(object sender, EventArgs e)
        {
            this.openFileDialog.ShowDialog(this);
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            if (BackButtonClick != null)
                BackButtonClick(this, new EventArgs());
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            if (NextButtonClick != null)
                NextButtonClick(this, new EventArgs());
        }

        private void exitButton_Click(object sender, EventArgs e)
        {
            if (ExitButtonClick != null)
                ExitButtonClick(this, new EventArgs());
        }

        private void xmlFileTextBox_TextChanged(object sender, EventArgs e)
        {
            // This is the only place that enables or disables Next.
            this.nextButton.Enabled = this.xmlFileTextBox.TextLength > 0;
        }

        private void openFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.xmlFileTextBox.Text = this.openFileDialog.FileName;
        }

        private void SelectXmlFileView_VisibleChanged(object sender, EventArgs e)
        {
            // Each time the view is shown, focus moves into it so that keyboard input reaches this
            // step.
            if (this.Visible)
                this.xmlFileTextBox.Focus();
        }

        #endregion
    }
}
