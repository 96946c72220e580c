namespace FdbManager
{
    partial class SelectFdbFileView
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
            System.Windows.Forms.Label selectFdbFileLabel;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectFdbFileView));
            this.fdbFileTextBox = new System.Windows.Forms.TextBox();
            this.doneButton = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            selectFdbFileLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label fdbFileLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Button browseButton = new System.Windows.Forms.Button();
            System.Windows.Forms.Button backButton = new System.Windows.Forms.Button();
            System.Windows.Forms.Button exitButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // selectFdbFileLabel
            // 
            resources.ApplyResources(selectFdbFileLabel, "selectFdbFileLabel");
            selectFdbFileLabel.Name = "selectFdbFileLabel";
            // 
            // fdbFileLabel
            // 
            resources.ApplyResources(fdbFileLabel, "fdbFileLabel");
            fdbFileLabel.Name = "fdbFileLabel";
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
            // fdbFileTextBox
            // 
            resources.ApplyResources(this.fdbFileTextBox, "fdbFileTextBox");
            this.fdbFileTextBox.Name = "fdbFileTextBox";
            this.fdbFileTextBox.ReadOnly = true;
            this.fdbFileTextBox.TextChanged += new System.EventHandler(this.fdbFileTextBox_TextChanged);
            // 
            // doneButton
            // 
            resources.ApplyResources(this.doneButton, "doneButton");
            this.doneButton.Name = "doneButton";
            this.doneButton.UseVisualStyleBackColor = true;
            this.doneButton.Click += new System.EventHandler(this.doneButton_Click);
            // 
            // openFileDialog
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            this.openFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog_FileOk);
            // 
            // SelectFdbFileView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(exitButton);
            this.Controls.Add(this.doneButton);
            this.Controls.Add(backButton);
            this.Controls.Add(browseButton);
            this.Controls.Add(this.fdbFileTextBox);
            this.Controls.Add(fdbFileLabel);
            this.Controls.Add(selectFdbFileLabel);
            this.MaximumSize = new System.Drawing.Size(634, 452);
            this.MinimumSize = new System.Drawing.Size(634, 452);
            this.Name = "SelectFdbFileView";
            this.VisibleChanged += new System.EventHandler(this.SelectFdbFileView_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox fdbFileTextBox;
        private System.Windows.Forms.Button doneButton;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
    }
}
