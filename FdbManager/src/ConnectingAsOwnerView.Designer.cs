namespace FdbManager
{
    partial class ConnectingAsOwnerView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.Label connectingLabel;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectingAsOwnerView));
            this.ownerTextBox = new System.Windows.Forms.TextBox();
            this.passTextBox = new System.Windows.Forms.TextBox();
            this.connStrTextBox = new System.Windows.Forms.TextBox();
            this.nextButton = new System.Windows.Forms.Button();
            connectingLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label ownerLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label passLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label connStrLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Button backButton = new System.Windows.Forms.Button();
            System.Windows.Forms.Button exitButton = new System.Windows.Forms.Button();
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
            this.Controls.Add(exitButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(backButton);
            this.Controls.Add(this.connStrTextBox);
            this.Controls.Add(this.passTextBox);
            this.Controls.Add(this.ownerTextBox);
            this.Controls.Add(connStrLabel);
            this.Controls.Add(passLabel);
            this.Controls.Add(ownerLabel);
            this.Controls.Add(connectingLabel);
            this.MaximumSize = new System.Drawing.Size(634, 452);
            this.MinimumSize = new System.Drawing.Size(634, 452);
            this.Name = "ConnectingAsOwnerView";
            this.VisibleChanged += new System.EventHandler(this.ConnectingAsOwnerView_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox ownerTextBox;
        private System.Windows.Forms.TextBox passTextBox;
        private System.Windows.Forms.TextBox connStrTextBox;
        private System.Windows.Forms.Button nextButton;
    }
}
