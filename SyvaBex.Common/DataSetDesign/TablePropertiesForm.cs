/*
 * Lets the user edit a DataTable's name in a dialog. The constructor fills the name box from the
 * table, and OK writes the box's text back to TableName before the base dialog handles OK. If that
 * assignment throws, for instance when another table in the same DataSet already has the name, the
 * error is shown and the base OK step is skipped.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

namespace SyvaBex.Common.DataSetDesign
{
    /// <summary>
    /// Summary description for TableProperties.
    /// </summary>
    internal class TablePropertiesForm : SyvaBex.Common.UI.Forms.BasicDialogForm
    {
        /// <summary>
        /// The table passed to the constructor; it is changed directly when OK is pressed, not on a
        /// copy.
        /// </summary>
        DataTable table = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtDescr;
        private System.Windows.Forms.CheckBox chkRowHeader;
        private System.Windows.Forms.CheckBox chkGridLines;
        private System.Windows.Forms.ComboBox cmbGridColor;
        private System.Windows.Forms.Label label3;
        public TablePropertiesForm(DataTable table)
        {
            InitializeComponent();

            this.table = table;
            // This must run after InitializeComponent, because txtName is only created there.
            txtName.Text = table.TableName;
        }

        protected override void OnOK()
        {
            try
            {
                // The rename comes first so that an exception from the TableName setter jumps to
                // the catch and base.OnOK is never reached.
                table.TableName = txtName.Text;

                base.OnOK();
            }
            catch (Exception ex)
            {
                // The error is reported and swallowed, and nothing else in this method changes
                // state afterwards.
                SyvaBex.Common.Utils.DisplayError(ex);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtDescr = new System.Windows.Forms.TextBox();
            this.chkRowHeader = new System.Windows.Forms.CheckBox();
            this.chkGridLines = new System.Windows.Forms.CheckBox();
            this.cmbGridColor = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(198, 218);
            this.btnOK.TabIndex = 999;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(279, 218);
            this.btnCancel.TabIndex = 1000;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(84, 12);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(270, 21);
            this.txtName.TabIndex = 1001;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(66, 13);
            this.label1.TabIndex = 1002;
            this.label1.Text = "Table name:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 13);
            this.label2.TabIndex = 1004;
            this.label2.Text = "Description:";
            // 
            // txtDescr
            // 
            this.txtDescr.Location = new System.Drawing.Point(84, 39);
            this.txtDescr.Name = "txtDescr";
            this.txtDescr.Size = new System.Drawing.Size(270, 21);
            this.txtDescr.TabIndex = 1003;
            // 
            // chkRowHeader
            // 
            this.chkRowHeader.AutoSize = true;
            this.chkRowHeader.Location = new System.Drawing.Point(84, 67);
            this.chkRowHeader.Name = "chkRowHeader";
            this.chkRowHeader.Size = new System.Drawing.Size(156, 17);
            this.chkRowHeader.TabIndex = 1005;
            this.chkRowHeader.Text = "Generate table header row";
            this.chkRowHeader.UseVisualStyleBackColor = true;
            // 
            // chkGridLines
            // 
            this.chkGridLines.AutoSize = true;
            this.chkGridLines.Location = new System.Drawing.Point(84, 91);
            this.chkGridLines.Name = "chkGridLines";
            this.chkGridLines.Size = new System.Drawing.Size(69, 17);
            this.chkGridLines.TabIndex = 1006;
            this.chkGridLines.Text = "Grid lines";
            this.chkGridLines.UseVisualStyleBackColor = true;
            // 
            // cmbGridColor
            // 
            this.cmbGridColor.FormattingEnabled = true;
            this.cmbGridColor.Location = new System.Drawing.Point(84, 115);
            this.cmbGridColor.Name = "cmbGridColor";
            this.cmbGridColor.Size = new System.Drawing.Size(121, 21);
            this.cmbGridColor.TabIndex = 1007;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 118);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 1008;
            this.label3.Text = "Grid color:";
            // 
            // TablePropertiesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(366, 253);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmbGridColor);
            this.Controls.Add(this.chkGridLines);
            this.Controls.Add(this.chkRowHeader);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtDescr);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtName);
            this.Name = "TablePropertiesForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Table Properties";
            this.Controls.SetChildIndex(this.txtName, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.txtDescr, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.chkRowHeader, 0);
            this.Controls.SetChildIndex(this.chkGridLines, 0);
            this.Controls.SetChildIndex(this.cmbGridColor, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
