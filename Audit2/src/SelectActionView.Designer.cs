#pragma warning disable 1591

namespace Audit2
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
			System.Windows.Forms.Button exitButton;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectActionView));
			this.nextButton = new System.Windows.Forms.Button();
			this.systemAuditRadioButton = new System.Windows.Forms.RadioButton();
			this.databaseAuditRadioButton = new System.Windows.Forms.RadioButton();
			exitButton = new System.Windows.Forms.Button();
			System.Windows.Forms.Button backButton = new System.Windows.Forms.Button();
			System.Windows.Forms.Label selectActionLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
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
			// selectActionLabel
			// 
			resources.ApplyResources(selectActionLabel, "selectActionLabel");
			selectActionLabel.Name = "selectActionLabel";
			// 
			// nextButton
			// 
			resources.ApplyResources(this.nextButton, "nextButton");
			this.nextButton.Name = "nextButton";
			this.nextButton.UseVisualStyleBackColor = true;
			this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
			// 
			// systemAuditRadioButton
			// 
			resources.ApplyResources(this.systemAuditRadioButton, "systemAuditRadioButton");
			this.systemAuditRadioButton.Checked = true;
			this.systemAuditRadioButton.Name = "systemAuditRadioButton";
			this.systemAuditRadioButton.TabStop = true;
			this.systemAuditRadioButton.UseVisualStyleBackColor = true;
			// 
			// databaseAuditRadioButton
			// 
			resources.ApplyResources(this.databaseAuditRadioButton, "databaseAuditRadioButton");
			this.databaseAuditRadioButton.Name = "databaseAuditRadioButton";
			this.databaseAuditRadioButton.UseVisualStyleBackColor = true;
			// 
			// SelectActionView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.databaseAuditRadioButton);
			this.Controls.Add(this.systemAuditRadioButton);
			this.Controls.Add(selectActionLabel);
			this.Controls.Add(this.nextButton);
			this.Controls.Add(backButton);
			this.Controls.Add(exitButton);
			this.Name = "SelectActionView";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Button nextButton;
		private System.Windows.Forms.RadioButton systemAuditRadioButton;
		private System.Windows.Forms.RadioButton databaseAuditRadioButton;
	}
}

#pragma warning restore 1591
