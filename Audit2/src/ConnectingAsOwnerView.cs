/*
 * Collects an owner name, password and connection string, which the host reads after
 * NextButtonClick. Next is enabled only while owner and password are both non-empty. Each time the
 * view becomes visible, the password is cleared and focus moves to the first field that still
 * needs input.
 */
using System;
using System.Windows.Forms;

namespace Audit2
{
	public partial class ConnectingAsOwnerView : UserControl
	{
		public event EventHandler BackButtonClick;

		public event EventHandler NextButtonClick;

		public event EventHandler ExitButtonClick;	

		public ConnectingAsOwnerView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Owner name.
		/// </summary>
		public string Owner
		{
			get
			{
				return ownerTextBox.Text;
			}
		}

		/// <summary>
		/// Password.
		/// </summary>
		public string Pass
		{
			get
			{
				return passTextBox.Text;
			}
		}

		/// <summary>
		/// Connection string.
		/// </summary>
		public string ConnStr
		{
			get
			{
				return connStrTextBox.Text;
			}
		}

		/// <summary>
		/// Enter does nothing while Next is disabled, so it follows the same non-empty rule as the
		/// button.
		/// </summary>
		public void ProcessEnterEvent()
		{
			if (nextButton.Enabled)
			{
				nextButton_Click(this, new EventArgs());
			}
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

		void ownerTextBox_Enter(object sender, EventArgs e)
		{
			ownerTextBox.SelectAll();
		}

		void passTextBox_Enter(object sender, EventArgs e)
		{
			passTextBox.SelectAll();
		}

		void connStrTextBox_Enter(object sender, EventArgs e)
		{
			connStrTextBox.SelectAll();
		}

		void ownerTextBox_TextChanged(object sender, EventArgs e)
		{
			SetNextButtonState();
		}

		void passTextBox_TextChanged(object sender, EventArgs e)
		{
			SetNextButtonState();
		}

		void SetNextButtonState()
		{
			// The connection string is not checked, so owner "a", password "b" and an empty
			// connection string give Enabled = true.
			nextButton.Enabled = ownerTextBox.TextLength > 0 && passTextBox.TextLength > 0;
		}

		void ConnectingAsOwnerView_VisibleChanged(object sender, EventArgs e)
		{
			if (Visible)
			{
				// When the box held text, clearing it raises passTextBox_TextChanged, which
				// disables Next until a password is typed again.
				passTextBox.Clear();
				if (ownerTextBox.TextLength == 0)
				{
					ownerTextBox.Focus();
				}
				else
				{
					passTextBox.Focus();
				}
			}
		}
	}
}
