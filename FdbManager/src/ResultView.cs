/*
 * Final page. It shows result text in a read-only box and lets the user save that text to a file.
 * It raises Repeat, To Begin and Exit events for the host, which also decides whether Repeat is
 * visible.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using WinFormsAux;

namespace FdbManager
{
    public partial class ResultView : UserControl
    {
        public event EventHandler RepeatButtonClick;
        public event EventHandler ToBeginButtonClick;
        public event EventHandler ExitButtonClick;

        public ResultView()
        {
            InitializeComponent();
        }

        public void SetResultText(string text)
        {
            this.resultTextBox.Text = text;
        }

        public void SetRepeatButtonVisibleState(bool visible)
        {
            this.repeatButton.Visible = visible;
        }

        private void saveLogToFileButton_Click(object sender, EventArgs e)
        {
            // The dialog result is not checked here. Writing happens in the FileOk handler, which
            // runs only when the user confirms a file name.
            saveFileDialog.ShowDialog(this);
        }

        private void saveFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            // The cancel argument is left unset, so the dialog closes once the text has been
            // written.
            IOAux.WriteTextToFile(resultTextBox.Text, saveFileDialog.FileName);
        }

        private void repeatButton_Click(object sender, EventArgs e)
        {
            if (RepeatButtonClick != null)
            {
                RepeatButtonClick(this, new EventArgs());
            }
        }

        private void toBeginButton_Click(object sender, EventArgs e)
        {
            if (ToBeginButtonClick != null)
            {
                ToBeginButtonClick(this, new EventArgs());
            }
        }

        private void exitButton_Click(object sender, EventArgs e)
        {
            if (ExitButtonClick != null)
            {
                ExitButtonClick(this, new EventArgs());
            }
        }

        private void resultTextBox_TextChanged(object sender, EventArgs e)
        {
            resultTextBox.SelectionStart = resultTextBox.TextLength;
            resultTextBox.ScrollToCaret();
        }

        private void ResultView_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                // The scroll is repeated here, not only on TextChanged, so the end of the text is
                // in view every time the page is shown.
                resultTextBox.Focus();
                resultTextBox.SelectionStart = resultTextBox.TextLength;
                resultTextBox.ScrollToCaret();
            }
        }
    }
}
