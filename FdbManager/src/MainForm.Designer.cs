namespace FdbManager
{
    partial class MainForm
    {
        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора - не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.greetingView = new FdbManager.GreetingView();
            this.resultView = new FdbManager.ResultView();
            this.processView = new FdbManager.ProcessView();
            this.checkSelectedParamsView = new FdbManager.CheckSelectedParamsView();
            this.firebirdParamsView = new FdbManager.FirebirdParamsView();
            this.selectXmlFileView = new FdbManager.SelectXmlFileView();
            this.connectingAsOwnerView = new FdbManager.ConnectingAsOwnerView();
            this.selectFdbFileView = new FdbManager.SelectFdbFileView();
            this.selectSourceView = new FdbManager.SelectSourceView();
            this.selectActionView = new FdbManager.SelectActionView();
            this.processTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // greetingView
            // 
            resources.ApplyResources(this.greetingView, "greetingView");
            this.greetingView.MaximumSize = new System.Drawing.Size(634, 452);
            this.greetingView.MinimumSize = new System.Drawing.Size(634, 452);
            this.greetingView.Name = "greetingView";
            this.greetingView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.greetingView.NextButtonClick += new System.EventHandler(this.greetingView_NextButtonClick);
            this.greetingView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            // 
            // resultView
            // 
            resources.ApplyResources(this.resultView, "resultView");
            this.resultView.MaximumSize = new System.Drawing.Size(634, 452);
            this.resultView.MinimumSize = new System.Drawing.Size(634, 452);
            this.resultView.Name = "resultView";
            this.resultView.RepeatButtonClick += new System.EventHandler(this.resultView_RepeatButtonClick);
            this.resultView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.resultView.ToBeginButtonClick += new System.EventHandler(this.resultView_ToBeginButtonClick);
            // 
            // processView
            // 
            resources.ApplyResources(this.processView, "processView");
            this.processView.MaximumSize = new System.Drawing.Size(634, 452);
            this.processView.MinimumSize = new System.Drawing.Size(634, 452);
            this.processView.Name = "processView";
            this.processView.CancelButtonClick += new System.EventHandler(this.processView_CancelButtonClick);
            // 
            // checkSelectedParamsView
            // 
            resources.ApplyResources(this.checkSelectedParamsView, "checkSelectedParamsView");
            this.checkSelectedParamsView.MaximumSize = new System.Drawing.Size(634, 452);
            this.checkSelectedParamsView.MinimumSize = new System.Drawing.Size(634, 452);
            this.checkSelectedParamsView.Name = "checkSelectedParamsView";
            this.checkSelectedParamsView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.checkSelectedParamsView.DoneButtonClick += new System.EventHandler(this.checkSelectedParamsView_DoneButtonClick);
            this.checkSelectedParamsView.BackButtonClick += new System.EventHandler(this.checkSelectedParamsView_BackButtonClick);
            // 
            // firebirdParamsView
            // 
            resources.ApplyResources(this.firebirdParamsView, "firebirdParamsView");
            this.firebirdParamsView.MaximumSize = new System.Drawing.Size(634, 452);
            this.firebirdParamsView.MinimumSize = new System.Drawing.Size(634, 452);
            this.firebirdParamsView.Name = "firebirdParamsView";
            this.firebirdParamsView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.firebirdParamsView.NextButtonClick += new System.EventHandler(this.firebirdParamsView_NextButtonClick);
            this.firebirdParamsView.BackButtonClick += new System.EventHandler(this.firebirdParamsView_BackButtonClick);
            // 
            // selectXmlFileView
            // 
            resources.ApplyResources(this.selectXmlFileView, "selectXmlFileView");
            this.selectXmlFileView.MaximumSize = new System.Drawing.Size(634, 452);
            this.selectXmlFileView.MinimumSize = new System.Drawing.Size(634, 452);
            this.selectXmlFileView.Name = "selectXmlFileView";
            this.selectXmlFileView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.selectXmlFileView.NextButtonClick += new System.EventHandler(this.selectXmlFileView_NextButtonClick);
            this.selectXmlFileView.BackButtonClick += new System.EventHandler(this.selectXmlFileView_BackButtonClick);
            // 
            // connectingAsOwnerView
            // 
            resources.ApplyResources(this.connectingAsOwnerView, "connectingAsOwnerView");
            this.connectingAsOwnerView.MaximumSize = new System.Drawing.Size(634, 452);
            this.connectingAsOwnerView.MinimumSize = new System.Drawing.Size(634, 452);
            this.connectingAsOwnerView.Name = "connectingAsOwnerView";
            this.connectingAsOwnerView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.connectingAsOwnerView.NextButtonClick += new System.EventHandler(this.connectingAsOwnerView_NextButtonClick);
            this.connectingAsOwnerView.BackButtonClick += new System.EventHandler(this.connectingAsOwnerView_BackButtonClick);
            // 
            // selectFdbFileView
            // 
            resources.ApplyResources(this.selectFdbFileView, "selectFdbFileView");
            this.selectFdbFileView.MaximumSize = new System.Drawing.Size(634, 452);
            this.selectFdbFileView.MinimumSize = new System.Drawing.Size(634, 452);
            this.selectFdbFileView.Name = "selectFdbFileView";
            this.selectFdbFileView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.selectFdbFileView.DoneButtonClick += new System.EventHandler(this.selectFdbFileView_DoneButtonClick);
            this.selectFdbFileView.BackButtonClick += new System.EventHandler(this.selectFdbFileView_BackButtonClick);
            // 
            // selectSourceView
            // 
            resources.ApplyResources(this.selectSourceView, "selectSourceView");
            this.selectSourceView.MaximumSize = new System.Drawing.Size(634, 452);
            this.selectSourceView.MinimumSize = new System.Drawing.Size(634, 452);
            this.selectSourceView.Name = "selectSourceView";
            this.selectSourceView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.selectSourceView.NextButtonClick += new System.EventHandler(this.selectSourceView_NextButtonClick);
            this.selectSourceView.BackButtonClick += new System.EventHandler(this.selectSourceView_BackButtonClick);
            // 
            // selectActionView
            // 
            resources.ApplyResources(this.selectActionView, "selectActionView");
            this.selectActionView.MaximumSize = new System.Drawing.Size(634, 452);
            this.selectActionView.MinimumSize = new System.Drawing.Size(634, 452);
            this.selectActionView.Name = "selectActionView";
            this.selectActionView.ExitButtonClick += new System.EventHandler(this.ExitButton_Click);
            this.selectActionView.NextButtonClick += new System.EventHandler(this.selectActionView_NextButtonClick);
            this.selectActionView.BackButtonClick += new System.EventHandler(this.selectActionView_BackButtonClick);
            // 
            // processTimer
            // 
            this.processTimer.Interval = 50;
            this.processTimer.Tick += new System.EventHandler(this.processTimer_Tick);
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.greetingView);
            this.Controls.Add(this.resultView);
            this.Controls.Add(this.processView);
            this.Controls.Add(this.checkSelectedParamsView);
            this.Controls.Add(this.firebirdParamsView);
            this.Controls.Add(this.selectXmlFileView);
            this.Controls.Add(this.connectingAsOwnerView);
            this.Controls.Add(this.selectFdbFileView);
            this.Controls.Add(this.selectSourceView);
            this.Controls.Add(this.selectActionView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components;     
        private GreetingView greetingView;
        private SelectActionView selectActionView;
        private SelectSourceView selectSourceView;
        private SelectFdbFileView selectFdbFileView;
        private ConnectingAsOwnerView connectingAsOwnerView;
        private SelectXmlFileView selectXmlFileView;
        private FirebirdParamsView firebirdParamsView;
        private CheckSelectedParamsView checkSelectedParamsView;
        private ProcessView processView;
        private ResultView resultView;
        private System.Windows.Forms.Timer processTimer;
    }
}
