/*
 * Shows a centred message with no control box and polls ActiveObject every 100 ms on a WinForms
 * timer, closing the form once Completed is true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WinFormsAux
{
    /// <summary>
    /// Modal "please wait" dialog: shows WaitingMessage and closes itself once the task of
    /// ActiveObject has completed.
    /// </summary>
    public class ProcessingForm : Form
    {
        private readonly Label messageLabel;
        private readonly Timer timer;

        public ProcessingForm()
        {
            messageLabel = new Label();
            messageLabel.Dock = DockStyle.Fill;
            messageLabel.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(messageLabel);
            ClientSize = new Size(360, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            timer = new Timer();
            timer.Interval = 100;
            timer.Tick += new EventHandler(timer_Tick);
        }

        /// <summary>
        /// Must be set before the form is shown, because each tick reads it without a null check.
        /// </summary>
        public IMainActiveObject ActiveObject { get; set; }

        public string WaitingMessage
        {
            get { return messageLabel.Text; }
            set { messageLabel.Text = value; }
        }

        /// <summary>
        /// The timer starts only once the form is visible. A task that finished earlier still
        /// closes the form, at the first tick about 100 ms later.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (ActiveObject.Completed)
            {
                timer.Stop();
                Close();
            }
        }
    }
}
