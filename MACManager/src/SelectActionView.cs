/*
 * Lets the user pick one of three actions with radio buttons, reports the choice through the
 * MACAction property, and raises Back, Next and Exit events for the hosting code. SetMACState
 * limits the choice so that only Install can be picked when nothing is installed.
 * ProcessEnterEvent raises Next directly without checking any state.
 */
using System;
using System.Windows.Forms;

namespace MACManager
{
    public partial class SelectActionView : UserControl
    {
        public SelectActionView()
        {
            InitializeComponent();
        }

        public MACAction MACAction
        {
            get 
            {
                if (installMACRadioButton.Checked)
                {
                    return MACAction.Install;
                }
                else if (deleteMACRadioButton.Checked)
                {
                    return MACAction.Delete;
                }
                else if (setupMACRadioButton.Checked)
                {
                    return MACAction.Setup;
                }
                else
                {
                    // This is reached only when none of the three radio buttons is checked; the
                    // designer starts with Install checked.
                    throw new Exception("Unknown MACAction value!");
                }
            }
        }

        public void SetMACState(bool macIsInstalled)
        {
           // Checking Install before disabling the other two keeps the checked option enabled, so
           // MACAction returns Install when macIsInstalled is false. When it is true, the current
           // selection is kept.
           if (!macIsInstalled)
           {
               installMACRadioButton.Checked = true;
           }

           deleteMACRadioButton.Enabled = macIsInstalled;
           setupMACRadioButton.Enabled = macIsInstalled;
        }

        public event EventHandler BackButtonClick;
        public event EventHandler NextButtonClick;
        public event EventHandler ExitButtonClick;

        #region Event Handlers

        private void backButton_Click(object sender, EventArgs e)
        {
            if (BackButtonClick != null)
            {
                BackButtonClick(this, new EventArgs());
            }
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

        #endregion

        public void ProcessEnterEvent()
        {
            // The handler is called directly, so NextButtonClick is raised with this view as
            // sender even though no button was pressed.
            nextButton_Click(this, new EventArgs());
        }
    }
}
