/*
 * Lets the user choose between creating a new Firebird database file and updating an existing one,
 * and passes the Back, Next and Exit clicks on as events. The choice is read through the FdbAction
 * property, which reflects whichever radio button is checked at the moment it is read.
 * OnEnterKeyDown lets the host treat the Enter key as a Next click.
 */
using System;
using System.Windows.Forms;
using WinFormsAux;

namespace FdbManager
{
    /// <summary>
    /// Widok wyboru akcji jaką system ma wykonać względem pliku z bazą danych.
    /// </summary>
    public class SelectActionView : UserControl
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Both radio buttons have this view as their parent, so WinForms keeps at most one of them
        /// checked; createDatabaseRadioButton starts out checked.
        /// </summary>
        private RadioButton createDatabaseRadioButton;
        private RadioButton updateDatabaseRadioButton;

        /// <summary>
        /// Konstruktor obiektu widoku.
        /// </summary>
        public SelectActionView()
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
        /// Akcja jaka system ma wykonać względem pliku z bazą danych (tworzenie nowej bazy danych / aktualizacja istniejącej bazy danych).
        /// </summary>
        public FdbAction FdbAction
        {
            get
            {
                // Create is tested first. The exception branch is reached only if neither button
                // is checked, which user clicks alone cannot cause, because one button starts
                // checked.
                if (this.createDatabaseRadioButton.Checked)
                {
                    return FdbAction.CreateDatabase;
                }
                else if (this.updateDatabaseRadioButton.Checked)
                {
                    return FdbAction.UpdateDatabase;
                }
                else
                {
                    throw new Exception("Unknown FdbAction value!");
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
            // This goes through the Next handler, so NextButtonClick fires exactly as it does for
            // a button click.
            nextButton_Click(this, new EventArgs());
        }

        #endregion        


        #region Prywatne metody zdarzeniowe

        private void backButton_Click(object sender, EventArgs e)
        {
            // Nothing is raised without subscribers, and subscribers always receive the view as
            // sender rather than the button.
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
        /// Radio buttons, label and buttons get their localized properties from resources, the
        /// buttons are wired to the click handlers, and everything is added to Controls under
        /// suspended layout.
        /// </summary>
        private void InitializeComponent()
        {
            Label selectActionLabel;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectActionView));
            this.createDatabaseRadioButton = new RadioButton();
            this.updateDatabaseRadioButton = new RadioButton();
            selectActionLabel = new Label();
            Button backButton = new Button();
            Button nextButton = new Button();
            Button exitButton = new Button();
            this.SuspendLayout();
            // 
            // selectActionLabel
            // 
            resources.ApplyResources(selectActionLabel, "selectActionLabel");
            selectActionLabel.Name = "selectActionLabel";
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
            // createDatabaseRadioButton
            // 
            resources.ApplyResources(this.createDatabaseRadioButton, "createDatabaseRadioButton");
            this.createDatabaseRadioButton.Checked = true;
            this.createDatabaseRadioButton.Name = "createDatabaseRadioButton";
            this.createDatabaseRadioButton.TabStop = true;
            this.createDatabaseRadioButton.UseVisualStyleBackColor = true;
            // 
            // updateDatabaseRadioButton
            // 
            resources.ApplyResources(this.updateDatabaseRadioButton, "updateDatabaseRadioButton");
            this.updateDatabaseRadioButton.Name = "updateDatabaseRadioButton";
            this.updateDatabaseRadioButton.UseVisualStyleBackColor = true;
            // 
            // SelectActionView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(exitButton);
            this.Controls.Add(nextButton);
            this.Controls.Add(backButton);
            this.Controls.Add(this.updateDatabaseRadioButton);
            this.Controls.Add(this.createDatabaseRadioButton);
            this.Controls.Add(selectActionLabel);
            this.MaximumSize = new System.Drawing.Size(634, 452);
            this.MinimumSize = new System.Drawing.Size(634, 452);
            this.Name = "SelectActionView";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
