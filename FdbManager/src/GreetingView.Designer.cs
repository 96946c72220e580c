namespace FdbManager
{
    partial class GreetingView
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
            System.Windows.Forms.Label nextLabel;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GreetingView));
            this.greetingLabel = new System.Windows.Forms.Label();
            nextLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Button nextButton = new System.Windows.Forms.Button();
            System.Windows.Forms.Button exitButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // nextLabel
            // 
            resources.ApplyResources(nextLabel, "nextLabel");
            nextLabel.Name = "nextLabel";
            // 
            // nextButton
            // 
            resources.ApplyResources(nextButton, "nextButton");
            nextButton.Name = "nextButton";
            nextButton.UseVisualStyleBackColor = true;
            nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // exitButton
            // 
            resources.ApplyResources(exitButton, "exitButton");
            exitButton.Name = "exitButton";
            exitButton.UseVisualStyleBackColor = true;
            exitButton.Click += new System.EventHandler(this.exitButton_Click);
            // 
            // greetingLabel
            // 
            resources.ApplyResources(this.greetingLabel, "greetingLabel");
            this.greetingLabel.Name = "greetingLabel";
            // 
            // GreetingView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(exitButton);
            this.Controls.Add(nextButton);
            this.Controls.Add(nextLabel);
            this.Controls.Add(this.greetingLabel);
            this.MaximumSize = new System.Drawing.Size(634, 452);
            this.MinimumSize = new System.Drawing.Size(634, 452);
            this.Name = "GreetingView";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label greetingLabel;
    }
}
