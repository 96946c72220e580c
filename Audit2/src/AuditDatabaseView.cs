/*
 * A wizard page shows audit flags for each database object in a grid and hands the user's edits
 * back as a settings object. The AuditDatabaseSettings setter clears the grid and adds one row per
 * object: name, table and four check values. The getter commits any pending cell edit and rebuilds
 * a fresh settings object from the rows. Back, Done and Exit each raise their own event with this
 * control as sender, and ProcessEnterEvent raises Done as a click would. SetDatabaseName formats
 * the label from text saved once the constructor has built the controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Audit2
{
    /// <summary>
    /// Class to represent a view for auditing database.
    /// </summary>
    public class AuditDatabaseView : UserControl
    {
        #region Internals

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The grid holds six columns in a fixed order: object name, table name, then SELECT,
        /// INSERT, UPDATE and DELETE. The setter adds values by position in that order. Users
        /// cannot add or delete rows, so every row comes from the setter.
        /// </summary>
        private System.Windows.Forms.DataGridView auditDataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn objectNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn tableNameColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn selectColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn insertColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn updateColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn deleteColumn;
        private System.Windows.Forms.Button doneButton;
        private System.Windows.Forms.Label auditDatabaseLabel;

        /// <summary>
        /// Label text with a placeholder for the database name.
        /// </summary>
        private string auditDatabaseLabelFormat;

        #endregion

        #region Fields

        /// <summary>
        /// Each read builds a new object from the grid as it stands at that moment; nothing is
        /// cached between reads.
        /// </summary>
        public AuditDatabaseSettings AuditDatabaseSettings
        {
            get
            {
                // Commits the box ticked last, still being edited when Enter runs Done from the grid.
                auditDataGridView.EndEdit();
                AuditDatabaseSettings adbSettings = new AuditDatabaseSettings();

                string objectName;
                string tableName;
                bool selectIsSet;
                bool insertIsSet;
                bool updateIsSet;
                bool deleteIsSet;
                foreach (DataGridViewRow row in auditDataGridView.Rows)
                {
                    objectName = (string)row.Cells[objectNameColumn.Index].Value;
                    tableName = (string)row.Cells[tableNameColumn.Index].Value;
                    // These casts expect each check cell to hold a bool, which the setter's SELECT
                    // to DELETE values supply and which toggling a box keeps.
                    selectIsSet = (bool)row.Cells[selectColumn.Index].Value;
                    insertIsSet = (bool)row.Cells[insertColumn.Index].Value;
                    updateIsSet = (bool)row.Cells[updateColumn.Index].Value;
                    deleteIsSet = (bool)row.Cells[deleteColumn.Index].Value;
                    // One entry is appended per row in the grid's current row order, so a grid of
                    // three rows yields a list of three object settings.
                    adbSettings.ObjectSettingsList.Add(new AuditObjectSettings(
                        objectName, tableName,
                        selectIsSet, insertIsSet, updateIsSet, deleteIsSet));
                }

                return adbSettings;
            }
            set
            {
                // Clearing first means the grid shows only the new list; an empty list leaves an
                // empty grid.
                auditDataGridView.Rows.Clear(); // all rows will be deleted

                // add all rows
                foreach (AuditObjectSettings objSettings in value.ObjectSettingsList)
                {
                    // Values are positional and must follow the column order set in
                    // InitializeComponent, or names and flags land in the wrong columns.
                    auditDataGridView.Rows.Add(new object[] {
                        objSettings.ObjectName,
                        objSettings.TableName,
                        objSettings.SELECT,
                        objSettings.INSERT,
                        objSettings.UPDATE,
                        objSettings.DELETE
                    });
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Each event is raised only when it has a subscriber, with this view as sender and empty
        /// EventArgs.
        /// </summary>
        public event EventHandler BackButtonClick;

        public event EventHandler DoneButtonClick;

        public event EventHandler ExitButtonClick;

        #endregion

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

        #region Initial code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Button backButton;
            System.Windows.Forms.Button exitButton;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuditDatabaseView));
            this.auditDatabaseLabel = new System.Windows.Forms.Label();
            this.doneButton = new System.Windows.Forms.Button();
            this.auditDataGridView = new System.Windows.Forms.DataGridView();
            this.objectNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.selectColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.insertColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.updateColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.deleteColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            backButton = new System.Windows.Forms.Button();
            exitButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.auditDataGridView)).BeginInit();
            this.SuspendLayout();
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
            // auditDatabaseLabel
            // 
            resources.ApplyResources(this.auditDatabaseLabel, "auditDatabaseLabel");
            this.auditDatabaseLabel.Name = "auditDatabaseLabel";
            // 
            // doneButton
            // 
            resources.ApplyResources(this.doneButton, "doneButton");
            this.doneButton.Name = "doneButton";
            this.doneButton.UseVisualStyleBackColor = true;
            this.doneButton.Click += new System.EventHandler(this.doneButton_Click);
            // 
            // auditDataGridView
            // 
            this.auditDataGridView.AllowUserToAddRows = false;
            this.auditDataGridView.AllowUserToDeleteRows = false;
            this.auditDataGridView.AllowUserToResizeRows = false;
            this.auditDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.auditDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.objectNameColumn,
            this.tableNameColumn,
            this.selectColumn,
            this.insertColumn,
            this.updateColumn,
            this.deleteColumn});
            resources.ApplyResources(this.auditDataGridView, "auditDataGridView");
            this.auditDataGridView.Name = "auditDataGridView";
            this.auditDataGridView.RowHeadersVisible = false;
            this.auditDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            // 
            // objectNameColumn
            // 
            this.objectNameColumn.Frozen = true;
            resources.ApplyResources(this.objectNameColumn, "objectNameColumn");
            this.objectNameColumn.Name = "objectNameColumn";
            this.objectNameColumn.ReadOnly = true;
            // 
            // tableNameColumn
            // 
            resources.ApplyResources(this.tableNameColumn, "tableNameColumn");
            this.tableNameColumn.Name = "tableNameColumn";
            this.tableNameColumn.ReadOnly = true;
            this.tableNameColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // selectColumn
            // 
            resources.ApplyResources(this.selectColumn, "selectColumn");
            this.selectColumn.Name = "selectColumn";
            this.selectColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // insertColumn
            // 
            resources.ApplyResources(this.insertColumn, "insertColumn");
            this.insertColumn.Name = "insertColumn";
            this.insertColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // updateColumn
            // 
            resources.ApplyResources(this.updateColumn, "updateColumn");
            this.updateColumn.Name = "updateColumn";
            this.updateColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // deleteColumn
            // 
            resources.ApplyResources(this.deleteColumn, "deleteColumn");
            this.deleteColumn.Name = "deleteColumn";
            this.deleteColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // AuditDatabaseView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(exitButton);
            this.Controls.Add(this.doneButton);
            this.Controls.Add(backButton);
            this.Controls.Add(this.auditDataGridView);
            this.Controls.Add(this.auditDatabaseLabel);
            this.Name = "AuditDatabaseView";
            ((System.ComponentModel.ISupportInitialize)(this.auditDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Class constructor.
        /// </summary>
        public AuditDatabaseView()
        {
            InitializeComponent();
            // The label text read here comes from resources applied in InitializeComponent, so
            // this must follow that call. Later calls to SetDatabaseName format from this saved
            // text, not the current label, so calling with "A" and then "B" shows the text for "B"
            // alone.
            auditDatabaseLabelFormat = auditDatabaseLabel.Text;
        }

        #region Auxiliary functions

        public void SetDatabaseName(string databaseName)
        {
            auditDatabaseLabel.Text = string.Format(
                auditDatabaseLabelFormat, databaseName);
        }

        public void ProcessEnterEvent()
        {
            // The hosting form calls this when Enter is pressed, and it runs the same handler a
            // click does, so DoneButtonClick fires either way.
            doneButton_Click(this, new EventArgs());
        }

        #endregion

        #region Events - event handlers

        private void backButton_Click(object sender, EventArgs e)
        {
            // The null check skips raising the event when no handler is attached.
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
    }
}
