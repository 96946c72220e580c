/*
 * Collects the system password on a wizard page and gives it to the owner only through SysPass,
 * which the owner reads when handling NextButtonClick. Each time the page is shown, the password
 * box is cleared and focused. Typing enables Next and emptying the box disables it, so Next and
 * ProcessEnterEvent fire only with a non-empty password. Back and Exit are passed on unchanged,
 * with the view as sender.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Resources;
using MACManager.Properties;

namespace MACManager
{
    /// <summary>
    /// Wizard page that collects the system password. It raises Back, Next and Exit to its owner
    /// and opens no connection itself.
    /// </summary>
    public class ConnectingAsSysView : UserControl
    {
        private IContainer components;

        #region Properties

        /// <summary>
        /// Returns the box text exactly as typed, with no trimming. Because it is cleared whenever
        /// the page becomes visible, the owner has to read it while handling Next.
        /// </summary>
        public string SysPass
        {
            get { return this.passTextBox.Text; }
        }

        #endregion

        #region Events

        public event EventHandler BackButtonClick;
        public event EventHandler NextButtonClick;
        public event EventHandler ExitButtonClick;

        #endregion

        #region Form c-tor, Dispose.

        public ConnectingAsSysView()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// These two controls are fields because the visibility, text-change and Enter handlers use
        /// them after construction. The admin box and the labels are locals that show only resource
        /// text.
        /// </summary>
        private TextBox passTextBox;
        private Button nextButton;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConnectingAsSysView));
            this.passTextBox = new System.Windows.Forms.TextBox();
            this.nextButton = new System.Windows.Forms.Button();
            Label connectingLabel = new System.Windows.Forms.Label();
            Label adminLabel = new System.Windows.Forms.Label();
            Label passLabel = new System.Windows.Forms.Label();
            Button backButton = new System.Windows.Forms.Button();
            Button exitButton = new System.Windows.Forms.Button();
            TextBox adminTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // connectingLabel
            // 
            resources.ApplyResources(connectingLabel, "connectingLabel");
            connectingLabel.Name = "connectingLabel";
            // 
            // adminLabel
            // 
            resources.ApplyResources(adminLabel, "adminLabel");
            adminLabel.Name = "adminLabel";
            // 
            // passLabel
            // 
            resources.ApplyResources(passLabel, "passLabel");
            passLabel.Name = "passLabel";
            // 
            // backButton
            // 
            resources.ApplyResources(backButton, "backButton");
            backButton.Name = "backButton";
            backButton.UseVisualStyleBackColor = true;
            backButton.Click += new System.EventHandler(this.backButton_Click);
            // 
            // exitButton
            // 
            resources.ApplyResources(exitButton, "exitButton");
            exitButton.Name = "exitButton";
            exitButton.UseVisualStyleBackColor = true;
            exitButton.Click += new System.EventHandler(this.exitButton_Click);
            // 
            // adminTextBox
            // 
            resources.ApplyResources(adminTextBox, "adminTextBox");
            adminTextBox.Name = "adminTextBox";
            adminTextBox.ReadOnly = true;
            // 
            // passTextBox
            // 
            resources.ApplyResources(this.passTextBox, "passTextBox");
            this.passTextBox.Name = "passTextBox";
            this.passTextBox.TextChanged += new System.EventHandler(this.passTextBox_TextChanged);
            this.passTextBox.Enter += new System.EventHandler(this.passTextBox_Enter);
            // 
            // nextButton
            // 
            resources.ApplyResources(this.nextButton, "nextButton");
            this.nextButton.Name = "nextButton";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // ConnectingAsSysView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(exitButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(backButton);
            this.Controls.Add(this.passTextBox);
            this.Controls.Add(adminTextBox);
            this.Controls.Add(passLabel);
            this.Controls.Add(adminLabel);
            this.Controls.Add(connectingLabel);
            this.Name = "ConnectingAsSysView";
            this.VisibleChanged += new System.EventHandler(this.ConnectingAsSysView_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Public events and methods
        
        /// <summary>
        /// Lets the owner map the Enter key to Next. While the password box is empty, Next is
        /// disabled, so Enter does nothing.
        /// </summary>
        public void ProcessEnterEvent()
        {
            if (this.nextButton.Enabled)
            {
                // Calls the click handler directly, so the owner gets the same sender and event as
                // from a mouse click.
                this.nextButton_Click(this, new EventArgs());
            }
        }

        #endregion

        #region Handling events

        private void backButton_Click(object sender, EventArgs e)
        {
            if (this.BackButtonClick != null)
            {
                this.BackButtonClick(this, new EventArgs());
            }
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            if (this.NextButtonClick != null)
            {
                this.NextButtonClick(this, new EventArgs());
            }
        }

        private void exitButton_Click(object sender, EventArgs e)
        {
            if (this.ExitButtonClick != null)
            {
                this.ExitButtonClick(this, new EventArgs());
            }
        }

        private void passTextBox_Enter(object sender, EventArgs e)
        {
            // Selecting all on focus makes newly typed text replace the old password instead of
            // being appended to it.
            this.passTextBox.SelectAll();
        }
        
        private void passTextBox_TextChanged(object sender, EventArgs e)
        {
            // Next stays usable only while at least one character is typed.
            this.nextButton.Enabled = this.passTextBox.TextLength > 0;
        }

        private void ConnectingAsSysView_VisibleChanged(object sender, EventArgs e)
        {
            // Hiding the page also raises VisibleChanged, but only the shown case does anything,
            // so the password is kept until the page appears again.
            if (this.Visible)
            {
                // Each time the page is shown, the old password is dropped. Clear also triggers
                // TextChanged, which disables Next again until something is typed.
                this.passTextBox.Clear();
                this.passTextBox.Focus();
            }
        }
        
        #endregion
    }
}
