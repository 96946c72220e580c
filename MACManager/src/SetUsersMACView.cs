/*
 * Shows one grid row per user, with a level picked from a fixed drop-down and an optional
 * row-count limit, and converts between these rows and UserInfo values. Assigning UsersMAC
 * rebuilds the rows: a level not in the drop-down becomes the last item, and a count of zero or
 * less becomes an empty cell. Reading UsersMAC parses each row back, turning cells that do not
 * parse into 100 and 0. The owner reads it after DoneButtonClick or ProcessEnterEvent, and Back
 * and Exit are passed on with the view as sender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using MACManager.Properties;

namespace MACManager
{
    /// <summary>
    /// Wizard page listing users, each with a level picked from a fixed drop-down. The owner reads
    /// and writes the grid only through UsersMAC.
    /// </summary>
    public class SetUsersMACView : UserControl
    {
        private IContainer components;

        #region Properties

        public List<UserInfo> UsersMAC
        {
            get
            {
                // Builds a new list in grid order on every read, so changing the returned objects
                // does not change the grid.
                List<UserInfo> usersMAC = new List<UserInfo>();

                // Every row here comes from the setter, because users cannot add or delete rows.
                foreach (DataGridViewRow row in this.usersMACDataGridView.Rows)
                {
                    // The user column is read-only, so the name comes back exactly as the setter
                    // wrote it.
                    string user = (string)row.Cells["userColumn"].Value;
                    // A drop-down cell holds the item string, so a cell showing "40" parses to 40.
                    int macl;
                    // The non-numeric last drop-down item, or an empty cell, fails to parse and is
                    // read back as 100.
                    if (!int.TryParse((string)row.Cells["userMACLColumn"].Value, out macl))
                    {
                        macl = 100;
                    }
                    // The count cell is free text: a typed "250" gives 250, "abc" or a blank gives
                    // 0, and "-5" parses and is kept as -5.
                    int maxGetDataCount;
                    // An empty or non-numeric cell is read back as 0, no row limit.
                    if (!int.TryParse((string)row.Cells["maxGetDataCountColumn"].Value, out maxGetDataCount))
                    {
                        maxGetDataCount = 0;
                    }

                    // Both numbers go straight into UserInfo with no range check.
                    usersMAC.Add(new UserInfo(user, macl, maxGetDataCount));
                }

                return usersMAC;
            }
            set
            {
                List<UserInfo> usersMAC = value;

                // Clearing first makes each assignment replace the rows rather than append to
                // them.
                this.usersMACDataGridView.Rows.Clear();

                // A null list throws here, after the grid has already been cleared.
                foreach (UserInfo userMAC in usersMAC)
                {
                    // A level absent from the drop-down is shown as its last item, so the getter
                    // returns it as 100. For example, a user at 35 comes back at 100, while one at
                    // 40 comes back at 40. Counts of 0 or below leave the third cell empty.
                    this.usersMACDataGridView.Rows.Add(
                        userMAC.Name,
                        this.userMACLColumn.Items.Contains(userMAC.MACLevel.ToString()) ?
                            userMAC.MACLevel.ToString() :
                            this.userMACLColumn.Items[this.userMACLColumn.Items.Count - 1],
                        userMAC.MaxGetDataCount > 0 ? userMAC.MaxGetDataCount.ToString() : null);
                }
            }
        }

        #endregion

        #region Events

        public event EventHandler BackButtonClick;
        public event EventHandler DoneButtonClick;
        public event EventHandler ExitButtonClick;
        
        #endregion

        #region Form c-tor, Dispose.

        public SetUsersMACView()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SetUsersMACView));
            Label usersMACLabel = new System.Windows.Forms.Label();
            Button backButton = new System.Windows.Forms.Button();
            Button exitButton = new System.Windows.Forms.Button();
            this.usersMACDataGridView = new System.Windows.Forms.DataGridView();
            this.doneButton = new System.Windows.Forms.Button();
            this.userColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.userMACLColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.maxGetDataCountColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.usersMACDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // usersMACLabel
            // 
            resources.ApplyResources(usersMACLabel, "usersMACLabel");
            usersMACLabel.Name = "usersMACLabel";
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
            // usersMACDataGridView
            // 
            this.usersMACDataGridView.AllowUserToAddRows = false;
            this.usersMACDataGridView.AllowUserToDeleteRows = false;
            this.usersMACDataGridView.AllowUserToResizeRows = false;
            this.usersMACDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.usersMACDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.userColumn,
            this.userMACLColumn,
            this.maxGetDataCountColumn});
            resources.ApplyResources(this.usersMACDataGridView, "usersMACDataGridView");
            this.usersMACDataGridView.Name = "usersMACDataGridView";
            this.usersMACDataGridView.RowHeadersVisible = false;
            // 
            // doneButton
            // 
            resources.ApplyResources(this.doneButton, "doneButton");
            this.doneButton.Name = "doneButton";
            this.doneButton.UseVisualStyleBackColor = true;
            this.doneButton.Click += new System.EventHandler(this.doneButton_Click);
            // 
            // userColumn
            // 
            resources.ApplyResources(this.userColumn, "userColumn");
            this.userColumn.Name = "userColumn";
            this.userColumn.ReadOnly = true;
            // 
            // userMACLColumn
            // 
            resources.ApplyResources(this.userMACLColumn, "userMACLColumn");
            this.userMACLColumn.Items.AddRange(new object[] {
            "10",
            "20",
            "30",
            "40",
            "50",
            "60",
            "70",
            "80",
            "90",
            "Не указано"});
            this.userMACLColumn.MaxDropDownItems = 10;
            this.userMACLColumn.Name = "userMACLColumn";
            this.userMACLColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // maxGetDataCountColumn
            // 
            resources.ApplyResources(this.maxGetDataCountColumn, "maxGetDataCountColumn");
            this.maxGetDataCountColumn.Name = "maxGetDataCountColumn";
            this.maxGetDataCountColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.maxGetDataCountColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // SetUsersMACView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(exitButton);
            this.Controls.Add(this.doneButton);
            this.Controls.Add(backButton);
            this.Controls.Add(this.usersMACDataGridView);
            this.Controls.Add(usersMACLabel);
            this.Name = "SetUsersMACView";
            ((System.ComponentModel.ISupportInitialize)(this.usersMACDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Public events and methods

        /// <summary>
        /// Unlike the password page, Enter raises Done with no check.
        /// </summary>
        public void ProcessEnterEvent()
        {
            // Calls the handler directly, so the owner cannot tell Enter apart from a click on
            // Done.
            this.doneButton_Click(this, new EventArgs());
        }

        #endregion

        #region Handling events

        private void backButton_Click(object sender, EventArgs e)
        {
            if (this.BackButtonClick != null)
            {
                this.BackButtonClick(this, new EventArgs());
            }
        }

        private void doneButton_Click(object sender, EventArgs e)
        {
            if (this.DoneButtonClick != null)
            {
                this.DoneButtonClick(this, new EventArgs());
            }
        }

        private void exitButton_Click(object sender, EventArgs e)
        {
            if (this.ExitButtonClick != null)
            {
                this.ExitButtonClick(this, new EventArgs());
            }
        }
        
        #endregion

        private DataGridView usersMACDataGridView;
        private Button doneButton;
        private DataGridViewTextBoxColumn userColumn;
        /// <summary>
        /// The Items list fixes which levels are allowed. The setter checks each level against it,
        /// and the getter depends on the last item being the only one that fails to parse, so any
        /// other non-numeric item would also be read back as 100.
        /// </summary>
        private DataGridViewComboBoxColumn userMACLColumn;
        private DataGridViewTextBoxColumn maxGetDataCountColumn;
    }
}
