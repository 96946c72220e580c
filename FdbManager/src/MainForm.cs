/*
 * A step-by-step wizard that either creates a Firebird database from an Oracle schema or an XML
 * file, or updates an existing Firebird file. Every step is a view stacked in the form, and each
 * handler moves between steps by hiding one view and showing the next. Long work runs through
 * active objects in two ways. The Oracle connection check and the update are waited on modally
 * through processingForm. Creation is polled by processTimer, which drains progress messages into
 * processView and, on completion, copies the log into resultView. firebirdMTProxy and beginTime
 * carry the running job from checkSelectedParamsView_DoneButtonClick to the tick and cancel
 * handlers.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.IO;
using PortretFoundation;
using PortretOracleLibrary;
using PortretXmlLibrary;
using PortretFirebirdLibrary;
using WinFormsAux;

namespace FdbManager
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Proxy for the current creation or update job, replaced at the start of each job. It
        /// stays null until a Done handler runs, and processTimer_Tick and
        /// processView_CancelButtonClick read its ActiveObject.
        /// </summary>
        private PDataSourceMTProxy<PFirebirdProxy> firebirdMTProxy;
        /// <summary>
        /// Set only when BeginCreate returns true; each timer tick subtracts it from DateTime.Now
        /// to show the elapsed time.
        /// </summary>
        private DateTime beginTime;
        /// <summary>
        /// Reused modal dialog that waits on an active object; the Oracle check and the update each
        /// give it their own ActiveObject and message before showing it.
        /// </summary>
        private readonly ProcessingForm processingForm;
        /// <summary>
        /// Reused error dialog; every failure path sets its text and then shows it modally over
        /// this form.
        /// </summary>
        private readonly ErrorForm errorForm;

        public MainForm()
        {
            InitializeComponent();

            firebirdMTProxy = null;
            beginTime = new DateTime();
            processingForm = new ProcessingForm();
            errorForm = new ErrorForm();

            // firebirdParamsView gets the same error dialog instance this form uses.
            firebirdParamsView.SetErrorForm(errorForm);
        }
        
        #region Event Handlers

        /// <summary>
        /// With KeyPreview on, the form sees keys before the focused control. Escape closes the
        /// form from any step. Return is forwarded to the first visible step in the chain below,
        /// and the steps are meant to be visible one at a time. processView and resultView are not
        /// in the chain, so Return does nothing here while they are shown.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keys.Escape == e.KeyCode)
                ExitButton_Click(this, new EventArgs());
            else if(Keys.Return == e.KeyCode)
            {
                if(greetingView.Visible)
                    greetingView.OnEnterKeyDown();
                else if (selectActionView.Visible)
                    selectActionView.OnEnterKeyDown();
                else if (selectSourceView.Visible)
                    selectSourceView.OnEnterKeyDown();
                else if (connectingAsOwnerView.Visible)
                    connectingAsOwnerView.OnEnterKeyDown();
                else if (selectXmlFileView.Visible)
                    selectXmlFileView.OnEnterKeyDown();
                else if (firebirdParamsView.Visible)
                    firebirdParamsView.OnEnterKeyDown();
                else if (checkSelectedParamsView.Visible)
                    checkSelectedParamsView.OnEnterKeyDown();
                else if (selectFdbFileView.Visible)
                    selectFdbFileView.OnEnterKeyDown();
            }
        }

        /// <summary>
        /// A step change hides the button that has the focus without moving the focus, and that
        /// button then takes Enter before KeyDown sees it; Enter goes to MainForm_KeyDown instead.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // This applies only when the focused control has just been hidden; any other Return
            // keeps the normal dialog-key handling. Returning true marks the key as handled, so
            // the hidden control never acts on it.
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

        #region greetingView Events

        private void greetingView_NextButtonClick(object sender, EventArgs e)
        {
            greetingView.Visible = false;
            selectActionView.Visible = true;
        }

        #endregion

        #region selectActionView Events

        private void selectActionView_BackButtonClick(object sender, EventArgs e)
        {
            selectActionView.Visible = false;
            greetingView.Visible = true;
        }

        /// <summary>
        /// Clears the inputs of every later step each time an action is confirmed, so paths and
        /// settings from a previous run are not carried into a new one. selectSourceView is not
        /// cleared and keeps its last choice. CreateDatabase goes on to the source choice, while
        /// UpdateDatabase skips straight to picking the existing file.
        /// </summary>
        private void selectActionView_NextButtonClick(object sender, EventArgs e)
        {
            connectingAsOwnerView.SetDefaults();
            selectXmlFileView.SetDefaults();
            firebirdParamsView.SetDefaults();
            selectFdbFileView.SetDefaults();

            selectActionView.Visible = false;
            switch (selectActionView.FdbAction)
            {
                case FdbAction.CreateDatabase:
                    selectSourceView.Visible = true;
                    break;
                case FdbAction.UpdateDatabase:
                    selectFdbFileView.Visible = true;
                    break;
            }
        }
        #endregion

        #region selectSourceView Events

        private void selectSourceView_BackButtonClick(object sender, EventArgs e)
        {
            selectSourceView.Visible = false;
            selectActionView.Visible = true;
        }

        /// <summary>
        /// The source choice decides the next step: Oracle asks for owner credentials, while Xml
        /// asks for a file.
        /// </summary>
        private void selectSourceView_NextButtonClick(object sender, EventArgs e)
        {
            selectSourceView.Visible = false;
            switch (selectSourceView.FdbSource)
            {
                case FdbSource.Oracle:
                    connectingAsOwnerView.Visible = true;
                    break;
                case FdbSource.Xml:
                    selectXmlFileView.Visible = true;
                    break;
            }
        }

        #endregion

        #region connectingAsOwnerView Events

        private void connectingAsOwnerView_BackButtonClick(object sender, EventArgs e)
        {
            connectingAsOwnerView.Visible = false;
            selectSourceView.Visible = true;
        }

        /// <summary>
        /// Connects to Oracle only to check the credentials. This proxy is discarded afterwards,
        /// and creation later builds a fresh POracleProxy from the same three fields. If
        /// BeginConnectToDatabase returns false, nothing is shown and the step stays as it is.
        /// ShowDialog blocks until processingForm closes. On error, the message is the resource
        /// text, a newline and the exception message, and the user stays on this step to correct
        /// the input.
        /// </summary>
        private void connectingAsOwnerView_NextButtonClick(object sender, EventArgs e)
        {
            // Create and check connection
            OracleConnectionParams cParams = new OracleConnectionParams(
                connectingAsOwnerView.Owner, connectingAsOwnerView.Pass, connectingAsOwnerView.ConnStr);
            POracleProxy pOracle = new POracleProxy(cParams);
            POracleMTProxy<POracleProxy> pOracleMTProxy =
                new POracleMTProxy<POracleProxy>(pOracle);
            if (pOracleMTProxy.BeginConnectToDatabase())
            {
                // Show form for connecting to Oracle
                processingForm.ActiveObject = pOracleMTProxy.ActiveObject;
                processingForm.WaitingMessage = Properties.Resources.ConnectingToOracle;

                processingForm.ShowDialog(this);
                if (pOracleMTProxy.ActiveObject.CompletedWithError)
                {
                    errorForm.SetErrorMessage(Properties.Resources.ConnectingToOracleFailed +
                        System.Environment.NewLine + pOracleMTProxy.ActiveObject.Error.Message);
                    errorForm.ShowDialog(this);
                }
                else
                {
                    // Go to the next
                    connectingAsOwnerView.Visible = false;
                    firebirdParamsView.Visible = true;
                }
            }
        }

        #endregion

        #region selectXmlFileView Events

        private void selectXmlFileView_BackButtonClick(object sender, EventArgs e)
        {
            selectXmlFileView.Visible = false;
            selectSourceView.Visible = true;
        }

        private void selectXmlFileView_NextButtonClick(object sender, EventArgs e)
        {
            selectXmlFileView.Visible = false;
            firebirdParamsView.Visible = true;
        }

        #endregion

        #region firebirdParamsView Events

        /// <summary>
        /// Back returns to whichever source step was used, read again from
        /// selectSourceView.FdbSource.
        /// </summary>
        private void firebirdParamsView_BackButtonClick(object sender, EventArgs e)
        {
            firebirdParamsView.Visible = false;
            switch (selectSourceView.FdbSource)
            {
                case FdbSource.Oracle:
                    connectingAsOwnerView.Visible = true;
                    break;
                case FdbSource.Xml:
                    selectXmlFileView.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Two SetSelectedParams overloads feed the confirmation step. The Oracle one gets the
        /// owner and connection string but not the password, and the Xml one gets the file path.
        /// Page size, charset and the import flag are common to both.
        /// </summary>
        private void firebirdParamsView_NextButtonClick(object sender, EventArgs e)
        {
            switch (selectSourceView.FdbSource)
            {
                case FdbSource.Oracle:
                    checkSelectedParamsView.SetSelectedParams(
                        connectingAsOwnerView.Owner, connectingAsOwnerView.ConnStr,
                        firebirdParamsView.FdbFilePath, firebirdParamsView.FdbPageSize,
                        firebirdParamsView.FdbCharset, firebirdParamsView.ImportData);
                    break;
                case FdbSource.Xml:
                    checkSelectedParamsView.SetSelectedParams(
                        selectXmlFileView.XmlFilePath,
                        firebirdParamsView.FdbFilePath, firebirdParamsView.FdbPageSize,
                        firebirdParamsView.FdbCharset, firebirdParamsView.ImportData);
                    break;
            }
            firebirdParamsView.Visible = false;
            checkSelectedParamsView.Visible = true;
        }

        #endregion

        #region checkSelectedParamsView Events

        private void checkSelectedParamsView_BackButtonClick(object sender, EventArgs e)
        {
            checkSelectedParamsView.Visible = false;
            firebirdParamsView.Visible = true;
        }

        /// <summary>
        /// The process view is reset and its cancel button enabled before it is shown, so a
        /// repeated run starts with an empty log. The target proxy takes the page size and charset
        /// for creation. The source proxy is built here from the current inputs, not reused from
        /// the connection check. The timer starts only when BeginCreate returns true, and beginTime
        /// records that moment.
        /// </summary>
        private void checkSelectedParamsView_DoneButtonClick(object sender, EventArgs e)
        {
            processView.ResetState();
            processView.SetCancelButtonState(true);

            checkSelectedParamsView.Visible = false;
            processView.Visible = true;

            // Create MT proxies
            FdbCreationParams creationParams =
                new FdbCreationParams(firebirdParamsView.FdbPageSize,
                    firebirdParamsView.FdbCharset);
            PFirebirdProxy firebirdProxy =
                new PFirebirdProxy(firebirdParamsView.FdbFilePath, creationParams);
            firebirdMTProxy = new PDataSourceMTProxy<PFirebirdProxy>(firebirdProxy);

            PDataSourceProxy sourceProxy = null;
            switch (selectSourceView.FdbSource)
            {
                case FdbSource.Oracle:
                    // Create MT proxy
                    OracleConnectionParams oConnParams =
                         new OracleConnectionParams(
                            connectingAsOwnerView.Owner, connectingAsOwnerView.Pass,
                            connectingAsOwnerView.ConnStr);
                    sourceProxy = new POracleProxy(oConnParams);
                    break;
                case FdbSource.Xml:
                    // Create MT proxy
                    sourceProxy = new PXmlProxy(selectXmlFileView.XmlFilePath);
                    break;
            }
            if (firebirdMTProxy.BeginCreate(sourceProxy, firebirdParamsView.ImportData))
            {
                beginTime = DateTime.Now;
                // Start process timer
                processTimer.Start();
            }
        }

        #endregion

        #region selectFdbFileView Events

        private void selectFdbFileView_BackButtonClick(object sender, EventArgs e)
        {
            selectFdbFileView.Visible = false;
            selectActionView.Visible = true;
        }

        /// <summary>
        /// Update opens the chosen file without creation parameters and is waited on modally rather
        /// than polled by the timer. On error the user stays on this step. On success the result
        /// view shows a fixed success text, and its repeat button is hidden because there is
        /// nothing to repeat.
        /// </summary>
        private void selectFdbFileView_DoneButtonClick(object sender, EventArgs e)
        {
            // Create MT proxy
            PFirebirdProxy firebirdProxy =
                new PFirebirdProxy(selectFdbFileView.FdbFilePath);
            firebirdMTProxy = new PDataSourceMTProxy<PFirebirdProxy>(firebirdProxy);
            if (firebirdMTProxy.BeginUpdate())
            {
                // Show form for updating the database
                processingForm.ActiveObject = firebirdMTProxy.ActiveObject;
                processingForm.WaitingMessage = Properties.Resources.UpdatingDatabase;

                processingForm.ShowDialog(this);
                if (firebirdMTProxy.ActiveObject.CompletedWithError)
                {
                    errorForm.SetErrorMessage(Properties.Resources.UpdatingDatabaseFailed +
                        System.Environment.NewLine + firebirdMTProxy.ActiveObject.Error.Message);
                    errorForm.ShowDialog(this);
                }
                else
                {
                    resultView.SetResultText(Properties.Resources.UpdatingDatabaseSuccess);
                    resultView.SetRepeatButtonVisibleState(false);

                    // Go to the next
                    selectFdbFileView.Visible = false;
                    resultView.Visible = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// Runs every 50 ms while a creation is in progress. The timer is stopped before the
        /// completion work so later ticks cannot report the same result twice. Messages are drained
        /// once more before the outcome is appended, so the last progress lines come before the
        /// summary. The repeat button is shown after an error or a cancel and hidden after success.
        /// </summary>
        private void processTimer_Tick(object sender, EventArgs e)
        {
            processView.SetProcessTime(DateTime.Now - beginTime);

            IMainActiveObject<PMessage> activeObject =
                    firebirdMTProxy.ActiveObject;
            if (activeObject.Completed)
            {
                // Stop process timer
                processTimer.Stop();

                ProcessMessages(activeObject);

                if (activeObject.CompletedWithError)
                {
                    processView.AppendProcessText(String.Empty);
                    processView.AppendProcessText(
                        Properties.Resources.CreationResult_DatabaseCreatingError);
                    processView.AppendProcessText(String.Empty);
                    processView.AppendProcessText(
                        Properties.Resources.CreationResult_ErrorExceptionStack);
                    // Walks the exception chain from the outer exception inward, writing each type
                    // and message. The stack trace that follows is only the outermost one's.
                    for (Exception ex = activeObject.Error; ex != null; ex = ex.InnerException)
                    {
                        processView.AppendProcessText(ex.GetType().ToString());
                        processView.AppendProcessText(ex.Message);
                    }
                    processView.AppendProcessText(String.Empty);
                    processView.AppendProcessText(
                        Properties.Resources.CreationResult_ErrorCallStack);
                    processView.AppendProcessText(activeObject.Error.StackTrace);
                    resultView.SetRepeatButtonVisibleState(true);
                }                    
                else if (activeObject.CompletedWithCancel)
                {
                    processView.AppendProcessText(String.Empty);
                    processView.AppendProcessText(
                        Properties.Resources.CreationResult_DatabaseCreatingCancelled);
                    resultView.SetRepeatButtonVisibleState(true);
                }
                else
                {
                    resultView.SetRepeatButtonVisibleState(false);
                    processView.AppendProcessText(String.Empty);
                    processView.AppendProcessText(
                        String.Format(Properties.Resources.CreationParams_FdbFile, firebirdParamsView.FdbFilePath));
                    processView.AppendProcessText(
                        String.Format(Properties.Resources.CreationParams_FdbPageSize,
                        FdbConvert.FdbPageSizeToString(firebirdParamsView.FdbPageSize)));
                    processView.AppendProcessText(
                        String.Format(Properties.Resources.CreationParams_FdbCharSet,
                        FdbConvert.FdbCharsetToString(firebirdParamsView.FdbCharset)));
                    // The size is read from the created file on disk and grouped by
                    // MakeFileSizeString; for example, 1234567 bytes become "1 234 567".
                    processView.AppendProcessText(
                        String.Format(Properties.Resources.CreationParams_FdbFileSize,
                        MakeFileSizeString(new System.IO.FileInfo(firebirdParamsView.FdbFilePath).Length)));
                    processView.AppendProcessText(
                        String.Format(Properties.Resources.CreationParams_Time,
                        processView.GetProcessTimeString()));
                }

                // Process done
                resultView.SetResultText(processView.ProcessText);

                // Go to the last step
                processView.Visible = false;
                resultView.Visible = true;
            }
            else
            {
                // While the job is still running, only new messages are shown; the elapsed time
                // was already refreshed above.
                ProcessMessages(activeObject);
            }
        }

        /// <summary>
        /// Reads messages until GetNextMessage returns null. Only Information and Action types
        /// are expected; any other type throws inside the timer tick.
        /// </summary>
        private void ProcessMessages(IMainActiveObject<PMessage> activeObject)
        {
            if (activeObject.HasMessages)
            {
                for (PMessage message = activeObject.GetNextMessage();
                    message != null; message = activeObject.GetNextMessage())
                {
                    // Information lines accumulate in the log, while an Action message replaces
                    // the single current-action caption.
                    switch (message.MessageType)
                    {
                        case PMessageType.Information:
                            processView.AppendProcessText(message.Text);
                            break;
                        case PMessageType.Action:
                            processView.SetActionText(message.Text);
                            break;
                        default:
                            throw new Exception("Unknown FdbMessageType value!");
                    }
                }
            }
        }

        /// <summary>
        /// Only asks the running job to cancel. The outcome is reported by a later tick once the
        /// active object has completed with CompletedWithCancel.
        /// </summary>
        private void processView_CancelButtonClick(object sender, EventArgs e)
        {
            firebirdMTProxy.ActiveObject.CancelTask();
        }

        /// <summary>
        /// Works right to left and inserts a space before every third digit from the end. For
        /// "1234567", index 4 gets a space, giving "1234 567", and then index 1 gets one, giving "1
        /// 234 567". Because insertions happen only at or after the current index, the positions
        /// still to be visited do not shift. The loop stops before index 0, so no leading space
        /// appears; "123" stays "123" and "1000" becomes "1 000".
        /// </summary>
        private static String MakeFileSizeString(Int64 fileSize)
        {
            StringBuilder stringBuilder = new StringBuilder(fileSize.ToString());
            int index = stringBuilder.Length - 1;
            int delimiterIndex = 0;
            for (; index > 0; index--)
            {
                delimiterIndex++;
                if (3 == delimiterIndex)
                {
                    stringBuilder.Insert(index, ' ');
                    delimiterIndex = 0;
                }
            }
            return stringBuilder.ToString();
        }

        #region resultView Events

        /// <summary>
        /// Returns to the confirmation step with all inputs kept, so pressing Done there starts a
        /// new creation with the same parameters and a fresh proxy.
        /// </summary>
        private void resultView_RepeatButtonClick(object sender, EventArgs e)
        {
            resultView.Visible = false;
            checkSelectedParamsView.Visible = true;
        }

        /// <summary>
        /// Returns to the action choice, and the next Next there clears the later steps again.
        /// </summary>
        private void resultView_ToBeginButtonClick(object sender, EventArgs e)
        {
            resultView.Visible = false;
            selectActionView.Visible = true;
        }

        #endregion

        #endregion
    }
}
