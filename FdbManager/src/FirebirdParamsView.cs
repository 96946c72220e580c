using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using PortretFirebirdLibrary;
using WinFormsAux;

namespace FdbManager
{
    /// <summary>
    /// Класс «Представление параметров БД Firebird».
    /// </summary>
    public class FirebirdParamsView : UserControl
    {
        #region Поля

        private IContainer components;
        private TextBox fdbFileTextBox;
        private ComboBox pageSizeComboBox;
        private ComboBox encodingComboBox;
        private CheckBox importDataCheckBox;
        private Button nextButton;
        private SaveFileDialog saveFileDialog;
        private ErrorForm errorForm;

        #endregion

        #region Конструктор
        
        /// <summary>
        /// Конструктор.
        /// </summary>
        public FirebirdParamsView()
        {
            InitializeComponent();
            this.errorForm = null;
        }
        #endregion

        #region Свойства
        
        /// <summary>
        /// Путь к файлу БД.
        /// </summary>
        public string FdbFilePath
        {
            get
            {
                // The box is read-only, so its text is set only by saveFileDialog_FileOk or
                // cleared by SetDefaults. It is either empty or a path that starts with a logical
                // drive.
                return fdbFileTextBox.Text;
            }
        }

        /// <summary>
        /// Размер страницы БД.
        /// </summary>
        public FdbPageSize FdbPageSize
        {
            get
            {
                // The converter receives the item text exactly as it is stored in the resources.
                // Localized item strings must stay in a form it accepts.
                return FdbConvert.StringToFdbPageSize((string)pageSizeComboBox.SelectedItem);
            }            
        }      
 
        /// <summary>
        /// Кодировка БД.
        /// </summary>
        public FdbCharset FdbCharset
        {
            get
            {
                return FdbConvert.StringToFdbCharset((string)encodingComboBox.SelectedItem);
            }
        }
        
        /// <summary>
        /// Признак импорта данных в новую БД.
        /// </summary>
        public bool ImportData
        {
            get
            {
                return importDataCheckBox.Checked;
            }
        }

        #endregion

        #region Методы Public
        
        /// <summary>
        /// Панель инициализируется значениями по умолчанию. 
        /// </summary>
        public void SetDefaults()
        {
            // Clearing raises TextChanged, which disables Next until a new file is chosen.
            this.fdbFileTextBox.Clear();
            // Index into the five resource items of the page size list. It must stay below the
            // item count or the setter throws.
            this.pageSizeComboBox.SelectedIndex = 3;
            // Index into the two resource items of the encoding list.
            this.encodingComboBox.SelectedIndex = 0;
            this.importDataCheckBox.Checked = true;
        }

        /// <summary>
        /// Устанавливает ссылку на форму с сообщением об ошибке.
        /// </summary>
        /// <param name="errorForm">Форма с сообщением об ошибке.</param>
        public void SetErrorForm(ErrorForm errorForm)
        {
            this.errorForm = errorForm;
        }
        
        /// <summary>
        /// Метод вызывается, когда была нажата клавиша Enter.
        /// </summary>
        public void OnEnterKeyDown()
        {
            // Enter acts like Next only while a path is present. It calls the same handler, so
            // subscribers cannot tell the two apart.
            if (this.nextButton.Enabled)
            {
                this.nextButton_Click(this, new EventArgs()); 
            }
        }
        #endregion

        #region Обработчики событий

        /// <summary>
        /// Событие. Кнопка «…» нажата: открывается диалоговое окно «Сохранение файла».
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Данные о событии.</param>
        private void browseButton_Click(object sender, EventArgs e)
        {
            // The dialog result is ignored. The chosen path is taken and checked in
            // saveFileDialog_FileOk.
            saveFileDialog.ShowDialog(this);                        
        }

        /// <summary>
        /// Событие. Кнопка «Назад» нажата: происходит переход на панель выбора источника данных.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Данные о событии.</param>
        private void backButton_Click(object sender, EventArgs e)
        {
            // The event is raised only when the host has subscribed, so a page without handlers
            // does nothing here.
            if (BackButtonClick != null)
            {
                BackButtonClick(this, new EventArgs());
            }         
        }
        
