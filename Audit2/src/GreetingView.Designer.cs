#pragma warning disable 1591

namespace Audit2
{
	partial class GreetingView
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GreetingView));
			this.nextButton = new System.Windows.Forms.Button();
			this.greetingLabel = new System.Windows.Forms.Label();
			exitButton = new System.Windows.Forms.Button();
			System.Windows.Forms.Label nextLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// exitButton
			// 
			resources.ApplyResources(exitButton, "exitButton");
			exitButton.Name = "exitButton";
			exitButton.UseVisualStyleBackColor = true;
			exitButton.Click += new System.EventHandler(this.exitButton_Click);
			// 
			// nextLabel
			// 
			resources.ApplyResources(nextLabel, "nextLabel");
			nextLabel.Name = "nextLabel";
			// 
			// nextButton
			// 
			resources.ApplyResources(this.nextButton, "nextButton");
			this.nextButton.Name = "nextButton";
			this.nextButton.UseVisualStyleBackColor = true;
			this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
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
			this.Controls.Add(nextLabel);
			this.Controls.Add(this.greetingLabel);
			this.Controls.Add(this.nextButton);
			this.Controls.Add(exitButton);
			this.Name = "GreetingView";
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Label greetingLabel;
		private System.Windows.Forms.Button nextButton;
	}
}

#pragma warning restore 1591
