#pragma warning disable 1591

namespace Audit2
{
	partial class ChangesSubmittedView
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangesSubmittedView));
			this.changesSubmittedLabel = new System.Windows.Forms.Label();
			this.toBeginButton = new System.Windows.Forms.Button();
			this.exitButton = new System.Windows.Forms.Button();
			this.restartOracleLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// changesSubmittedLabel
			// 
			resources.ApplyResources(this.changesSubmittedLabel, "changesSubmittedLabel");
			this.changesSubmittedLabel.Name = "changesSubmittedLabel";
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
			// restartOracleLabel
			// 
			resources.ApplyResources(this.restartOracleLabel, "restartOracleLabel");
			this.restartOracleLabel.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.restartOracleLabel.Name = "restartOracleLabel";
			// 
			// ChangesSubmittedView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.restartOracleLabel);
			this.Controls.Add(this.exitButton);
			this.Controls.Add(this.toBeginButton);
			this.Controls.Add(this.changesSubmittedLabel);
			this.Name = "ChangesSubmittedView";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label changesSubmittedLabel;
		private System.Windows.Forms.Button toBeginButton;
		private System.Windows.Forms.Button exitButton;
		private System.Windows.Forms.Label restartOracleLabel;
	}
}

#pragma warning restore 1591
