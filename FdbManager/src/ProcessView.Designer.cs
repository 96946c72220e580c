namespace FdbManager
{
    partial class ProcessView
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
            System.Windows.Forms.Label operationLabel;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessView));
            this.cancelButton = new System.Windows.Forms.Button();
            this.processTextBox = new System.Windows.Forms.TextBox();
            this.actionLabel = new System.Windows.Forms.Label();
            this.timeLabel = new System.Windows.Forms.Label();
            operationLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label timeTitleLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // operationLabel
            // 
            resources.ApplyResources(operationLabel, "operationLabel");
            operationLabel.Name = "operationLabel";
            // 
            // timeTitleLabel
            // 
            resources.ApplyResources(timeTitleLabel, "timeTitleLabel");
            timeTitleLabel.Name = "timeTitleLabel";
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // processTextBox
            // 
            this.processTextBox.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.processTextBox, "processTextBox");
            this.processTextBox.Name = "processTextBox";
            this.processTextBox.ReadOnly = true;
            this.processTextBox.TextChanged += new System.EventHandler(this.processTextBox_TextChanged);
            // 
            // actionLabel
            // 
            resources.ApplyResources(this.actionLabel, "actionLabel");
            this.actionLabel.Name = "actionLabel";
            // 
            // timeLabel
            // 
            resources.ApplyResources(this.timeLabel, "timeLabel");
            this.timeLabel.Name = "timeLabel";
            // 
            // ProcessView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.timeLabel);
            this.Controls.Add(timeTitleLabel);
            this.Controls.Add(this.actionLabel);
            this.Controls.Add(this.processTextBox);
            this.Controls.Add(operationLabel);
            this.MaximumSize = new System.Drawing.Size(634, 452);
            this.MinimumSize = new System.Drawing.Size(634, 452);
            this.Name = "ProcessView";
            this.VisibleChanged += new System.EventHandler(this.ProcessView_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox processTextBox;
        private System.Windows.Forms.Label actionLabel;
        private System.Windows.Forms.Label timeLabel;
        private System.Windows.Forms.Button cancelButton;
    }
}
