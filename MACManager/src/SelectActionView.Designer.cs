namespace MACManager
{
    partial class SelectActionView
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
            System.Windows.Forms.Label selectActionLabel;
            System.Windows.Forms.Button exitButton;
            System.Windows.Forms.Button backButton;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectActionView));
            this.nextButton = new System.Windows.Forms.Button();
            this.installMACRadioButton = new System.Windows.Forms.RadioButton();
            this.deleteMACRadioButton = new System.Windows.Forms.RadioButton();
            this.setupMACRadioButton = new System.Windows.Forms.RadioButton();
            selectActionLabel = new System.Windows.Forms.Label();
            exitButton = new System.Windows.Forms.Button();
            backButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // selectActionLabel
            // 
            resources.ApplyResources(selectActionLabel, "selectActionLabel");
            selectActionLabel.Name = "selectActionLabel";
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
            // nextButton
            // 
            resources.ApplyResources(this.nextButton, "nextButton");
            this.nextButton.Name = "nextButton";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // installMACRadioButton
            // 
            resources.ApplyResources(this.installMACRadioButton, "installMACRadioButton");
            this.installMACRadioButton.Checked = true;
            this.installMACRadioButton.Name = "installMACRadioButton";
            this.installMACRadioButton.TabStop = true;
            this.installMACRadioButton.UseVisualStyleBackColor = true;
            // 
            // deleteMACRadioButton
            // 
            resources.ApplyResources(this.deleteMACRadioButton, "deleteMACRadioButton");
            this.deleteMACRadioButton.Name = "deleteMACRadioButton";
            this.deleteMACRadioButton.UseVisualStyleBackColor = true;
            // 
            // setupMACRadioButton
            // 
            resources.ApplyResources(this.setupMACRadioButton, "setupMACRadioButton");
            this.setupMACRadioButton.Name = "setupMACRadioButton";
            this.setupMACRadioButton.UseVisualStyleBackColor = true;
            // 
            // SelectActionView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(backButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(exitButton);
            this.Controls.Add(this.setupMACRadioButton);
            this.Controls.Add(this.deleteMACRadioButton);
            this.Controls.Add(this.installMACRadioButton);
            this.Controls.Add(selectActionLabel);
            this.Name = "SelectActionView";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton installMACRadioButton;
        private System.Windows.Forms.RadioButton deleteMACRadioButton;
        private System.Windows.Forms.RadioButton setupMACRadioButton;
        private System.Windows.Forms.Button nextButton;

    }
}
