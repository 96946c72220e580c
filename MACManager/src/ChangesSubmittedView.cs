/*
 * Shows the wizard's final page, whose three buttons are each passed on to the owner as an event
 * with the view as sender. The page keeps no state of its own. The owner subscribes to the events
 * and can hide the public-data button through SetPublicDataMACButtonVisible, so what any click
 * leads to is decided entirely by the subscriber.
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
    /// Final wizard page. Its buttons only raise events, so the owner decides what restarting or
    /// setting public-data levels does.
    /// </summary>
    public class ChangesSubmittedView : UserControl
    {
        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose only disposes the
        /// base control.
        /// </summary>
        private IContainer components;

        #region Properties

        /// <summary>
        /// The owner hides this button when setting public-data levels does not apply. Nothing
        /// inside this page changes its visibility.
        /// </summary>
        public bool SetPublicDataMACButtonVisible
        {
            // Returns the button's own Visible flag, which WinForms reports as false while the
            // page itself is hidden, even if the owner set it to true.
            get { return setPublicDataMACButton.Visible; }
            set { setPublicDataMACButton.Visible = value; }
        }
        #endregion

        #region Events

        /// <summary>
        /// None of the three events carries data: each handler raises its event with a new, empty
        /// EventArgs.
        /// </summary>
        public event EventHandler SetPublicDataMACButtonClick;
        public event EventHandler ToBeginButtonClick;
        public event EventHandler ExitButtonClick;

        #endregion

        #region Form's c-tor, Dispose.

        public ChangesSubmittedView()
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
        
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChangesSubmittedView));
            this.setPublicDataMACButton = new System.Windows.Forms.Button();
            Label changesSubmittedLabel = new System.Windows.Forms.Label();
            Button toBeginButton = new System.Windows.Forms.Button();
            Button exitButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // changesSubmittedLabel
            // 
            resources.ApplyResources(changesSubmittedLabel, "changesSubmittedLabel");
            changesSubmittedLabel.Name = "changesSubmittedLabel";
            // 
            // toBeginButton
            // 
            resources.ApplyResources(toBeginButton, "toBeginButton");
            toBeginButton.Name = "toBeginButton";
            toBeginButton.UseVisualStyleBackColor = true;
            toBeginButton.Click += new System.EventHandler(this.toBeginButton_Click);
            // 
            // exitButton
            // 
            resources.ApplyResources(exitButton, "exitButton");
            exitButton.Name = "exitButton";
            exitButton.UseVisualStyleBackColor = true;
            exitButton.Click += new System.EventHandler(this.exitButton_Click);
            // 
            // setPublicDataMACButton
            // 
            resources.ApplyResources(this.setPublicDataMACButton, "setPublicDataMACButton");
            this.setPublicDataMACButton.Name = "setPublicDataMACButton";
            this.setPublicDataMACButton.UseVisualStyleBackColor = true;
            this.setPublicDataMACButton.Click += new System.EventHandler(this.setPublicDataMACButton_Click);
            // 
            // ChangesSubmittedView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(exitButton);
            this.Controls.Add(toBeginButton);
            this.Controls.Add(this.setPublicDataMACButton);
            this.Controls.Add(changesSubmittedLabel);
            this.Name = "ChangesSubmittedView";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Handling events

        private void toBeginButton_Click(object sender, EventArgs e)
        {
            // With no subscriber the click is dropped, which avoids invoking a null delegate.
            if (this.ToBeginButtonClick != null)
            {
                this.ToBeginButtonClick(this, new EventArgs());
            }
        }

        private void exitButton_Click(object sender, EventArgs e)
        {
            if (this.ExitButtonClick != null)
            {
                this.ExitButtonClick(this, new EventArgs());
            }
        }

        /// <summary>
        /// With no subscriber the click is ignored. Like the other handlers, this passes the view
        /// itself, not the button, as sender.
        /// </summary>
        private void setPublicDataMACButton_Click(object sender, EventArgs e)
        {
            if (this.SetPublicDataMACButtonClick != null)
            {
                this.SetPublicDataMACButtonClick(this, new EventArgs());
            }
        }

        #endregion

        /// <summary>
        /// This button is a field, unlike the other buttons and the label, because the visibility
        /// property needs it after construction.
        /// </summary>
        private Button setPublicDataMACButton;
    }
}
