namespace MACManager
{
    partial class ConnectingAsOwnerView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label connectingLabel;
            System.Windows.Forms.Label ownerLabel;
            System.Windows.Forms.Label passLabel;
            System.Windows.Forms.Label connStrLabel;
            System.Windows.Forms.Button exitButton;
            System.Windows.Forms.Button backButton;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectingAsOwnerView));
            this.ownerTextBox = new System.Windows.Forms.TextBox();
            this.passTextBox = new System.Windows.Forms.TextBox();
            this.connStrTextBox = new System.Windows.Forms.TextBox();
            this.nextButton = new System.Windows.Forms.Button();
            connectingLabel = new System.Windows.Forms.Label();
            ownerLabel = new System.Windows.Forms.Label();
            passLabel = new System.Windows.Forms.Label();
            connStrLabel = new System.Windows.Forms.Label();
            exitButton = new System.Windows.Forms.Button();
            backButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // connectingLabel
            // 
            resources.ApplyResources(connectingLabel, "connectingLabel");
            connectingLabel.Name = "connectingLabel";
            // 
            // ownerLabel
            // 
            resources.ApplyResources(ownerLabel, "ownerLabel");
            ownerLabel.Name = "ownerLabel";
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
            // ownerTextBox
            // 
            resources.ApplyResources(this.ownerTextBox, "ownerTextBox");
            this.ownerTextBox.Name = "ownerTextBox";
            this.ownerTextBox.TextChanged += new System.EventHandler(this.ownerTextBox_TextChanged);
            this.ownerTextBox.Enter += new System.EventHandler(this.ownerTextBox_Enter);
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
            // ConnectingAsOwnerView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(backButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(exitButton);
            this.Controls.Add(this.connStrTextBox);
            this.Controls.Add(this.passTextBox);
            this.Controls.Add(this.ownerTextBox);
            this.Controls.Add(connStrLabel);
            this.Controls.Add(passLabel);
            this.Controls.Add(ownerLabel);
            this.Controls.Add(connectingLabel);
            this.Name = "ConnectingAsOwnerView";
            this.VisibleChanged += new System.EventHandler(this.ConnectingAsOwnerView_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox ownerTextBox;
        private System.Windows.Forms.TextBox passTextBox;
        private System.Windows.Forms.TextBox connStrTextBox;
        private System.Windows.Forms.Button nextButton;
    }
}
