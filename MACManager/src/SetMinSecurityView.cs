/*
 * Lists objects with their tables in a grid, each row with an unticked check box, and reports the
 * tables of the ticked rows. The owner assigns Objects to rebuild the rows, and the user ticks
 * rows. When DoneButtonClick or ProcessEnterEvent fires, the owner reads ObjectsToBeUpdated. Exit
 * is passed on with the view as sender. The page checks nothing about the selection and does no
 * database work itself.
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
    /// Wizard page where the administrator ticks the objects whose tables get their minimum
    /// security updated. The grid rows are its only state.
    /// </summary>
    public class SetMinSecurityView : UserControl
    {
        private IContainer components;

        #region Properties

        public List<ObjectInfo> Objects
        {
            set
            {
                // A null list clears the grid first and then throws in the foreach, leaving the
                // grid empty.
                List<ObjectInfo> objects = value;

                // Every assignment replaces all rows, so any earlier ticks are lost.
                this.minSecurityDataGridView.Rows.Clear();

                foreach (ObjectInfo obj in objects)
                {
                    // Every row starts unticked, so ObjectsToBeUpdated is empty until the user
                    // ticks something. The explicit false also keeps the bool cast below from
                    // meeting a null cell.
                    this.minSecurityDataGridView.Rows.Add(
                        obj.ObjectName,
                        obj.TableName,
                        false);
                }
            }
        }

        /// <summary>
        /// Returns table names, not object names, in grid order. Two ticked objects on one table
        /// yield that table name twice.
        /// </summary>
        public List<string> ObjectsToBeUpdated
        {
            get
            {
                List<string> forUpdate = new List<string>();

                // The grid does not let users add rows, so no placeholder row with a null check
                // cell appears in this loop.
                foreach (DataGridViewRow row in this.minSecurityDataGridView.Rows)
                {
                    // Cells are looked up by column Name, so renaming updateColumn or tableColumn
                    // in the designer breaks this getter at run time.
                    if ((bool)row.Cells["updateColumn"].Value)
                    {
                        // For rows (A, T1, ticked), (B, T2, unticked) and (C, T1, ticked), the
                        // result is T1, T1.
                        forUpdate.Add((string)row.Cells["tableColumn"].Value);
                    }
                }

                return forUpdate;
            }
        }
        
        #endregion

        #region Events

        public event EventHandler DoneButtonClick;
        public event EventHandler ExitButtonClick;
        
        #endregion

        #region Form c-tor, Dispose.

        public SetMinSecurityView()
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SetMinSecurityView));
            this.minSecurityLabel = new System.Windows.Forms.Label();
            this.minSecurityDataGridView = new System.Windows.Forms.DataGridView();
            this.objectColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.updateColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.doneButton = new System.Windows.Forms.Button();
            this.exitButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.minSecurityDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // minSecurityLabel
            // 
            resources.ApplyResources(this.minSecurityLabel, "minSecurityLabel");
            this.minSecurityLabel.Name = "minSecurityLabel";
            // 
            // minSecurityDataGridView
            // 
            this.minSecurityDataGridView.AllowUserToAddRows = false;
            this.minSecurityDataGridView.AllowUserToDeleteRows = false;
            this.minSecurityDataGridView.AllowUserToResizeRows = false;
            this.minSecurityDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.minSecurityDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.objectColumn,
            this.tableColumn,
            this.updateColumn});
            resources.ApplyResources(this.minSecurityDataGridView, "minSecurityDataGridView");
            this.minSecurityDataGridView.Name = "minSecurityDataGridView";
            this.minSecurityDataGridView.RowHeadersVisible = false;
            // 
            // objectColumn
            // 
            resources.ApplyResources(this.objectColumn, "objectColumn");
            this.objectColumn.Name = "objectColumn";
            this.objectColumn.ReadOnly = true;
            // 
            // tableColumn
            // 
            resources.ApplyResources(this.tableColumn, "tableColumn");
            this.tableColumn.Name = "tableColumn";
            this.tableColumn.ReadOnly = true;
            this.tableColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // updateColumn
            // 
            resources.ApplyResources(this.updateColumn, "updateColumn");
            this.updateColumn.Name = "updateColumn";
            this.updateColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // doneButton
            // 
            resources.ApplyResources(this.doneButton, "doneButton");
            this.doneButton.Name = "doneButton";
            this.doneButton.UseVisualStyleBackColor = true;
            this.doneButton.Click += new System.EventHandler(this.doneButton_Click);
            // 
            // exitButton
            // 
            resources.ApplyResources(this.exitButton, "exitButton");
            this.exitButton.Name = "exitButton";
            this.exitButton.UseVisualStyleBackColor = true;
            this.exitButton.Click += new System.EventHandler(this.exitButton_Click);
            // 
            // SetMinSecurityView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.exitButton);
            this.Controls.Add(this.doneButton);
            this.Controls.Add(this.minSecurityDataGridView);
            this.Controls.Add(this.minSecurityLabel);
            this.Name = "SetMinSecurityView";
            ((System.ComponentModel.ISupportInitialize)(this.minSecurityDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Public events and methods

        /// <summary>
        /// Enter raises Done unconditionally, even with nothing ticked.
        /// </summary>
        public void ProcessEnterEvent()
        {
            // Passes the view as sender, the same as the mouse path, so subscribers cannot tell
            // the two apart.
            this.doneButton_Click(this, new EventArgs());
        }
        
        #endregion

        #region Handling events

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

        /// <summary>
        /// updateColumn is the only editable column, because the object and table columns are
        /// read-only. Ticks are therefore the only change a user can make to the grid.
        /// </summary>
        private Label minSecurityLabel;
        private DataGridView minSecurityDataGridView;
        private Button doneButton;
        private Button exitButton;
        private DataGridViewTextBoxColumn objectColumn;
        private DataGridViewTextBoxColumn tableColumn;
        private DataGridViewCheckBoxColumn updateColumn;
    }
}
