#pragma warning disable 1591

namespace Audit2
{
	partial class AuditSystemView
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
			System.Windows.Forms.Label auditSystemLabel;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuditSystemView));
			this.doneButton = new System.Windows.Forms.Button();
			this.auditOffRadioButton = new System.Windows.Forms.RadioButton();
			this.regularAuditRadioButton = new System.Windows.Forms.RadioButton();
			this.extendedAuditRadioButton = new System.Windows.Forms.RadioButton();
			auditSystemLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Button exitButton = new System.Windows.Forms.Button();
			System.Windows.Forms.Button backButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// auditSystemLabel
			// 
			resources.ApplyResources(auditSystemLabel, "auditSystemLabel");
			auditSystemLabel.Name = "auditSystemLabel";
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
			// doneButton
			// 
			resources.ApplyResources(this.doneButton, "doneButton");
			this.doneButton.Name = "doneButton";
			this.doneButton.UseVisualStyleBackColor = true;
			this.doneButton.Click += new System.EventHandler(this.doneButton_Click);
			// 
			// auditOffRadioButton
			// 
			resources.ApplyResources(this.auditOffRadioButton, "auditOffRadioButton");
			this.auditOffRadioButton.Checked = true;
			this.auditOffRadioButton.Name = "auditOffRadioButton";
			this.auditOffRadioButton.TabStop = true;
			this.auditOffRadioButton.UseVisualStyleBackColor = true;
			// 
			// regularAuditRadioButton
			// 
			resources.ApplyResources(this.regularAuditRadioButton, "regularAuditRadioButton");
			this.regularAuditRadioButton.Name = "regularAuditRadioButton";
			this.regularAuditRadioButton.UseVisualStyleBackColor = true;
			// 
			// extendedAuditRadioButton
			// 
			resources.ApplyResources(this.extendedAuditRadioButton, "extendedAuditRadioButton");
			this.extendedAuditRadioButton.Name = "extendedAuditRadioButton";
			this.extendedAuditRadioButton.UseVisualStyleBackColor = true;
			// 
			// AuditSystemView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(backButton);
			this.Controls.Add(this.doneButton);
			this.Controls.Add(exitButton);
			this.Controls.Add(this.extendedAuditRadioButton);
			this.Controls.Add(this.regularAuditRadioButton);
			this.Controls.Add(this.auditOffRadioButton);
			this.Controls.Add(auditSystemLabel);
			this.Name = "AuditSystemView";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.RadioButton auditOffRadioButton;
		private System.Windows.Forms.RadioButton regularAuditRadioButton;
		private System.Windows.Forms.RadioButton extendedAuditRadioButton;
		private System.Windows.Forms.Button doneButton;
	}
}

#pragma warning restore 1591
