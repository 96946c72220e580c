/*
 * Lets the user choose whether a new Firebird database file is built from Oracle or from an XML
 * file, and passes the Back, Next and Exit clicks on as events. The FdbSource property maps
 * whichever radio button is currently checked to the matching enum value. OnEnterKeyDown makes the
 * Enter key behave like Next.
 */
using System;
using System.Windows.Forms;
using WinFormsAux;

namespace FdbManager
{
    /// <summary>
    /// Widok wyboru źródła danych do utworzenia pliku z bazą danych.
    /// </summary>
    public class SelectSourceView : UserControl
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Both radio buttons have this view as their parent, so WinForms keeps at most one
        /// checked; oracleRadioButton starts out checked, so Oracle is the default source.
        /// </summary>
        private RadioButton oracleRadioButton;
        private RadioButton xmlRadioButton;

        /// <summary>
        /// Konstruktor obiektu widoku.
        /// </summary>
        public SelectSourceView()
        {
            InitializeComponent();
        }


        #region Zdarzenia publiczne

        /// <summary>
        /// Zdarzenie naciśnięcia przycisku [Back].
        /// </summary>
        public event EventHandler BackButtonClick;

        /// <summary>
        /// Zdarzenie naciśnięcia przycisku [Next].
        /// </summary>
        public event EventHandler NextButtonClick;

        /// <summary>
        /// Zdarzenie naciśnięcia przycisku [Exit].
        /// </summary>
        public event EventHandler ExitButtonClick;

        #endregion


        #region Właściwości publiczne

        /// <summary>
        /// Wybrane źródło danych do utworzenia pliku z bazą danych.
        /// </summary>
        public FdbSource FdbSource
        {
            get
            {
                // Oracle is tested first. The exception is thrown only when neither button is
                // checked, which clicking alone cannot produce.
                if (this.oracleRadioButton.Checked)
                {
                    return FdbSource.Oracle;
                }
                else if (this.xmlRadioButton.Checked)
                {
                    return FdbSource.Xml;
                }
                else
                {
                    throw new Exception("Unknown FdbSource value!");
                }                
            }
        }

        #endregion


        #region Publiczne metody zdarzeniowe

        /// <summary>
        /// Wykonuje operację taką jak po naciśnięciu przycisku [Next].
        /// </summary>
        public void OnEnterKeyDown()
        {
            // This calls the Next handler directly, so NextButtonClick fires with this view as
            // sender.
            nextButton_Click(this, new EventArgs());
        }

        #endregion        


        #region Prywatne metody zdarzeniowe

        private void backButton_Click(object sender, EventArgs e)
        {
            // Nothing is raised without subscribers, and the view is always passed as sender in
            // place of the clicked button.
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


        #region Kod generowany przez projektanta

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, applies their localized resources, wires the click handlers and
        /// adds the controls with layout suspended until the end.
        /// </summary>
        private void InitializeComponent()
        {
            Label selectSourceLabel;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectSourceView));
            this.oracleRadioButton = new RadioButton();
            this.xmlRadioButton = new RadioButton();
            selectSourceLabel = new Label();
            Button backButton = new Button();
            Button nextButton = new Button();
            Button exitButton = new Button();
            this.SuspendLayout();
            // 
            // selectSourceLabel
            // 
            resources.ApplyResources(selectSourceLabel, "selectSourceLabel");
            selectSourceLabel.Name = "selectSourceLabel";
            // 
            // backButton
            // 
            resources.ApplyResources(backButton, "backButton");
            backButton.Name = "backButton";
            backButton.UseVisualStyleBackColor = true;
            backButton.Click += new EventHandler(this.backButton_Click);
            // 
            // nextButton
            // 
            resources.ApplyResources(nextButton, "nextButton");
            nextButton.Name = "nextButton";
            nextButton.UseVisualStyleBackColor = true;
            nextButton.Click += new EventHandler(this.nextButton_Click);
            // 
            // exitButton
            // 
            resources.ApplyResources(exitButton, "exitButton");
            exitButton.Name = "exitButton";
            exitButton.UseVisualStyleBackColor = true;
            exitButton.Click += new EventHandler(this.exitButton_Click);
            // 
            // oracleRadioButton
            // 
            resources.ApplyResources(this.oracleRadioButton, "oracleRadioButton");
            this.oracleRadioButton.Checked = true;
            this.oracleRadioButton.Name = "oracleRadioButton";
            this.oracleRadioButton.TabStop = true;
            this.oracleRadioButton.UseVisualStyleBackColor = true;
            // 
            // xmlRadioButton
            // 
            resources.ApplyResources(this.xmlRadioButton, "xmlRadioButton");
            this.xmlRadioButton.Name = "xmlRadioButton";
            this.xmlRadioButton.UseVisualStyleBackColor = true;
            // 
            // SelectSourceView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(exitButton);
            this.Controls.Add(nextButton);
            this.Controls.Add(backButton);
            this.Controls.Add(this.xmlRadioButton);
            this.Controls.Add(this.oracleRadioButton);
            this.Controls.Add(selectSourceLabel);
            this.MaximumSize = new System.Drawing.Size(634, 452);
            this.MinimumSize = new System.Drawing.Size(634, 452);
            this.Name = "SelectSourceView";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
