/*
 * Displays the progress of a running operation. The host appends log lines, sets the current
 * action and the elapsed time, and can enable or disable Cancel, whose click is raised as an
 * event. ResetState returns the page to its empty starting state before another run.
 */
using System;
using System.Windows.Forms;
using PortretFoundation;

namespace FdbManager
{
    public partial class ProcessView : UserControl
    {
        public event EventHandler CancelButtonClick;

        public ProcessView()
        {
            InitializeComponent();
        }

        public string ProcessText { get { return processTextBox.Text; } }

        public void AppendProcessText(string text)
        {
            // The newline goes only between entries. Appending "A" and then "B" to an empty box
            // gives "A", then "A" + NewLine + "B". A null delimiter concatenates as an empty
            // string.
            string textDelimiter = null;

            if (processTextBox.TextLength > 0)
            {
                textDelimiter = Environment.NewLine;
            }

            processTextBox.AppendText(textDelimiter + text);
        }

        public void SetActionText(string actionText)
        {
            this.actionLabel.Text = actionText;
        }

        public void SetProcessTime(TimeSpan time)
        {
            // Days appear only when non-zero. 90 seconds gives "00:01:30", and one day, two hours,
            // three minutes and four seconds gives "1:02:03:04".
            this.timeLabel.Text =
                (time.Days > 0 ? time.Days.ToString() + ":" : "") +
                time.Hours.ToString("00") + ":" +
                time.Minutes.ToString("00") + ":" +
                time.Seconds.ToString("00");
        }

        public string GetProcessTimeString()
        {
            return this.timeLabel.Text;
        }

        public void ResetState()
        {
            this.processTextBox.Text = "";
            this.actionLabel.Text = "";
            this.timeLabel.Text = "00:00:00";
            this.cancelButton.Enabled = true;
        }

        public void SetCancelButtonState(bool enabled)
        {
            this.cancelButton.Enabled = enabled;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            if (CancelButtonClick != null)
            {
                CancelButtonClick(this, new EventArgs());
            }
        }

        private void processTextBox_TextChanged(object sender, EventArgs e)
        {
            // Moving the caret to the end and scrolling to it keeps the newest line in view.
            processTextBox.SelectionStart = processTextBox.TextLength;
            processTextBox.ScrollToCaret();
        }

        private void ProcessView_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                processTextBox.Focus();
            }
        }
    }
}
