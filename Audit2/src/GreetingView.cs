/*
 * First screen, whose Next and Exit buttons are relayed as public events, with Enter acting as
 * Next. At construction the label's own text is used as a format string, and the running
 * assembly's version replaces its {0} placeholder.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace Audit2
{
	public partial class GreetingView : UserControl
	{
		public event EventHandler NextButtonClick;

		public event EventHandler ExitButtonClick;	
		
		public GreetingView()
		{
			InitializeComponent();
			greetingLabel.Text = string.Format(greetingLabel.Text, Assembly.GetExecutingAssembly().GetName().Version.ToString());
		}

		public void ProcessEnterEvent()
		{
			nextButton_Click(this, new EventArgs());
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
