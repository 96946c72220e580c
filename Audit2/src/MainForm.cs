/*
 * A main window hosts every wizard view as a child control and moves between steps by hiding the
 * current view and showing the next. One path runs from greeting to action choice, then to
 * connecting as SYSTEM and the system audit view. The other path runs to connecting as owner and
 * the database audit view, and both end at the changes-submitted view, which leads back to action
 * choice. Connect and Done steps start an operation on a manager, show the shared processing form
 * modally until it closes, then either show the error form or read the result and advance. Escape
 * closes the form, and Enter is passed to the visible view's ProcessEnterEvent.
 */
using System;
using System.Windows.Forms;
using WinFormsAux;

namespace Audit2
{
    /// <summary>
    /// Class to represent a main form.
    /// </summary>
    public class MainForm : Form
    {
        #region Internals

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Which step is current is held only in these views' Visible flags; the handlers below
        /// keep one step visible at a time.
        /// </summary>
        private GreetingView greetingView;
        private SelectActionView selectActionView;
        private ConnectingAsSystemView connectingAsSystemView;
        private AuditSystemView auditSystemView;
        private ConnectingAsOwnerView connectingAsOwnerView;
        private AuditDatabaseView auditDatabaseView;
        private ChangesSubmittedView changesSubmittedView;

        /// <summary>
        /// Auditing system interface.
        /// </summary>
        private AuditSystemManager auditSystemManager;

        /// <summary>
        /// Auditing database interface.
        /// </summary>
        private AuditDatabaseManager auditDatabaseManager;

        /// <summary>
        /// "Please wait" form.
        /// </summary>
        private readonly ProcessingForm processingForm;

