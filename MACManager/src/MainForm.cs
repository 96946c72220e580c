/*
 * Runs a wizard inside one fixed-size form: eight step views share its client area, and each Back,
 * Next or Done handler hides the current view and shows the next one. Database work goes through a
 * PMACManager created when the owner-connection step succeeds. Each Begin call on the manager
 * starts an operation; the handler then shows the modal processing form, reads
 * ActiveObject.CompletedWithError once that form closes, and either shows the error form or moves
 * on. The MACData loaded by the Setup action fills the objects, users and minimum-security views.
 * Escape closes the form, and Enter is routed to the visible view's ProcessEnterEvent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using WinFormsAux;

namespace MACManager
{
    public class MainForm : System.Windows.Forms.Form
    {
        #region Private data members
        
        private System.ComponentModel.IContainer components;
        private GreetingView greetingView;
        private ConnectingAsOwnerView connectingAsOwnerView;
        private SelectActionView selectActionView;
        private ConnectingAsSysView connectingAsSysView;
        private ChangesSubmittedView changesSubmittedView;
        private SetObjectsMACView setObjectsMACView;
        private SetUsersMACView setUsersMACView;
        private SetMinSecurityView setMinSecurityView;

        /// <summary>
        /// Null until the owner step's Next creates it. The sys, action and submit handlers
        /// dereference it, so they rely on that step having run first; each new Next from the owner
        /// view replaces the instance.
        /// </summary>
        private PMACManager macManager;
        /// <summary>
        /// A single processing form and a single error form are created once and reused for every
        /// operation, each shown modally with this form as owner.
        /// </summary>
        private readonly ProcessingForm processingForm;
        private readonly ErrorForm errorForm;

        #endregion

        #region Construction and destruction
        
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// KeyPreview lets MainForm_KeyDown see keys before the focused child control does. Every
        /// view's ExitButtonClick is wired to the same ExitButton_Click, so Exit always closes the
        /// whole form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.connectingAsSysView = new MACManager.ConnectingAsSysView();
            this.selectActionView = new MACManager.SelectActionView();
            this.connectingAsOwnerView = new MACManager.ConnectingAsOwnerView();
            this.greetingView = new MACManager.GreetingView();
            this.changesSubmittedView = new MACManager.ChangesSubmittedView();
            this.setObjectsMACView = new MACManager.SetObjectsMACView();
            this.setUsersMACView = new MACManager.SetUsersMACView();
            this.setMinSecurityView = new MACManager.SetMinSecurityView();
            this.SuspendLayout();
            // 
            // connectingAsSysView
            // 
            resources.ApplyResources(this.connectingAsSysView, "connectingAsSysView");
            this.connectingAsSysView.Name = "connectingAsSysView";
            this.connectingAsSysView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.connectingAsSysView.NextButtonClick += new System.EventHandler(this.connectingAsSysView_NextButtonClick);
            this.connectingAsSysView.BackButtonClick += new System.EventHandler(this.connectingAsSysView_BackButtonClick);
            // 
            // selectActionView
            // 
            resources.ApplyResources(this.selectActionView, "selectActionView");
            this.selectActionView.Name = "selectActionView";
            this.selectActionView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.selectActionView.NextButtonClick += new System.EventHandler(this.selectActionView_NextButtonClick);
            this.selectActionView.BackButtonClick += new System.EventHandler(this.selectActionView_BackButtonClick);
            // 
            // connectingAsOwnerView
            // 
            resources.ApplyResources(this.connectingAsOwnerView, "connectingAsOwnerView");
            this.connectingAsOwnerView.Name = "connectingAsOwnerView";
            this.connectingAsOwnerView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.connectingAsOwnerView.NextButtonClick += new System.EventHandler(this.connectingAsOwnerView_NextButtonClick);
            this.connectingAsOwnerView.BackButtonClick += new System.EventHandler(this.connectingAsOwnerView_BackButtonClick);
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
            this.changesSubmittedView.SetPublicDataMACButtonVisible = false;
            this.changesSubmittedView.SetPublicDataMACButtonClick += new System.EventHandler(this.changesSubmittedView_SetPublicDataMACButtonClick);
            this.changesSubmittedView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.changesSubmittedView.ToBeginButtonClick += new System.EventHandler(this.changesSubmittedView_ToBeginButtonClick);
            // 
            // setObjectsMACView
            // 
            resources.ApplyResources(this.setObjectsMACView, "setObjectsMACView");
            this.setObjectsMACView.Name = "setObjectsMACView";
            this.setObjectsMACView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.setObjectsMACView.NextButtonClick += new System.EventHandler(this.setObjectsMACView_NextButtonClick);
            this.setObjectsMACView.BackButtonClick += new System.EventHandler(this.setObjectsMACView_BackButtonClick);
            // 
            // setUsersMACView
            // 
            resources.ApplyResources(this.setUsersMACView, "setUsersMACView");
            this.setUsersMACView.Name = "setUsersMACView";
            this.setUsersMACView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.setUsersMACView.DoneButtonClick += new System.EventHandler(this.setUsersMACView_DoneButtonClick);
            this.setUsersMACView.BackButtonClick += new System.EventHandler(this.setUsersMACView_BackButtonClick);
            // 
            // setMinSecurityView
            // 
            resources.ApplyResources(this.setMinSecurityView, "setMinSecurityView");
            this.setMinSecurityView.Name = "setMinSecurityView";
            this.setMinSecurityView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.setMinSecurityView.DoneButtonClick += new System.EventHandler(this.setMinSecurityView_DoneButtonClick);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.greetingView);
            this.Controls.Add(this.setMinSecurityView);
            this.Controls.Add(this.setUsersMACView);
            this.Controls.Add(this.setObjectsMACView);
            this.Controls.Add(this.changesSubmittedView);
            this.Controls.Add(this.connectingAsSysView);
            this.Controls.Add(this.selectActionView);
            this.Controls.Add(this.connectingAsOwnerView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.ResumeLayout(false);

        }

        public MainForm()
        {
            InitializeComponent();

            macManager = null;
            processingForm = new ProcessingForm();
            errorForm = new ErrorForm();
        }
        
        #endregion

        #region MainForm_KeyDown handler
        /// <summary>
        /// The views are checked in a fixed order and the first visible one gets the Enter. If only
        /// changesSubmittedView is visible, none of the branches match, so Enter does nothing
        /// there.
        /// </summary>
        private void MainForm_KeyDown( object sender, System.Windows.Forms.KeyEventArgs e )
        {
            if( Keys.Escape == e.KeyCode )
            {
                // Escape closes the form from any step, exactly like an Exit button.
                ExitButton_Click( this, new System.EventArgs() );
            }
            else
            if( Keys.Return == e.KeyCode )
            {
                if( greetingView.Visible )
                {
                    greetingView.ProcessEnterEvent();
                }
                else
                if( connectingAsOwnerView.Visible )
                {
                    connectingAsOwnerView.ProcessEnterEvent();
                }
                else
                if( connectingAsSysView.Visible )
                {
                    connectingAsSysView.ProcessEnterEvent();
                }
                else
                if( selectActionView.Visible )
                {
                    selectActionView.ProcessEnterEvent();
                }
                else
                if( setObjectsMACView.Visible )
                {
                    setObjectsMACView.ProcessEnterEvent();
                }
                else
                if( setUsersMACView.Visible )
                {
                    setUsersMACView.ProcessEnterEvent();
                }
                else
                if( setMinSecurityView.Visible )
                {
                    setMinSecurityView.ProcessEnterEvent();
                }
            }
        }

        /// <summary>
        /// A step change hides the button that has the focus without moving the focus, and that
        /// button then takes Enter before KeyDown sees it; Enter goes to MainForm_KeyDown instead.
        /// </summary>
        protected override bool ProcessDialogKey( Keys keyData )
        {
            if( Keys.Return == keyData && ActiveControl != null && !ActiveControl.Visible )
            {
                MainForm_KeyDown( this, new KeyEventArgs( keyData ) );
                return true;
            }
            return base.ProcessDialogKey( keyData );
        }

        #endregion

        #region ExitButton_Click handler
        
        private void ExitButton_Click( object sender, System.EventArgs e )
        {
            // Closing the main form ends the wizard without any confirmation prompt.
            Close();
        }
        
        #endregion

        #region greetingView_NextButtonClick handler
        
        private void greetingView_NextButtonClick( object sender, System.EventArgs e )
        {
            greetingView.Visible = false;
            connectingAsOwnerView.Visible = true;
        }
        
        #endregion

        #region connectingAsOwnerView_BackButtonClick handler
        
        private void connectingAsOwnerView_BackButtonClick( object sender, System.EventArgs e )
        {
            connectingAsOwnerView.Visible = false;
            greetingView.Visible = true;
        }

        #endregion

        #region connectingAsOwnerView_NextButtonClick handler
        
        private void connectingAsOwnerView_NextButtonClick( object sender, System.EventArgs e )
        {
            // Builds a fresh manager from the owner name, password and connection string typed in
            // the owner view; any earlier instance is simply replaced.
            macManager = new PMACManager( connectingAsOwnerView.Owner, connectingAsOwnerView.Pass, 
                                         connectingAsOwnerView.ConnStr );
            // A false result means nothing was started, so no dialog appears and the owner view
            // stays on screen.
            if( macManager.BeginConnectToDatabase() )
            {
                // The processing form receives ActiveObject only here; the later operations change
                // only WaitingMessage.
                processingForm.ActiveObject = macManager.ActiveObject;
                processingForm.WaitingMessage = Properties.Resources.ProcessingForm_ConnectingToOracle;
                
                // ShowDialog blocks, so the checks below read the operation's outcome only after
                // the processing form has closed.
                processingForm.ShowDialog( this );

                if( macManager.ActiveObject.CompletedWithError )
                {
                    errorForm.SetErrorMessage( macManager.ActiveObject.Error.Message );
                    errorForm.ShowDialog( this );
                }
                else
                {
                    connectingAsOwnerView.Visible = false;
                    // When DBMS_RLS is off, the sys-password step comes first. Otherwise the
                    // action view is told whether MAC is already installed, which sets up its
                    // choices.
                    if( macManager.MACState == MACState.DBMS_RLS_Off ) // if DBMS_RLS isn't granted
                    {
                        connectingAsSysView.Visible = true;
                    }
                    else
                    {
                        selectActionView.SetMACState( macManager.MACState == MACState.MACIsInstalled );
                        selectActionView.Visible = true;
                    }
                }
            }
        }

        #endregion

        #region connectingAsSysView_BackButtonClick handler
        
        private void connectingAsSysView_BackButtonClick( object sender, System.EventArgs e )
        {
            connectingAsSysView.Visible = false;
            connectingAsOwnerView.Visible = true;
        }
        
        #endregion

        #region connectingAsSysView_NextButtonClick handler
        
        private void connectingAsSysView_NextButtonClick( object sender, System.EventArgs e )
        {
            // Reuses the manager from the owner step and passes the password typed in the sys
            // view; a false result leaves this view in place.
            if( macManager.BeginGrantDBMSRLS( connectingAsSysView.SysPass ) )
            {
                processingForm.WaitingMessage = Properties.Resources.ProcessingForm_GrantingDBMSRLS;
                
                processingForm.ShowDialog( this );

                if( macManager.ActiveObject.CompletedWithError )
                {
                    errorForm.SetErrorMessage( macManager.ActiveObject.Error.Message );
                    errorForm.ShowDialog( this );
                }
                else
                {
                    // Reads MACState again after the grant, so the action view reflects the state
                    // that followed the grant.
                    selectActionView.SetMACState( macManager.MACState == MACState.MACIsInstalled );
                    connectingAsSysView.Visible = false;
                    selectActionView.Visible = true;
                }
            }
        }
        
        #endregion

        #region selectActionView_BackButtonClick handler
        
        private void selectActionView_BackButtonClick( object sender, System.EventArgs e )
        {
            selectActionView.Visible = false;
            connectingAsOwnerView.Visible = true;
        }
        
        #endregion

        #region selectActionView_NextButtonClick handler
        
        private void selectActionView_NextButtonClick( object sender, System.EventArgs e )
        {
            // Each case follows the same Begin, modal wait, error check, then advance pattern; a
            // MACAction value outside these three cases does nothing.
            switch( selectActionView.MACAction )
            {
                case MACAction.Install:
                    {
                        if( macManager.BeginInstallMAC() )
                        {
                            processingForm.WaitingMessage = Properties.Resources.ProcessingForm_InstallMAC;
                            
                            processingForm.ShowDialog( this );

                            if( macManager.ActiveObject.CompletedWithError )
                            {
                                errorForm.SetErrorMessage( macManager.ActiveObject.Error.Message );
                                errorForm.ShowDialog( this );
                            }
                            else
                            {
                                // Install and Delete hide the public-data button; only a
                                // successful MAC data submit shows it.
                                changesSubmittedView.SetPublicDataMACButtonVisible = false;
                                selectActionView.Visible = false;
                                changesSubmittedView.Visible = true;
                            }
                        }

                        break;
                    }
                case MACAction.Delete:
                    {
                        if( macManager.BeginDeleteMAC() )
                        {
                            processingForm.WaitingMessage = Properties.Resources.ProcessingForm_DeleteMAC;

                            processingForm.ShowDialog( this );

                            if( macManager.ActiveObject.CompletedWithError )
                            {
                                errorForm.SetErrorMessage( macManager.ActiveObject.Error.Message );
                                errorForm.ShowDialog( this );
                            }
                            else
                            {
                                changesSubmittedView.SetPublicDataMACButtonVisible = false;
                                selectActionView.Visible = false;
                                changesSubmittedView.Visible = true;
                            }
                        }

                        break;
                    }
                case MACAction.Setup:
                    {
                        if( macManager.BeginGetMACData() )
                        {
                            processingForm.WaitingMessage = Properties.Resources.ProcessingForm_GetMACData;
                            
                            processingForm.ShowDialog( this );

                            if( macManager.ActiveObject.CompletedWithError )
                            {
                                errorForm.SetErrorMessage( macManager.ActiveObject.Error.Message );
                                errorForm.ShowDialog( this );
                            }
                            else
                            {
                                // The operation's result is taken from the active object's message
                                // as a MACData. The same ObjectsMAC list feeds both the objects
                                // grid and the minimum-security view.
                                MACData macData = (MACData)macManager.ActiveObject.GetNextMessage();
                                
                                setObjectsMACView.ObjectsMAC = macData.ObjectsMAC;
                                setUsersMACView.UsersMAC = macData.UsersMAC;
                                setMinSecurityView.Objects = macData.ObjectsMAC;

                                selectActionView.Visible = false;
                                setObjectsMACView.Visible = true;
                            }
                        }
                        break;
                    }
            }
        }
        
        #endregion

        #region setObjectsMACView_BackButtonClick handler
        
        private void setObjectsMACView_BackButtonClick( object sender, System.EventArgs e )
        {
            setObjectsMACView.Visible = false;
            selectActionView.Visible = true;
        }
        
        #endregion

        #region setObjectsMACView_NextButtonClick handler
        
        private void setObjectsMACView_NextButtonClick( object sender, System.EventArgs e )
        {
            setObjectsMACView.Visible = false;
            setUsersMACView.Visible = true;
        }
        
        #endregion

        #region setUsersMACView_BackButtonClick handler
        
        private void setUsersMACView_BackButtonClick( object sender, System.EventArgs e )
        {
            setUsersMACView.Visible = false;
            setObjectsMACView.Visible = true;
        }
        
        #endregion

        #region setUsersMACView_DoneButtonClick handler
        
        private void setUsersMACView_DoneButtonClick( object sender, System.EventArgs e )
        {
            // The ObjectsMAC getter rebuilds its list from the grid's current cells, so check-box
            // edits made in the objects step are included in what is submitted.
            if( macManager.BeginSetMACData( new MACData( setObjectsMACView.ObjectsMAC, setUsersMACView.UsersMAC ) ) )
            {
                processingForm.WaitingMessage = Properties.Resources.ProcessingForm_SetMACData;
                            
                processingForm.ShowDialog( this );

                if( macManager.ActiveObject.CompletedWithError )
                {
                    errorForm.SetErrorMessage( macManager.ActiveObject.Error.Message );
                    errorForm.ShowDialog( this );
                }
                else
                {
                    // Showing this button is what makes the minimum-security step reachable after
                    // a successful submit.
                    changesSubmittedView.SetPublicDataMACButtonVisible = true;
                    setUsersMACView.Visible = false;
                    changesSubmittedView.Visible = true;
                }
            }
        }
        
        #endregion

        #region setMinSecurityView_DoneButtonClick handler
        
        private void setMinSecurityView_DoneButtonClick( object sender, System.EventArgs e )
        {
            // Submits whatever the minimum-security view reports as ObjectsToBeUpdated; on success
            // the button is hidden again so the step is not offered twice.
            if( macManager.BeginUpdatePublicData( setMinSecurityView.ObjectsToBeUpdated ) )
            {
                processingForm.WaitingMessage = Properties.Resources.ProcessingForm_UpdatePublicData;
                            
                processingForm.ShowDialog( this );

                if( macManager.ActiveObject.CompletedWithError )
                {
                    errorForm.SetErrorMessage( macManager.ActiveObject.Error.Message );
                    errorForm.ShowDialog( this );
                }
                else
                {
                    changesSubmittedView.SetPublicDataMACButtonVisible = false;
                    setMinSecurityView.Visible = false;
                    changesSubmittedView.Visible = true;
                }
            }
        }
        
        #endregion

        #region changesSubmittedView_ToBeginButtonClick handler
        
        /// <summary>
        /// Returns to the owner-connection step rather than the greeting, so the next Next there
        /// builds a new PMACManager and reconnects.
        /// </summary>
        private void changesSubmittedView_ToBeginButtonClick( object sender, System.EventArgs e )
        {
            changesSubmittedView.Visible = false;
            connectingAsOwnerView.Visible = true;
        }
        
        #endregion

        #region changesSubmittedView_SetPublicDataMACButtonClick handler

        /// <summary>
        /// Reachable only when the button was made visible by a successful submit in
        /// setUsersMACView_DoneButtonClick.
        /// </summary>
        private void changesSubmittedView_SetPublicDataMACButtonClick(object sender, System.EventArgs e)
        {

            changesSubmittedView.Visible = false;
            setMinSecurityView.Visible = true;
        }
        #endregion
    }
}
