/*
 * Confirmation screen whose two buttons only relay to ToBeginButtonClick and ExitButtonClick, with
 * this view as sender. The host decides through RestartLabelVisible whether the restart notice is
 * shown.
 */
using System;
using System.Windows.Forms;

namespace Audit2
{
	public partial class ChangesSubmittedView : UserControl
	{
		public event EventHandler ToBeginButtonClick;

		public event EventHandler ExitButtonClick;	
		
		public ChangesSubmittedView()
		{
			InitializeComponent();
		}

		public bool RestartLabelVisible
		{
			get
			{
				return restartOracleLabel.Visible;
			}

			set
			{
				restartOracleLabel.Visible = value;
			}
		}

		void toBeginButton_Click(object sender, EventArgs e)
		{
			if (ToBeginButtonClick != null)
			{
				ToBeginButtonClick(this, new EventArgs());
			}
		}

		void exitButton_Click(object sender, EventArgs e)
		{
			if (ExitButtonClick != null)
			{
				ExitButtonClick(this, new EventArgs());
			}
		}
	}
}
