namespace FdbManager
{
    partial class ResultView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultView));
            this.resultLabel = new System.Windows.Forms.Label();
            this.resultTextBox = new System.Windows.Forms.TextBox();
            this.repeatButton = new System.Windows.Forms.Button();
            this.toBeginButton = new System.Windows.Forms.Button();
            this.exitButton = new System.Windows.Forms.Button();
            this.saveLogToFileButton = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // resultLabel
            // 
            resources.ApplyResources(this.resultLabel, "resultLabel");
            this.resultLabel.Name = "resultLabel";
            // 
            // resultTextBox
            // 
            this.resultTextBox.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.resultTextBox, "resultTextBox");
            this.resultTextBox.Name = "resultTextBox";
            this.resultTextBox.ReadOnly = true;
            this.resultTextBox.TextChanged += new System.EventHandler(this.resultTextBox_TextChanged);
            // 
            // repeatButton
            // 
            resources.ApplyResources(this.repeatButton, "repeatButton");
            this.repeatButton.Name = "repeatButton";
            this.repeatButton.UseVisualStyleBackColor = true;
            this.repeatButton.Click += new System.EventHandler(this.repeatButton_Click);
            // 
            // toBeginButton
            // 
            resources.ApplyResources(this.toBeginButton, "toBeginButton");
            this.toBeginButton.Name = "toBeginButton";
            this.toBeginButton.UseVisualStyleBackColor = true;
            this.toBeginButton.Click += new System.EventHandler(this.toBeginButton_Click);
            // 
            // exitButton
            // 
            resources.ApplyResources(this.exitButton, "exitButton");
            this.exitButton.Name = "exitButton";
            this.exitButton.UseVisualStyleBackColor = true;
            this.exitButton.Click += new System.EventHandler(this.exitButton_Click);
            // 
            // saveLogToFileButton
            // 
            resources.ApplyResources(this.saveLogToFileButton, "saveLogToFileButton");
            this.saveLogToFileButton.Name = "saveLogToFileButton";
            this.saveLogToFileButton.UseVisualStyleBackColor = true;
            this.saveLogToFileButton.Click += new System.EventHandler(this.saveLogToFileButton_Click);
            // 
            // saveFileDialog
            // 
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            this.saveFileDialog.SupportMultiDottedExtensions = true;
            this.saveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog_FileOk);
            // 
            // ResultView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.saveLogToFileButton);
            this.Controls.Add(this.exitButton);
            this.Controls.Add(this.toBeginButton);
            this.Controls.Add(this.repeatButton);
            this.Controls.Add(this.resultTextBox);
            this.Controls.Add(this.resultLabel);
            this.MaximumSize = new System.Drawing.Size(634, 452);
            this.MinimumSize = new System.Drawing.Size(634, 452);
            this.Name = "ResultView";
            this.VisibleChanged += new System.EventHandler(this.ResultView_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label resultLabel;
        private System.Windows.Forms.TextBox resultTextBox;
        private System.Windows.Forms.Button repeatButton;
        private System.Windows.Forms.Button toBeginButton;
        private System.Windows.Forms.Button exitButton;
        private System.Windows.Forms.Button saveLogToFileButton;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
    }
}