        /// <summary>
        /// Событие. Кнопка «Далее» нажата: открывается панель с ходом выполнения операции.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Данные о событии.</param>
        private void nextButton_Click(object sender, EventArgs e)
        {
            if (NextButtonClick != null)
            {
                NextButtonClick(this, new EventArgs());
            }
        }
        
        /// <summary>
        /// Событие. Кнопка «Выход» нажата: открывается диалоговое окно с подтверждением действия.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Данные о событии.</param>
        private void exitButton_Click(object sender, EventArgs e)
        {
            if (ExitButtonClick != null)
            {
                ExitButtonClick(this, new EventArgs());
            }          
        }
        
        /// <summary>
        /// Событие. Выбранный в диалоговом окне файл принят: содержимое поля «Путь к БД» меняется на путь к выбранному файлу.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Данные о событии.</param>
        private void saveFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            string[] drives = Directory.GetLogicalDrives();
            int i = 0; 
            bool isPathCorrect = false;

            // Accept the path only if it begins with one of the logical drive roots, such as "C:\"
            // for "C:\data\new.fdb". A network path like "\\server\share\new.fdb" matches no drive
            // and is rejected. The loop stops at the first drive that matches.
            while (i < drives.Length && !(isPathCorrect = saveFileDialog.FileName.StartsWith(drives[i]))) 
            {
                i++;
            }
            
            // On rejection the text box keeps its previous value, so FdbFilePath never holds a
            // path that failed this check.
            if (isPathCorrect)
            {
                this.fdbFileTextBox.Text = this.saveFileDialog.FileName;
            }
            else
            {
                // Выбран неправильный путь к файлу БД. 
                // Выводится соответсвующее сообщение.
                //
                if (this.errorForm != null)
                {
                    this.errorForm.SetErrorMessage(Properties.Resources.WrongPath);
                    this.errorForm.ShowDialog(this);
                }
                else
                {
                    MessageBox.Show(this,
                        Properties.Resources.WrongPath,
                        Properties.Resources.Error,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
           
                e.Cancel = true; // Диалоговое окно открывается снова
            }
        }

        /// <summary>
        /// Событие. Содержимое поля «Путь к БД» изменилось: кнопка «Далее» активна, только если поле не пусто.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Данные о событии.</param>
        private void fdbFileTextBox_TextChanged(object sender, EventArgs e)
        {
            // Next is allowed only when a path is present, because FdbFilePath is passed on as is.
            this.nextButton.Enabled = (this.fdbFileTextBox.TextLength > 0);
        }

        /// <summary>
        /// Событие. Изменилось состояние свойства Visible панели: 
        /// если свойство Visible равно true, то устанавливается фокус
        /// в поле «Путь к БД».
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Данные о событии.</param>
        private void FirebirdParamsView_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                this.fdbFileTextBox.Focus();
            }            
        }        
        #endregion

        #region События
        
        /// <summary>
        /// Событие. Кнопка «Назад» нажата: происходит переход на панель выбора источника данных.
        /// </summary>
        public event EventHandler BackButtonClick;

        /// <summary>
        /// Событие. Кнопка «Далее» нажата: открывается панель с ходом выполнения операции.
        /// </summary>
        public event EventHandler NextButtonClick;

