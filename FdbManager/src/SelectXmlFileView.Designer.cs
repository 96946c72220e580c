namespace FdbManager
{
    partial class SelectXmlFileView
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.Label selectXmlFileLabel;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectXmlFileView));
            this.xmlFileTextBox = new System.Windows.Forms.TextBox();
            this.nextButton = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            selectXmlFileLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label xmlFileLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Button browseButton = new System.Windows.Forms.Button();
            System.Windows.Forms.Button backButton = new System.Windows.Forms.Button();
            System.Windows.Forms.Button exitButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // selectXmlFileLabel
            // 
            resources.ApplyResources(selectXmlFileLabel, "selectXmlFileLabel");
            selectXmlFileLabel.Name = "selectXmlFileLabel";
            // 
            // xmlFileLabel
            // 
            resources.ApplyResources(xmlFileLabel, "xmlFileLabel");
            xmlFileLabel.Name = "xmlFileLabel";
            // 
            // browseButton
            // 
            resources.ApplyResources(browseButton, "browseButton");
            browseButton.Name = "browseButton";
            browseButton.UseVisualStyleBackColor = true;
            browseButton.Click += new System.EventHandler(this.browseButton_Click);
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
            // xmlFileTextBox
            // 
            resources.ApplyResources(this.xmlFileTextBox, "xmlFileTextBox");
            this.xmlFileTextBox.Name = "xmlFileTextBox";
            this.xmlFileTextBox.ReadOnly = true;
            this.xmlFileTextBox.TextChanged += new System.EventHandler(this.xmlFileTextBox_TextChanged);
            // 
            // nextButton
            // 
            resources.ApplyResources(this.nextButton, "nextButton");
            this.nextButton.Name = "nextButton";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // openFileDialog
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            this.openFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog_FileOk);
            // 
            // SelectXmlFileView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(exitButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(backButton);
            this.Controls.Add(browseButton);
            this.Controls.Add(this.xmlFileTextBox);
            this.Controls.Add(xmlFileLabel);
            this.Controls.Add(selectXmlFileLabel);
            this.MaximumSize = new System.Drawing.Size(634, 452);
            this.MinimumSize = new System.Drawing.Size(634, 452);
            this.Name = "SelectXmlFileView";
            this.VisibleChanged += new System.EventHandler(this.SelectXmlFileView_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox xmlFileTextBox;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
    }
}
