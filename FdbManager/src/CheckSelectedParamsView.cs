/*
 * Shows a read-only summary of the parameters chosen for building a Firebird database file, and
 * passes the view's Back, Done and Exit button clicks on to the hosting code as events. The host
 * calls one of the two SetSelectedParams overloads, one for an Oracle source and one for an XML
 * file source. The chosen overload fills the text box with lines built from resource format
 * strings. The host then listens to the three events. OnEnterKeyDown lets the host treat the Enter
 * key as a Done click.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using PortretFirebirdLibrary;
using WinFormsAux;
using FdbManager.Properties;

namespace FdbManager
{
    /// <summary>
    /// Widok sprawdzenia wybranych przez użytkownika parametrów.
    /// </summary>
    public class CheckSelectedParamsView : UserControl
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Only this control is kept in a field, because SetSelectedParams rewrites its text after
        /// construction; the label and buttons are reachable only through the Controls collection.
        /// </summary>
        private TextBox selectedParamsTextBox;

        /// <summary>
        /// Konstruktor obiektu widoku.
        /// </summary>
        public CheckSelectedParamsView()
        {
            InitializeComponent();
        }


        #region Zdarzenia publiczne

        /// <summary>
        /// Zdarzenie naciśnięcia przycisku [Back].
        /// </summary>
        public event EventHandler BackButtonClick;

        /// <summary>
        /// Zdarzenie naciśnięcia przycisku [Done].
        /// </summary>
        public event EventHandler DoneButtonClick;

        /// <summary>
        /// Zdarzenie naciśnięcia przycisku [Exit].
        /// </summary>
        public event EventHandler ExitButtonClick;

        #endregion


        #region Publiczne metody

        /// <summary>
        /// Ustawia wybrane przez użytkownika parametry.
        /// </summary>
        /// <param name="oracleUser">Użytkownik bazy danych Oracle.</param>
        /// <param name="oracleConnStr">Napis połączenia z Oracle.</param>
        /// <param name="fdbFilePath">Ścieżka do pliku z bazą danych Firebird.</param>
        /// <param name="pageSize">Wybrany rozmiar strony.</param>
        /// <param name="charSet">Wybrane kódowanie znaków.</param>
        /// <param name="importData">Wybrana opcja importu danych do bazy Firebird.</param>
        public void SetSelectedParams(string oracleUser, string oracleConnStr, string fdbFilePath, FdbPageSize pageSize, FdbCharset charSet, bool importData)
        {
            // Each AppendLine ends its line with a line break, so every parameter is placed on its
            // own line of the summary.
            StringBuilder selectedParams = new StringBuilder();

            selectedParams.AppendLine(Resources.CreationParams_DataSource_Oracle);
            selectedParams.AppendLine(String.Format(Resources.CreationParams_OracleUser, oracleUser));

            // The connection-string line appears only when the string is non-empty. oracleConnStr
            // must not be null, because reading Length on null throws NullReferenceException.
            if (oracleConnStr.Length > 0)
            {
                selectedParams.AppendLine(String.Format(Resources.CreationParams_OracleConnStr, oracleConnStr));
            }

            selectedParams.AppendLine(String.Format(Resources.CreationParams_FdbFile, fdbFilePath));
            // Page size and charset go through FdbConvert, so the summary shows their converted
            // numeric and string forms instead of the enum member names.
            selectedParams.AppendLine(String.Format(Resources.CreationParams_FdbPageSize, FdbConvert.FdbPageSizeToInt32(pageSize)));
            selectedParams.AppendLine(String.Format(Resources.CreationParams_FdbCharSet, FdbConvert.FdbCharsetToString(charSet)));
            // The flag is shown as the localized Yes or No resource text rather than as True or
            // False.
            selectedParams.AppendLine(String.Format(Resources.CreationParams_DataImport, importData ? Resources.Yes : Resources.No));

            // This assignment replaces the whole text, so calling either overload again discards
            // the previous summary.
            this.selectedParamsTextBox.Text = selectedParams.ToString();
        }

        /// <summary>
        /// Ustawia wybrane przez użytkownika parametry.
        /// </summary>
        /// <param name="xmlFilePath">Ścieżka do pliku XML z danymi.</param>
        /// <param name="fdbFilePath">Ścieżka do pliku z bazą danych Firebird.</param>
        /// <param name="pageSize">Wybrany rozmiar strony.</param>
        /// <param name="charSet">Wybrane kódowanie znaków.</param>
        /// <param name="importData">Wybrana opcja importu danych do bazy Firebird.</param>
        public void SetSelectedParams(string xmlFilePath, string fdbFilePath, FdbPageSize pageSize, FdbCharset charSet, bool importData)
        {
            StringBuilder selectedParams = new StringBuilder();

            // The layout matches the Oracle overload, except that the XML source line and file
            // path take the place of the user and connection-string lines.
            selectedParams.AppendLine(Resources.CreationParams_DataSource_Xml);
            selectedParams.AppendLine(String.Format(Resources.CreationParams_XmlFile, xmlFilePath));
            selectedParams.AppendLine(String.Format(Resources.CreationParams_FdbFile, fdbFilePath));
            selectedParams.AppendLine(String.Format(Resources.CreationParams_FdbPageSize, FdbConvert.FdbPageSizeToInt32(pageSize)));
            selectedParams.AppendLine(String.Format(Resources.CreationParams_FdbCharSet, FdbConvert.FdbCharsetToString(charSet)));
            selectedParams.AppendLine(String.Format(Resources.CreationParams_DataImport, importData ? Resources.Yes : Resources.No));

            this.selectedParamsTextBox.Text = selectedParams.ToString();
        }

        /// <summary>
        /// Wykonuje operację taką jak po naciśnięciu przycisku [Done].
        /// </summary>
        public void OnEnterKeyDown()
        {
            // This goes through the same handler as the Done button, so DoneButtonClick fires with
            // this view as sender, just as it does for a real click.
            doneButton_Click(this, new EventArgs());
        }

        #endregion        


        #region Prywatne metody zdarzeniowe

        private void backButton_Click(object sender, EventArgs e)
        {
            // Nothing is raised when there are no subscribers. The incoming sender is replaced by
            // this view, so subscribers always receive the view itself.
            if (BackButtonClick != null)
            {
                BackButtonClick(this, new EventArgs());
            }
        }

        private void doneButton_Click(object sender, EventArgs e)
        {
            if (DoneButtonClick != null)
            {
                DoneButtonClick(this, new EventArgs());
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
        /// Controls are created, given their localized properties from this view's resources, wired
        /// to the private click handlers and added to Controls while layout is suspended; a single
        /// layout pass then runs at the end.
        /// </summary>
        private void InitializeComponent()
        {
            Label checkSelectedParamsLabel;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckSelectedParamsView));
            this.selectedParamsTextBox = new TextBox();
            checkSelectedParamsLabel = new Label();
            Button backButton = new Button();
            Button doneButton = new Button();
            Button exitButton = new Button();
            this.SuspendLayout();
            // 
            // checkSelectedParamsLabel
            // 
            resources.ApplyResources(checkSelectedParamsLabel, "checkSelectedParamsLabel");
            checkSelectedParamsLabel.Name = "checkSelectedParamsLabel";
            // 
            // backButton
            // 
            resources.ApplyResources(backButton, "backButton");
            backButton.Name = "backButton";
            backButton.UseVisualStyleBackColor = true;
            backButton.Click += new EventHandler(this.backButton_Click);
            // 
            // doneButton
            // 
            resources.ApplyResources(doneButton, "doneButton");
            doneButton.Name = "doneButton";
            doneButton.UseVisualStyleBackColor = true;
            doneButton.Click += new EventHandler(this.doneButton_Click);
            // 
            // exitButton
            // 
            resources.ApplyResources(exitButton, "exitButton");
            exitButton.Name = "exitButton";
            exitButton.UseVisualStyleBackColor = true;
            exitButton.Click += new EventHandler(this.exitButton_Click);
            // 
            // selectedParamsTextBox
            // 
            this.selectedParamsTextBox.BackColor = SystemColors.Window;
            resources.ApplyResources(this.selectedParamsTextBox, "selectedParamsTextBox");
            this.selectedParamsTextBox.Name = "selectedParamsTextBox";
            this.selectedParamsTextBox.ReadOnly = true;
            // 
            // CheckSelectedParamsView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(exitButton);
            this.Controls.Add(doneButton);
            this.Controls.Add(backButton);
            this.Controls.Add(this.selectedParamsTextBox);
            this.Controls.Add(checkSelectedParamsLabel);
            this.MaximumSize = new Size(634, 452);
            this.MinimumSize = new Size(634, 452);
            this.Name = "CheckSelectedParamsView";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
