/*
 * Collects an owner name, a password and a connection string on one page of a step-by-step form.
 * It exposes the entered text through read-only properties and reports Back, Next and Exit as
 * events for a host to handle. Next is enabled only while both owner and password are non-empty,
 * so the connection string may stay empty. Each time the page is shown the password is cleared and
 * must be typed again.
 */
using System;
using System.Windows.Forms;
using WinFormsAux;

namespace FdbManager
{
    public partial class ConnectingAsOwnerView : UserControl
    {
        public event EventHandler BackButtonClick;
        public event EventHandler NextButtonClick;
        public event EventHandler ExitButtonClick;

        public ConnectingAsOwnerView()
        {
            InitializeComponent();
        }

        public string Owner { get { return ownerTextBox.Text; } }
        public string Pass { get { return passTextBox.Text; } }
        public string ConnStr { get { return connStrTextBox.Text; } }

        public void SetDefaults()
        {
            ownerTextBox.Clear();
            passTextBox.Clear();
            connStrTextBox.Clear();
        }

        /// <summary>
        /// Lets the host route the Enter key here. It acts like clicking Next but does nothing
        /// while Next is disabled.
        /// </summary>
        public void OnEnterKeyDown()
        {
            if (nextButton.Enabled)
            {
                nextButton_Click(this, new EventArgs());
            }
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            // With no subscribers the event field is null, so the check avoids a
            // NullReferenceException. The sender passed on is this view, not the button.
            if (BackButtonClick != null)
            {
                BackButtonClick(this, new EventArgs());
            }
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            if (NextButtonClick != null)
            {
                NextButtonClick(this, new EventArgs());
            }
        }

        private void exitButton_Click(object sender, EventArgs e)
        {
            if (ExitButtonClick != null)
            {
                ExitButtonClick(this, new System.EventArgs());
            }
        }

        private void ownerTextBox_Enter(object sender, EventArgs e)
        {
            // Selecting the whole text on focus makes typing replace the old value.
            ownerTextBox.SelectAll();
        }

        private void passTextBox_Enter(object sender, EventArgs e)
        {
            passTextBox.SelectAll();
        }

        private void connStrTextBox_Enter(object sender, EventArgs e)
        {
            connStrTextBox.SelectAll();
        }

        private void ownerTextBox_TextChanged(object sender, EventArgs e)
        {
            SetNextButtonState();
        }

        private void passTextBox_TextChanged(object sender, EventArgs e)
        {
            SetNextButtonState();
        }

        private void SetNextButtonState()
        {
            // Example: owner "admin" with an empty password gives false, so Next stays disabled
            // until a password character is typed.
            this.nextButton.Enabled = this.ownerTextBox.TextLength > 0 && this.passTextBox.TextLength > 0;
        }

        private void ConnectingAsOwnerView_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                // Clearing a non-empty password raises TextChanged, which disables Next again
                // until a new password is entered.
                passTextBox.Clear();

                // Focus goes to the first field still needing input: the owner if it is empty,
                // otherwise the password.
                if (ownerTextBox.TextLength == 0)
                {
                    ownerTextBox.Focus();
                }
                else
                {
                    passTextBox.Focus();
                }
            }
        }
    }
}
