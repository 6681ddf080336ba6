/*
 * A modal prompt with an optional caption label and one text box, whose text Result returns once
 * OK passes the required-value check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyvaBex.Common.UI.Forms
{
	public class InputBox : BasicDialogForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox txtInput;
		private System.Windows.Forms.Label labelUserInput;
		private bool required;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
            labelUserInput = new System.Windows.Forms.Label();
            txtInput = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // btnOK
            this.btnOK.Location = new System.Drawing.Point(207, 61);
            this.btnOK.TabIndex = 2;
            // btnCancel
            this.btnCancel.Location = new System.Drawing.Point(288, 61);
            this.btnCancel.TabIndex = 3;
            // labelUserInput
            this.labelUserInput.AutoSize = true;
            this.labelUserInput.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelUserInput.Location = new System.Drawing.Point(12, 9);
            this.labelUserInput.Name = "labelUserInput";
            this.labelUserInput.Size = new System.Drawing.Size(74, 13);
            this.labelUserInput.TabIndex = 0;
            this.labelUserInput.Text = "<User Input>";
            // txtInput
            this.txtInput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtInput.Location = new System.Drawing.Point(15, 26);
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new System.Drawing.Size(348, 21);
            this.txtInput.TabIndex = 1;
            // InputBox
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(375, 96);
            this.Controls.Add(this.labelUserInput);
            this.Controls.Add(this.txtInput);
            this.MaximumSize = new System.Drawing.Size(500, 132);
            this.MinimumSize = new System.Drawing.Size(391, 132);
            this.Name = "InputBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "<User Input>";
            this.Controls.SetChildIndex(this.txtInput, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.labelUserInput, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		public InputBox(string caption, string userInput, string defaultValue,
			bool required)
		{
			InitializeComponent();
			txtInput.Text=defaultValue;
			labelUserInput.Text = userInput;
			// The label hides when the prompt is blank or whitespace. userInput must be non-null
			// because it is trimmed.
			labelUserInput.Visible = userInput.Trim() != "";
			this.Text=caption;
			this.required = required;
		}

		protected override void OnOK()
		{
			// Whitespace-only text counts as empty here, though Result returns the text untrimmed.
			// Returning before base.OnOK keeps the dialog open.
			if( required && txtInput.Text.Trim() == "" )
			{
				MessageBox.Show("Please enter a value", this.Text);
				return;
			}
			base.OnOK ();
		}

		public string Result
		{
			get{return txtInput.Text;}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			txtInput.Focus();
			txtInput.Select();
		}
	}
}
