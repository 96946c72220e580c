/*
 * Builds a fixed-size error dialog in code: a read-only multiline text box with a vertical
 * scrollbar sits above a single OK button, and the title is the application's product name.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WinFormsAux
{
    /// <summary>
    /// Modal dialog showing an error text with an OK button.
    /// </summary>
    public class ErrorForm : Form
    {
        private readonly TextBox messageTextBox;

        public ErrorForm()
        {
            messageTextBox = new TextBox();
            messageTextBox.Multiline = true;
            messageTextBox.ReadOnly = true;
            messageTextBox.ScrollBars = ScrollBars.Vertical;
            messageTextBox.SetBounds(12, 12, 416, 120);
            Button okButton = new Button();
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            okButton.SetBounds(353, 144, 75, 25);
            Controls.Add(messageTextBox);
            Controls.Add(okButton);
            // OK is both the accept and the cancel button, so Enter and Esc each close the dialog
            // with DialogResult.OK.
            AcceptButton = okButton;
            CancelButton = okButton;
            ClientSize = new Size(440, 181);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Application.ProductName;
        }

        public void SetErrorMessage(string message)
        {
            // Replaces the whole text, and it works both before the form is shown and while it is
            // open.
            messageTextBox.Text = message;
        }
    }
}
