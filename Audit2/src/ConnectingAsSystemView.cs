/*
 * A wizard page collects a password and a connection string for connecting as SYSTEM and exposes
 * both as read-only properties. Typing in the password box enables Next only while the box holds
 * text, and ProcessEnterEvent raises Next only while it is enabled. Each time the view becomes
 * visible the password box is cleared and focused, so a password is not carried over when the user
 * returns to this step. Back, Next and Exit each raise their own event with this view as sender.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Audit2
{
    /// <summary>
    /// Class to represent a view for connecting as SYSTEM.
    /// </summary>
    public class ConnectingAsSystemView : UserControl
    {
        #region Internals

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Only controls read or changed after construction are fields; the labels, the read-only
        /// admin box and the Back and Exit buttons stay local to InitializeComponent.
        /// </summary>
        private System.Windows.Forms.TextBox passTextBox;
        private System.Windows.Forms.TextBox connStrTextBox;
        private System.Windows.Forms.Button nextButton;

        #endregion

        #region Fields

        /// <summary>
        /// Returns the box text exactly as typed, with no trimming or checks.
        /// </summary>
        public string Pass
        {
            get { return passTextBox.Text; }
        }

        public string ConnStr
        {
            get { return connStrTextBox.Text; }
        }

        #endregion

        #region Events

        public event EventHandler BackButtonClick;

        public event EventHandler NextButtonClick;

        public event EventHandler ExitButtonClick;

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Initial code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label connectingLabel;
            System.Windows.Forms.Label adminLabel;
            System.Windows.Forms.Label passLabel;
            System.Windows.Forms.Label connStrLabel;
            System.Windows.Forms.TextBox adminTextBox;
            System.Windows.Forms.Button exitButton;
            System.Windows.Forms.Button backButton;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectingAsSystemView));
            this.passTextBox = new System.Windows.Forms.TextBox();
            this.connStrTextBox = new System.Windows.Forms.TextBox();
            this.nextButton = new System.Windows.Forms.Button();
            connectingLabel = new System.Windows.Forms.Label();
            adminLabel = new System.Windows.Forms.Label();
            passLabel = new System.Windows.Forms.Label();
            connStrLabel = new System.Windows.Forms.Label();
            adminTextBox = new System.Windows.Forms.TextBox();
            exitButton = new System.Windows.Forms.Button();
            backButton = new System.Windows.Forms.Button();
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
            // connStrLabel
            // 
            resources.ApplyResources(connStrLabel, "connStrLabel");
            connStrLabel.Name = "connStrLabel";
            // 
            // adminTextBox
            // 
            resources.ApplyResources(adminTextBox, "adminTextBox");
            adminTextBox.Name = "adminTextBox";
            adminTextBox.ReadOnly = true;
            // 
            // exitButton
            // 
            resources.ApplyResources(exitButton, "exitButton");
            exitButton.Name = "exitButton";
            exitButton.UseVisualStyleBackColor = true;
            exitButton.Click += new System.EventHandler(this.exitButton_Click);
            // 
            // backButton
            // 
            resources.ApplyResources(backButton, "backButton");
            backButton.Name = "backButton";
            backButton.UseVisualStyleBackColor = true;
            backButton.Click += new System.EventHandler(this.backButton_Click);
            // 
            // passTextBox
            // 
            resources.ApplyResources(this.passTextBox, "passTextBox");
            this.passTextBox.Name = "passTextBox";
            this.passTextBox.TextChanged += new System.EventHandler(this.passTextBox_TextChanged);
            this.passTextBox.Enter += new System.EventHandler(this.passTextBox_Enter);
            // 
            // connStrTextBox
            // 
            resources.ApplyResources(this.connStrTextBox, "connStrTextBox");
            this.connStrTextBox.Name = "connStrTextBox";
            this.connStrTextBox.Enter += new System.EventHandler(this.connStrTextBox_Enter);
            // 
            // nextButton
            // 
            resources.ApplyResources(this.nextButton, "nextButton");
            this.nextButton.Name = "nextButton";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // ConnectingAsSystemView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(backButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(exitButton);
            this.Controls.Add(this.connStrTextBox);
            this.Controls.Add(this.passTextBox);
            this.Controls.Add(adminTextBox);
            this.Controls.Add(connStrLabel);
            this.Controls.Add(passLabel);
            this.Controls.Add(adminLabel);
            this.Controls.Add(connectingLabel);
            this.Name = "ConnectingAsSystemView";
            this.VisibleChanged += new System.EventHandler(this.ConnectingAsSystemView_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Class constructor.
        /// </summary>
        public ConnectingAsSystemView()
        {
            InitializeComponent();
        }

        #region Auxiliary functions

        public void ProcessEnterEvent()
        {
            // Checking Enabled keeps Enter from bypassing the rule that Next needs a non-empty
            // password.
            if (nextButton.Enabled)
            {
                nextButton_Click(this, new EventArgs());
            }
        }
        #endregion

        #region Events - event handlers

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

        private void passTextBox_Enter(object sender, EventArgs e)
        {
            // Selecting all on entry lets new typing replace the previous value.
            passTextBox.SelectAll();
        }

        private void connStrTextBox_Enter(object sender, EventArgs e)
        {
            connStrTextBox.SelectAll();
        }

        private void passTextBox_TextChanged(object sender, EventArgs e)
        {
            // One typed character enables Next, and deleting back to zero characters disables it
            // again.
            nextButton.Enabled = passTextBox.TextLength > 0;
        }

        private void ConnectingAsSystemView_VisibleChanged(object sender, EventArgs e)
        {
            // VisibleChanged fires on hiding too; only showing the view resets and focuses the
            // password box.
            if (this.Visible)
            {
                passTextBox.Clear();
                passTextBox.Focus();
            }
        }
        #endregion
    }
}
