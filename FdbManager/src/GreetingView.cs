/*
 * Shows the opening page, inserts the running assembly's version into the greeting text, and
 * raises Next and Exit events for the host.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace FdbManager
{
    public partial class GreetingView : UserControl
    {
        public event EventHandler NextButtonClick;
        public event EventHandler ExitButtonClick;

        public GreetingView()
        {
            InitializeComponent();

            this.greetingLabel.Text = string.Format(this.greetingLabel.Text, Assembly.GetExecutingAssembly().GetName().Version.ToString());
        }

        public void OnEnterKeyDown()
        {
            nextButton_Click(this, new EventArgs());
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            if (NextButtonClick != null)
            {
                NextButtonClick(this, new EventArgs());
            }
        }

        private void exitButton_Click(object sender, EventArgs e)
        {
            if (ExitButtonClick != null)
            {
                ExitButtonClick(this, new EventArgs());
            }
        }
    }
}
