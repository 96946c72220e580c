/*
 * Lets the user turn MAC on or off per database object, using a three-column grid of object name,
 * table name and an on/off check box. Only the check box column can be edited. The ObjectsMAC
 * setter replaces all rows from a list, and the getter builds a new list from the current cells in
 * row order, which is how the host reads back the user's edits. Back, Next and Exit clicks are
 * raised again as events with the view as sender, and ProcessEnterEvent follows the Next path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MACManager
{
    public class SetObjectsMACView : System.Windows.Forms.UserControl
    {
        #region Private data members

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView objectsMACDataGridView;
        private System.Windows.Forms.Button nextButton;

        private System.EventHandler backButtonClick;
        private System.EventHandler nextButtonClick;
        private System.EventHandler exitButtonClick;
        private System.Windows.Forms.DataGridViewTextBoxColumn objectColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn tableColumn;
        /// <summary>
        /// The only editable column; the object and table columns are read-only, so the getter
        /// returns those two values as the setter stored them.
        /// </summary>
        private System.Windows.Forms.DataGridViewCheckBoxColumn stateColumn;
        #endregion

        #region Construction and destruction

        public event System.EventHandler BackButtonClick
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                backButtonClick += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                backButtonClick -= value;
            }
        }
        public event System.EventHandler NextButtonClick
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                nextButtonClick += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                nextButtonClick -= value;
            }
        }        
        public event System.EventHandler ExitButtonClick
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                exitButtonClick += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                exitButtonClick -= value;
            }
        }
        
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Disabling user-added rows means the grid has no trailing blank row. Every row the
        /// ObjectsMAC getter visits was therefore created by the setter, and the string and bool
        /// casts find real values.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label objectsMACLabel;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetObjectsMACView));
            this.objectsMACDataGridView = new System.Windows.Forms.DataGridView();
            this.objectColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.stateColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.nextButton = new System.Windows.Forms.Button();
            objectsMACLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Button backButton = new System.Windows.Forms.Button();
            System.Windows.Forms.Button exitButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.objectsMACDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // objectsMACLabel
            // 
            resources.ApplyResources(objectsMACLabel, "objectsMACLabel");
            objectsMACLabel.Name = "objectsMACLabel";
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
            // objectsMACDataGridView
            // 
            this.objectsMACDataGridView.AllowUserToAddRows = false;
            this.objectsMACDataGridView.AllowUserToDeleteRows = false;
            this.objectsMACDataGridView.AllowUserToResizeRows = false;
            this.objectsMACDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.objectsMACDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.objectColumn,
            this.tableColumn,
            this.stateColumn});
            resources.ApplyResources(this.objectsMACDataGridView, "objectsMACDataGridView");
            this.objectsMACDataGridView.Name = "objectsMACDataGridView";
            this.objectsMACDataGridView.RowHeadersVisible = false;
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
            // stateColumn
            // 
            resources.ApplyResources(this.stateColumn, "stateColumn");
            this.stateColumn.Name = "stateColumn";
            this.stateColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // nextButton
            // 
            resources.ApplyResources(this.nextButton, "nextButton");
            this.nextButton.Name = "nextButton";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(exitButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(backButton);
            this.Controls.Add(this.objectsMACDataGridView);
            this.Controls.Add(objectsMACLabel);
            this.Name = "SetObjectsMACView";
            ((System.ComponentModel.ISupportInitialize)(this.objectsMACDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        
        public SetObjectsMACView()
        {
            InitializeComponent();
        }
        #endregion

        #region Public data interface

        public List<ObjectInfo> ObjectsMAC
        { 
            get
            {
                List<ObjectInfo> objectsMAC = new List<ObjectInfo>();

                foreach( DataGridViewRow r in objectsMACDataGridView.Rows )
                {
                    // Cells are looked up by column Name, so the designer names and these lookups
                    // must stay in step.
                    String nameStr = (String)r.Cells[objectColumn.Name].Value;
                    String tableStr = (String)r.Cells[tableColumn.Name].Value;
                    // This unboxing cast expects a non-null bool, which the setter supplies and
                    // the check box keeps when toggled.
                    bool stateBool = (bool)r.Cells[stateColumn.Name].Value;

                    // Creates a new list on each read, so callers can hold or change the result
                    // without affecting the grid.
                    objectsMAC.Add( new ObjectInfo( nameStr, tableStr, stateBool ) );
                }

                return objectsMAC;
            }
            set
            {
                List<ObjectInfo> objectsMAC = value;
                
                // Clearing first makes each assignment a replacement, not an append; for example,
                // a list of 3 objects always gives exactly 3 rows in list order.
                objectsMACDataGridView.Rows.Clear();

                foreach( ObjectInfo o in objectsMAC )
                {
                    objectsMACDataGridView.Rows.Add( o.ObjectName, o.TableName, o.MACIsOn );
                }
            }
        }
        /// <summary>
        /// Lets the host's Enter key act as a Next click; with no NextButtonClick handler attached,
        /// it does nothing.
        /// </summary>
        public void ProcessEnterEvent()
        {
            nextButton_Click( this, new System.EventArgs() );
        }
        #endregion

        #region backButton_Click, nextButton_Click, exitButton_Click handlers
        
        private void backButton_Click( object sender, System.EventArgs e )
        {
            if( backButtonClick != null )
            {
                backButtonClick( this, new System.EventArgs() );
            }
        }

        private void nextButton_Click( object sender, System.EventArgs e )
        {
            if( nextButtonClick != null )
            {
                // The view is passed as sender, so the host can tell which wizard step raised the
                // event.
                nextButtonClick( this, new System.EventArgs() );
            }
        }

        private void exitButton_Click( object sender, System.EventArgs e )
        {
            if( exitButtonClick != null )
            {
                exitButtonClick( this, new System.EventArgs() );
            }
        }
        #endregion

    }
}