        /// <summary>
        /// Error form.
        /// </summary>
        private readonly ErrorForm errorForm;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Initial code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            Audit2.AuditDatabaseSettings auditDatabaseSettings1 = new Audit2.AuditDatabaseSettings();
            this.greetingView = new Audit2.GreetingView();
            this.changesSubmittedView = new Audit2.ChangesSubmittedView();
            this.auditDatabaseView = new Audit2.AuditDatabaseView();
            this.connectingAsOwnerView = new Audit2.ConnectingAsOwnerView();
            this.auditSystemView = new Audit2.AuditSystemView();
            this.connectingAsSystemView = new Audit2.ConnectingAsSystemView();
            this.selectActionView = new Audit2.SelectActionView();
            this.SuspendLayout();
            // 
            // greetingView
            // 
            resources.ApplyResources(this.greetingView, "greetingView");
            this.greetingView.Name = "greetingView";
            this.greetingView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.greetingView.NextButtonClick += new System.EventHandler(this.greetingView_NextButtonClick);
            // 
            // changesSubmittedView
            // 
            resources.ApplyResources(this.changesSubmittedView, "changesSubmittedView");
            this.changesSubmittedView.Name = "changesSubmittedView";
            this.changesSubmittedView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.changesSubmittedView.ToBeginButtonClick += new System.EventHandler(this.changesSubmittedView_ToBeginButtonClick);
            // 
            // auditDatabaseView
            // 
            this.auditDatabaseView.AuditDatabaseSettings = auditDatabaseSettings1;
            resources.ApplyResources(this.auditDatabaseView, "auditDatabaseView");
            this.auditDatabaseView.Name = "auditDatabaseView";
            this.auditDatabaseView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.auditDatabaseView.DoneButtonClick += new System.EventHandler(this.auditDatabaseView_DoneButtonClick);
            this.auditDatabaseView.BackButtonClick += new System.EventHandler(this.auditDatabaseView_BackButtonClick);
            // 
            // connectingAsOwnerView
            // 
            resources.ApplyResources(this.connectingAsOwnerView, "connectingAsOwnerView");
            this.connectingAsOwnerView.Name = "connectingAsOwnerView";
            this.connectingAsOwnerView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.connectingAsOwnerView.NextButtonClick += new System.EventHandler(this.connectingAsOwnerView_NextButtonClick);
            this.connectingAsOwnerView.BackButtonClick += new System.EventHandler(this.connectingAsOwnerView_BackButtonClick);
            // 
            // auditSystemView
            // 
            this.auditSystemView.AuditSystemState = Audit2.AuditSystemState.Off;
            this.auditSystemView.ExtendedAuditAvailable = true;
            resources.ApplyResources(this.auditSystemView, "auditSystemView");
            this.auditSystemView.Name = "auditSystemView";
            this.auditSystemView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.auditSystemView.DoneButtonClick += new System.EventHandler(this.auditSystemView_DoneButtonClick);
            this.auditSystemView.BackButtonClick += new System.EventHandler(this.auditSystemView_BackButtonClick);
            // 
            // connectingAsSystemView
            // 
            resources.ApplyResources(this.connectingAsSystemView, "connectingAsSystemView");
            this.connectingAsSystemView.Name = "connectingAsSystemView";
            this.connectingAsSystemView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.connectingAsSystemView.NextButtonClick += new System.EventHandler(this.connectingAsSystemView_NextButtonClick);
            this.connectingAsSystemView.BackButtonClick += new System.EventHandler(this.connectingAsSystemView_BackButtonClick);
            // 
            // selectActionView
            // 
            resources.ApplyResources(this.selectActionView, "selectActionView");
            this.selectActionView.Name = "selectActionView";
            this.selectActionView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.selectActionView.NextButtonClick += new System.EventHandler(this.selectActionView_NextButtonClick);
            this.selectActionView.BackButtonClick += new System.EventHandler(this.selectActionView_BackButtonClick);
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.greetingView);
            this.Controls.Add(this.changesSubmittedView);
            this.Controls.Add(this.auditDatabaseView);
            this.Controls.Add(this.connectingAsOwnerView);
            this.Controls.Add(this.auditSystemView);
            this.Controls.Add(this.connectingAsSystemView);
            this.Controls.Add(this.selectActionView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Class constructor.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            // Managers start empty and are created by the connect handlers; the Done handlers use
            // them and can only run after a successful connect has shown their view.
            auditSystemManager = null;
            auditDatabaseManager = null;

            // Exemplars must be initialized in constructor.
            processingForm = new ProcessingForm();
            // The same two modal forms are reused for every operation in this window.
            errorForm = new ErrorForm();
        }

        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set in InitializeComponent, so the form sees keys before the focused
            // control does.
            if (Keys.Escape == e.KeyCode)
            {
                ExitButton_Click(this, new EventArgs());
            }
            else if (Keys.Return == e.KeyCode)
            {
                // The first visible view in this order takes Enter; changesSubmittedView is not
                // listed, so Enter does nothing there.
                if (greetingView.Visible)
                {
                    greetingView.ProcessEnterEvent();
                }
                else if (selectActionView.Visible)
                {
                    selectActionView.ProcessEnterEvent();
                }
                else if (connectingAsSystemView.Visible)
                {
                    connectingAsSystemView.ProcessEnterEvent();
                }
                else if (auditSystemView.Visible)
                {
                    auditSystemView.ProcessEnterEvent();
                }
                else if (connectingAsOwnerView.Visible)
                {
                    connectingAsOwnerView.ProcessEnterEvent();
                }
                else if (auditDatabaseView.Visible)
                {
                    auditDatabaseView.ProcessEnterEvent();
                }
            }
        }

        /// <summary>
        /// A step change hides the button that has the focus without moving the focus, and that
        /// button then takes Enter before KeyDown sees it; Enter goes to MainForm_KeyDown instead.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Returning true marks Enter as handled so the hidden button is not clicked; every
            // other key and case gets default processing.
            if (Keys.Return == keyData && ActiveControl != null && !ActiveControl.Visible)
            {
                MainForm_KeyDown(this, new KeyEventArgs(keyData));
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        private void ExitButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void greetingView_NextButtonClick(object sender, EventArgs e)
        {
            greetingView.Visible = false;
            selectActionView.Visible = true;
        }

        private void selectActionView_BackButtonClick(object sender, EventArgs e)
        {
            selectActionView.Visible = false;
            greetingView.Visible = true;
        }

        private void selectActionView_NextButtonClick(object sender, EventArgs e)
        {
            selectActionView.Visible = false;
            switch (selectActionView.AuditAction)
            {
                case AuditAction.System:
                    connectingAsSystemView.Visible = true;
                    break;
                case AuditAction.Database:
                    connectingAsOwnerView.Visible = true;
                    break;
            }
        }

        private void connectingAsSystemView_BackButtonClick(object sender, EventArgs e)
        {
            connectingAsSystemView.Visible = false;
            selectActionView.Visible = true;
        }

        private void connectingAsSystemView_NextButtonClick(object sender, EventArgs e)
        {
            // Each Next builds a new manager from the current inputs, replacing any manager from
            // an earlier attempt.
            auditSystemManager = new AuditSystemManager(
                connectingAsSystemView.Pass,
                connectingAsSystemView.ConnStr);
            // When the Begin call returns false, no dialog appears and the connecting view stays
            // visible.
            if (auditSystemManager.BeginConnectToDatabase())
            {
                // Display "Please wait" form.
                processingForm.ActiveObject = auditSystemManager.ActiveObject;
                processingForm.WaitingMessage = Properties.Resources.ProcessingForm_ConnectingToOracle;
                // ShowDialog blocks until the processing form closes, so the result below is read
                // only after the operation has ended.
                processingForm.ShowDialog(this);
                if (auditSystemManager.ActiveObject.CompletedWithError)
                {
                    errorForm.SetErrorMessage(auditSystemManager.ActiveObject.Error.Message);
                    errorForm.ShowDialog(this);
                }
                else // process result
                {
                    // The first message is cast to AuditSystemState. The view switches only on
                    // success; after an error the connecting view stays so the user can try again.
                    auditSystemView.AuditSystemState = (AuditSystemState)auditSystemManager.ActiveObject.GetNextMessage();
                    auditSystemView.ExtendedAuditAvailable = auditSystemManager.ExtendedAuditAvailable;
                    connectingAsSystemView.Visible = false;
                    auditSystemView.Visible = true;
                }
            }
        }

        private void auditSystemView_BackButtonClick(object sender, EventArgs e)
        {
            auditSystemView.Visible = false;
            connectingAsSystemView.Visible = true;
        }

        private void auditSystemView_DoneButtonClick(object sender, EventArgs e)
        {
            // The processing form keeps the ActiveObject assigned during the connect step; this
            // handler does not reassign it.
            auditSystemManager.BeginSetAuditSystemState(auditSystemView.AuditSystemState);
            processingForm.WaitingMessage = Properties.Resources.ProcessingForm_SetAuditSystemState;
            processingForm.ShowDialog(this);
            if (auditSystemManager.ActiveObject.CompletedWithError)
            {
                errorForm.SetErrorMessage(auditSystemManager.ActiveObject.Error.Message);
                errorForm.ShowDialog(this);
            }
            else
            {
                // The restart label is shown after system changes and hidden after database
                // changes.
                changesSubmittedView.RestartLabelVisible = true;
                auditSystemView.Visible = false;
                changesSubmittedView.Visible = true;
            }
        }

        private void connectingAsOwnerView_BackButtonClick(object sender, EventArgs e)
        {
            connectingAsOwnerView.Visible = false;
            selectActionView.Visible = true;
        }

        private void connectingAsOwnerView_NextButtonClick(object sender, EventArgs e)
        {
            auditDatabaseManager = new AuditDatabaseManager(
                connectingAsOwnerView.Owner,
                connectingAsOwnerView.Pass,
                connectingAsOwnerView.ConnStr);
            if (auditDatabaseManager.BeginConnectToDatabase())
            {
                // Display "Please wait" form.
                processingForm.ActiveObject = auditDatabaseManager.ActiveObject;
                processingForm.WaitingMessage = Properties.Resources.ProcessingForm_ConnectingToOracle;
                processingForm.ShowDialog(this);
                if (auditDatabaseManager.ActiveObject.CompletedWithError)
                {
                    errorForm.SetErrorMessage(auditDatabaseManager.ActiveObject.Error.Message);
                    errorForm.ShowDialog(this);
                }
                else // process result
                {
                    // The owner name entered on the previous step is what the label shows as the
                    // database name.
                    auditDatabaseView.SetDatabaseName(connectingAsOwnerView.Owner);
                    // The settings setter clears and refills the grid, so returning here after
                    // Back shows freshly loaded settings.
                    auditDatabaseView.AuditDatabaseSettings = (AuditDatabaseSettings)auditDatabaseManager.ActiveObject.GetNextMessage();
                    connectingAsOwnerView.Visible = false;
                    auditDatabaseView.Visible = true;
                }
            }
        }

        private void auditDatabaseView_BackButtonClick(object sender, EventArgs e)
        {
            auditDatabaseView.Visible = false;
            connectingAsOwnerView.Visible = true;
        }

        private void auditDatabaseView_DoneButtonClick(object sender, EventArgs e)
        {
            // Reading AuditDatabaseSettings commits any pending check edit and builds the settings
            // from the grid before they are submitted.
            if (auditDatabaseManager.BeginSetAuditSettings(
                auditDatabaseView.AuditDatabaseSettings))
            {
                processingForm.WaitingMessage = Properties.Resources.ProcessingForm_SetAudit;
                processingForm.ShowDialog(this);
                if (auditDatabaseManager.ActiveObject.CompletedWithError)
                {
                    errorForm.SetErrorMessage(auditDatabaseManager.ActiveObject.Error.Message);
                    errorForm.ShowDialog(this);
                }
                else // process result
                {
                    changesSubmittedView.RestartLabelVisible = false;
                    auditDatabaseView.Visible = false;
                    changesSubmittedView.Visible = true;
                }
            }
        }

        private void changesSubmittedView_ToBeginButtonClick(object sender, EventArgs e)
        {
            // The wizard returns to action choice rather than the greeting; the managers stay
            // until the next connect replaces them.
            changesSubmittedView.Visible = false;
            selectActionView.Visible = true;
        }
    }
}
