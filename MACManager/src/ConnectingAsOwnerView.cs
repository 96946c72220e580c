/*
 * Collects an owner name, password and connection string, exposes them as read-only properties,
 * and raises Back, Next and Exit events for the hosting code to act on. Next is enabled only while
 * both the owner and password boxes hold text. Each time the control becomes visible, the password
 * is cleared and focus moves to the owner box if it is empty, otherwise to the password box.
 * ProcessEnterEvent lets the host treat the Enter key as a Next click under the same rule.
 */
using System;
using System.Windows.Forms;

namespace MACManager
{
    public partial class ConnectingAsOwnerView : UserControl
    {
        public ConnectingAsOwnerView()
        {
            InitializeComponent();
        }

        public string Owner
        {
            get { return ownerTextBox.Text; }
        }

        public string Pass
        {
            get { return passTextBox.Text; }
        }

        public string ConnStr
        {
            get { return connStrTextBox.Text; }
        }

        public event EventHandler BackButtonClick;
        public event EventHandler NextButtonClick;
        public event EventHandler ExitButtonClick;

        #region Event Handlers

        private void backButton_Click(object sender, EventArgs e)
        {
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
                ExitButtonClick(this, new EventArgs());
            }
        }

        /// <summary>
        /// Selecting the whole text on entry lets typing replace the old value instead of appending
        /// to it.
        /// </summary>
        private void ownerTextBox_Enter(object sender, EventArgs e)
        {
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

        /// <summary>
        /// The connection string is not checked, so Next can be enabled while it is empty; for
        /// example, owner "a" and password "b" enable it.
        /// </summary>
        private void SetNextButtonState()
        {
            nextButton.Enabled = ownerTextBox.TextLength > 0 &&
                                 passTextBox.TextLength > 0;
        }

        private void ConnectingAsOwnerView_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                // If a password was present, clearing it raises TextChanged, which disables Next
                // until a password is typed again.
                passTextBox.Clear();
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

        #endregion

        public void ProcessEnterEvent()
        {
            // This mirrors the button: a disabled button raises no Click, so Enter does nothing
            // while owner or password is empty.
            if (nextButton.Enabled)
            {
                nextButton_Click(this, new EventArgs());
            }
        }
    }
}
