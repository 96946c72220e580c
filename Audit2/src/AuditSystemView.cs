/*
 * Shows a choice of three audit levels as radio buttons and maps the checked one to and from
 * AuditSystemState. Its buttons only relay to public events, with this view as sender, so the host
 * handles navigation. Enter is routed to Done through ProcessEnterEvent.
 */
using System;
using System.Windows.Forms;

namespace Audit2
{
	public partial class AuditSystemView : UserControl
	{
		public event EventHandler BackButtonClick;

		public event EventHandler DoneButtonClick;

		public event EventHandler ExitButtonClick;	

		public AuditSystemView()
		{
			InitializeComponent();
		}

		public AuditSystemState AuditSystemState
		{
			get
			{
				// Off and Regular are tested explicitly, and anything else reads as Extended,
				// including a state where no button is checked.
				if (auditOffRadioButton.Checked)
				{
					return Audit2.AuditSystemState.Off;
				}
				else if (regularAuditRadioButton.Checked)
				{
					return Audit2.AuditSystemState.Regular;
				}
				else
				{
					return Audit2.AuditSystemState.Extended;
				}
			}

			set
			{
				// A value outside the three named members falls to default and leaves the current
				// selection unchanged.
				switch (value)
				{
					case (Audit2.AuditSystemState.Off):
					{
						auditOffRadioButton.Checked = true;
						break;
					}

					case (Audit2.AuditSystemState.Regular):
					{
						regularAuditRadioButton.Checked = true;
						break;
					}

					case (Audit2.AuditSystemState.Extended):
					{
						extendedAuditRadioButton.Checked = true;
						break;
					}

					default:
					{
						break;
					}
				}
			}
		}

		/// <summary>
		/// Disabling only greys out the Extended button; if it is already checked, it stays checked
		/// and the getter still reports Extended.
		/// </summary>
		public bool ExtendedAuditAvailable
		{
			get
			{
				return extendedAuditRadioButton.Enabled;
			}

			set
			{
				extendedAuditRadioButton.Enabled = value;
			}
		}

		/// <summary>
		/// Always raises DoneButtonClick, because this view has no enabled check on Done.
		/// </summary>
		public void ProcessEnterEvent()
		{
			doneButton_Click(this, new EventArgs());
		}

		void backButton_Click(object sender, EventArgs e)
		{
			if (BackButtonClick != null)
			{
				BackButtonClick(this, new EventArgs());
			}
		}
		
		void doneButton_Click(object sender, EventArgs e)
		{
			if (DoneButtonClick != null)
			{
				DoneButtonClick(this, new EventArgs());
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