        /// <summary>
        /// Событие. Кнопка «Выход» нажата: открывается диалоговое окно с подтверждением действия.
        /// </summary>
        public event EventHandler ExitButtonClick;
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Освобождает используемые ресурсы.
        /// </summary>
        /// <param name="disposing">true, если управляемые ресурсы должны быть освобождены.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirebirdParamsView));
            this.fdbFileTextBox = new System.Windows.Forms.TextBox();
            this.pageSizeComboBox = new System.Windows.Forms.ComboBox();
            this.encodingComboBox = new System.Windows.Forms.ComboBox();
            this.importDataCheckBox = new System.Windows.Forms.CheckBox();
            this.nextButton = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            System.Windows.Forms.Label firebirdParamsLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label fdbFileLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label pageSizeLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label encodingLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Button browseButton = new System.Windows.Forms.Button();
            System.Windows.Forms.Label bytesLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Button backButton = new System.Windows.Forms.Button();
            System.Windows.Forms.Button exitButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // firebirdParamsLabel
            // 
            resources.ApplyResources(firebirdParamsLabel, "firebirdParamsLabel");
            firebirdParamsLabel.Name = "firebirdParamsLabel";
            // 
            // fdbFileLabel
            // 
            resources.ApplyResources(fdbFileLabel, "fdbFileLabel");
            fdbFileLabel.Name = "fdbFileLabel";
            // 
            // pageSizeLabel
            // 
            resources.ApplyResources(pageSizeLabel, "pageSizeLabel");
            pageSizeLabel.Name = "pageSizeLabel";
            // 
            // encodingLabel
            // 
            resources.ApplyResources(encodingLabel, "encodingLabel");
            encodingLabel.Name = "encodingLabel";
            // 
            // browseButton
            // 
            resources.ApplyResources(browseButton, "browseButton");
            browseButton.Name = "browseButton";
            browseButton.UseVisualStyleBackColor = true;
            browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // bytesLabel
            // 
            resources.ApplyResources(bytesLabel, "bytesLabel");
            bytesLabel.Name = "bytesLabel";
            // 
            // backButton
            // 
            resources.ApplyResources(backButton, "backButton");
            backButton.Name = "backButton";
            backButton.UseVisualStyleBackColor = true;
            backButton.Click += new System.EventHandler(this.backButton_Click);
            // 
            // exitButton
            // 
            resources.ApplyResources(exitButton, "exitButton");
            exitButton.Name = "exitButton";
            exitButton.UseVisualStyleBackColor = true;
            exitButton.Click += new System.EventHandler(this.exitButton_Click);
            // 
            // fdbFileTextBox
            // 
            resources.ApplyResources(this.fdbFileTextBox, "fdbFileTextBox");
            this.fdbFileTextBox.Name = "fdbFileTextBox";
            this.fdbFileTextBox.ReadOnly = true;
            this.fdbFileTextBox.TextChanged += new System.EventHandler(this.fdbFileTextBox_TextChanged);
            // 
            // pageSizeComboBox
            // 
            this.pageSizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pageSizeComboBox.FormattingEnabled = true;
            this.pageSizeComboBox.Items.AddRange(new object[] {
            resources.GetString("pageSizeComboBox.Items"),
            resources.GetString("pageSizeComboBox.Items1"),
            resources.GetString("pageSizeComboBox.Items2"),
            resources.GetString("pageSizeComboBox.Items3"),
            resources.GetString("pageSizeComboBox.Items4")});
            resources.ApplyResources(this.pageSizeComboBox, "pageSizeComboBox");
            this.pageSizeComboBox.Name = "pageSizeComboBox";
            // 
            // encodingComboBox
            // 
            this.encodingComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.encodingComboBox.FormattingEnabled = true;
            this.encodingComboBox.Items.AddRange(new object[] {
            resources.GetString("encodingComboBox.Items"),
            resources.GetString("encodingComboBox.Items1")});
            resources.ApplyResources(this.encodingComboBox, "encodingComboBox");
            this.encodingComboBox.Name = "encodingComboBox";
            // 
            // importDataCheckBox
            // 
            resources.ApplyResources(this.importDataCheckBox, "importDataCheckBox");
            this.importDataCheckBox.Checked = true;
            this.importDataCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.importDataCheckBox.Name = "importDataCheckBox";
            this.importDataCheckBox.UseVisualStyleBackColor = true;
            // 
            // nextButton
            // 
            resources.ApplyResources(this.nextButton, "nextButton");
            this.nextButton.Name = "nextButton";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // saveFileDialog
            // 
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            this.saveFileDialog.SupportMultiDottedExtensions = true;
            this.saveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog_FileOk);
            // 
            // FirebirdParamsView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(exitButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(backButton);
            this.Controls.Add(this.importDataCheckBox);
            this.Controls.Add(this.encodingComboBox);
            this.Controls.Add(bytesLabel);
            this.Controls.Add(this.pageSizeComboBox);
            this.Controls.Add(browseButton);
            this.Controls.Add(this.fdbFileTextBox);
            this.Controls.Add(encodingLabel);
            this.Controls.Add(pageSizeLabel);
            this.Controls.Add(fdbFileLabel);
            this.Controls.Add(firebirdParamsLabel);
            this.MaximumSize = new System.Drawing.Size(634, 452);
            this.MinimumSize = new System.Drawing.Size(634, 452);
            this.Name = "FirebirdParamsView";
            this.VisibleChanged += new System.EventHandler(this.FirebirdParamsView_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
