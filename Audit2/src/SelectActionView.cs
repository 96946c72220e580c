/*
 * Lets the user pick system or database auditing and exposes the choice as AuditAction. Back, Next
 * and Exit only relay to public events, and Enter acts as Next without any check.
 */
using System;
using System.Windows.Forms;

namespace Audit2
{
	public partial class SelectActionView : UserControl
	{
		public event EventHandler BackButtonClick;

		public event EventHandler NextButtonClick;

		public event EventHandler ExitButtonClick;	

		public SelectActionView()
		{
			InitializeComponent();
		}

		public AuditAction AuditAction
		{
			get
			{
				if (systemAuditRadioButton.Checked)
				{
					return Audit2.AuditAction.System;
				}
				else if (databaseAuditRadioButton.Checked)
				{
					return Audit2.AuditAction.Database;
				}
				else
				{
					// Reached only if neither radio button is checked; the system option starts
					// checked and the two share one container, so this signals a state outside the
					// two choices.
					throw new Exception("Unknown AuditAction value!");
				}
			}
		}

		public void ProcessEnterEvent()
		{
			nextButton_Click(this, new EventArgs());
		}

		void backButton_Click(object sender, EventArgs e)
		{
			if (BackButtonClick != null)
			{
				BackButtonClick(this, new EventArgs());
			}
		}

		void nextButton_Click(object sender, EventArgs e)
		{
			if (NextButtonClick != null)
			{
				NextButtonClick(this, new EventArgs());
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
