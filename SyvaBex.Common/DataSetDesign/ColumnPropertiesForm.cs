/*
 * A dialog that either edits a grid column's header or adds a new column to the grid's bound
 * DataTable. The constructor sets the mode. Given a column, it shows that column's values and
 * locks name and type; given none, it proposes a free name. OnOK checks the name, creates the
 * DataColumn when needed, then writes the header text to both the grid column and the table
 * column's Caption.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using SyvaBex.Common.UI.Forms;

namespace SyvaBex.Common.DataSetDesign
{
    internal class ColumnPropertiesForm : BasicDialogForm
    {
        private System.ComponentModel.IContainer components;
        private TextBox txtName;
        private Label labelColumnName;
        private ComboBox cmbType;
        private Label labelColumnType;
        private TextBox txtHeaderText;
        private Label label1;
        /// <summary>
        /// Null in add mode until OnOK replaces it with the grid column for the new table column.
        /// </summary>
        private DataGridViewColumn column;
        private DataGridView grid;
        private bool newColumn;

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
            this.txtName = new System.Windows.Forms.TextBox();
            this.labelColumnName = new System.Windows.Forms.Label();
            this.cmbType = new System.Windows.Forms.ComboBox();
            this.labelColumnType = new System.Windows.Forms.Label();
            this.txtHeaderText = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(188, 214);
            this.btnOK.TabIndex = 999;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(269, 214);
            this.btnCancel.TabIndex = 1000;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(102, 13);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(242, 21);
            this.txtName.TabIndex = 1001;
            // 
            // labelColumnName
            // 
            this.labelColumnName.AutoSize = true;
            this.labelColumnName.Location = new System.Drawing.Point(12, 16);
            this.labelColumnName.Name = "labelColumnName";
            this.labelColumnName.Size = new System.Drawing.Size(75, 13);
            this.labelColumnName.TabIndex = 1002;
            this.labelColumnName.Text = "Column name:";
            // 
            // cmbType
            // 
            this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbType.FormattingEnabled = true;
            this.cmbType.Items.AddRange(new object[] {
            "Text",
            "Integer",
            "Currency",
            "Date",
            "Boolean"});
            this.cmbType.Location = new System.Drawing.Point(102, 40);
            this.cmbType.Name = "cmbType";
            this.cmbType.Size = new System.Drawing.Size(121, 21);
            this.cmbType.TabIndex = 1003;
            // 
            // labelColumnType
            // 
            this.labelColumnType.AutoSize = true;
            this.labelColumnType.Location = new System.Drawing.Point(12, 43);
            this.labelColumnType.Name = "labelColumnType";
            this.labelColumnType.Size = new System.Drawing.Size(71, 13);
            this.labelColumnType.TabIndex = 1004;
            this.labelColumnType.Text = "Column type:";
            // 
            // txtHeaderText
            // 
            this.txtHeaderText.Location = new System.Drawing.Point(102, 67);
            this.txtHeaderText.Name = "txtHeaderText";
            this.txtHeaderText.Size = new System.Drawing.Size(242, 21);
            this.txtHeaderText.TabIndex = 1005;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 70);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 13);
            this.label1.TabIndex = 1006;
            this.label1.Text = "Header text:";
            // 
            // ColumnPropertiesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(356, 249);
            this.Controls.Add(this.txtHeaderText);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelColumnType);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.labelColumnName);
            this.Controls.Add(this.cmbType);
            this.Name = "ColumnPropertiesForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Column Properties";
            this.Controls.SetChildIndex(this.cmbType, 0);
            this.Controls.SetChildIndex(this.labelColumnName, 0);
            this.Controls.SetChildIndex(this.txtName, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.labelColumnType, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.txtHeaderText, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// The combo order is Text, Integer, Currency, Date, Boolean. Both decimal and double map
        /// to Currency, and any other type leaves the selection unchanged.
        /// </summary>
        private void ShowColumn()
        {
            txtName.Text = column.Name;
            if (column.ValueType == typeof(string))
            {
                cmbType.SelectedIndex = 0;
            }
            else if (column.ValueType == typeof(decimal) || column.ValueType == typeof(double))
            {
                cmbType.SelectedIndex = 2;
            }
            else if (column.ValueType == typeof(int))
            {
                cmbType.SelectedIndex = 1;
            }
            else if (column.ValueType == typeof(DateTime))
            {
                cmbType.SelectedIndex = 3;
            }
            else if (column.ValueType == typeof(bool))
            {
                cmbType.SelectedIndex = 4;
            }
            txtHeaderText.Text = column.HeaderText;
        }

        private DataTable Table
        {
            // Null when the grid's DataSource is not a DataTable.
            get { return grid.DataSource as DataTable; }
        }

        private DataGridView Grid
        {
            get { return grid; }
        }

        private string ColumnName
        {
            get { return column.Name; }
        }

        /// <summary>
        /// The ordinal for a new column; -1 appends it at the end.
        /// </summary>
        private int index = -1;

        public ColumnPropertiesForm(DataGridView grid, DataGridViewColumn column, int cindex)
        {
            InitializeComponent();

            this.grid = grid;
            this.column = column;
            this.newColumn = column == null;
            this.index = cindex;

            // An existing column can only have its header text changed.
            cmbType.Enabled = column == null;
            labelColumnName.Enabled = column == null;
            txtName.Enabled = column == null;

            if (column != null)
            {
                ShowColumn();
            }
            else
            {
                cmbType.SelectedIndex = 0;
                txtName.Text = GetNextColumnName();
                txtHeaderText.Text = "<Header Text>";
            }
        }

        /// <summary>
        /// Tries ColumnName0, ColumnName1 and so on, and returns the first name the table lacks. If
        /// only ColumnName0 is taken, it returns ColumnName1.
        /// </summary>
        private string GetNextColumnName()
        {
            int i = 0;
            while (true)
            {
                string name = string.Format("ColumnName{0}", i);
                if (!Table.Columns.Contains(name)) return name;
                i++;
            }
        }

        protected override void OnOK()
        {
            // Returning here skips base.OnOK, so a duplicate name leaves the dialog open for
            // correction.
            if (Grid.Columns.Contains(txtName.Text))
            {
                if (newColumn)
                {
                    Utils.DisplayError("The specified column already exists");
                    return;
                }
                else if (!column.Equals(Grid.Columns[this.ColumnName]))
                {
                    Utils.DisplayError("The specified column already exists");
                    return;
                }
            }

            if (newColumn)
            {
                DataColumn dc = new DataColumn(txtName.Text);
                dc.Caption = txtHeaderText.Text;
                // Maps the combo index to a type in the same order ShowColumn uses, with Currency
                // stored as decimal.
                switch (cmbType.SelectedIndex)
                {
                    case 0: dc.DataType = typeof(string); break;
                    case 1: dc.DataType = typeof(int); break;
                    case 2: dc.DataType = typeof(decimal); break;
                    case 3: dc.DataType = typeof(DateTime); break;
                    case 4: dc.DataType = typeof(bool); break;
                }
                Table.Columns.Add(dc);
                if (index != -1)
                {
                    dc.SetOrdinal(index);
                }
                // Looks up the grid column for the new DataColumn by name, so the steps below can
                // style it and set its header.
                column = Grid.Columns[dc.ColumnName];
            }

            if (column.ValueType == typeof(DateTime))
            {
                column.DefaultCellStyle.Format = "yyyy/MM/dd";
            }

            column.HeaderText = txtHeaderText.Text;
            // Keeps the table column's Caption in step with the header shown in the grid.
            Table.Columns[column.Name].Caption = column.HeaderText;

            base.OnOK();
        }
    }
}
