using SyvaBex.Common.UI.Forms;

namespace SyvaBex.Scan2PDF
{
    /// <summary>
    /// Edits the PDF's document info and the PDF/A-1b choice.
    /// </summary>
    public class PdfInfoForm : BasicDialogForm
    {
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.Label labelSubject;
        private System.Windows.Forms.TextBox txtSubject;
        private System.Windows.Forms.Label labelAuthor;
        private System.Windows.Forms.TextBox txtAuthor;
        private System.Windows.Forms.Label labelKeywords;
        private System.Windows.Forms.TextBox txtKeywords;
        private System.Windows.Forms.CheckBox chkPdfA1b;

        public PdfInfoForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// These properties read and write the text boxes directly, so values come back untrimmed
        /// and an empty box gives an empty string.
        /// </summary>
        public string PdfTitle
        {
            get { return txtTitle.Text; }
            set { txtTitle.Text = value; }
        }

        public string PdfSubject
        {
            get { return txtSubject.Text; }
            set { txtSubject.Text = value; }
        }

        public string PdfAuthor
        {
            get { return txtAuthor.Text; }
            set { txtAuthor.Text = value; }
        }

        public string PdfKeywords
        {
            get { return txtKeywords.Text; }
            set { txtKeywords.Text = value; }
        }

        /// <summary>
        /// Only mirrors the check box state.
        /// </summary>
        public bool PdfA1b
        {
            get { return chkPdfA1b.Checked; }
            set { chkPdfA1b.Checked = value; }
        }

        /// <summary>
        /// Also places btnOK and btnCancel, which this class does not declare, so the base form
        /// must have created them before this runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelTitle = new System.Windows.Forms.Label();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.labelSubject = new System.Windows.Forms.Label();
            this.txtSubject = new System.Windows.Forms.TextBox();
            this.labelAuthor = new System.Windows.Forms.Label();
            this.txtAuthor = new System.Windows.Forms.TextBox();
            this.labelKeywords = new System.Windows.Forms.Label();
            this.txtKeywords = new System.Windows.Forms.TextBox();
            this.chkPdfA1b = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // labelTitle
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new System.Drawing.Point(12, 15);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "Title:";
            // txtTitle
            this.txtTitle.Location = new System.Drawing.Point(90, 12);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(273, 21);
            this.txtTitle.TabIndex = 1;
            // labelSubject
            this.labelSubject.AutoSize = true;
            this.labelSubject.Location = new System.Drawing.Point(12, 42);
            this.labelSubject.Name = "labelSubject";
            this.labelSubject.TabIndex = 2;
            this.labelSubject.Text = "Subject:";
            // txtSubject
            this.txtSubject.Location = new System.Drawing.Point(90, 39);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Size = new System.Drawing.Size(273, 21);
            this.txtSubject.TabIndex = 3;
            // labelAuthor
            this.labelAuthor.AutoSize = true;
            this.labelAuthor.Location = new System.Drawing.Point(12, 69);
            this.labelAuthor.Name = "labelAuthor";
            this.labelAuthor.TabIndex = 4;
            this.labelAuthor.Text = "Author:";
            // txtAuthor
            this.txtAuthor.Location = new System.Drawing.Point(90, 66);
            this.txtAuthor.Name = "txtAuthor";
            this.txtAuthor.Size = new System.Drawing.Size(273, 21);
            this.txtAuthor.TabIndex = 5;
            // labelKeywords
            this.labelKeywords.AutoSize = true;
            this.labelKeywords.Location = new System.Drawing.Point(12, 96);
            this.labelKeywords.Name = "labelKeywords";
            this.labelKeywords.TabIndex = 6;
            this.labelKeywords.Text = "Keywords:";
            // txtKeywords
            this.txtKeywords.Location = new System.Drawing.Point(90, 93);
            this.txtKeywords.Name = "txtKeywords";
            this.txtKeywords.Size = new System.Drawing.Size(273, 21);
            this.txtKeywords.TabIndex = 7;
            // chkPdfA1b
            this.chkPdfA1b.AutoSize = true;
            this.chkPdfA1b.Location = new System.Drawing.Point(90, 122);
            this.chkPdfA1b.Name = "chkPdfA1b";
            this.chkPdfA1b.TabIndex = 8;
            this.chkPdfA1b.Text = "PDF/A-1b";
            this.chkPdfA1b.UseVisualStyleBackColor = true;
            // btnOK
            this.btnOK.Location = new System.Drawing.Point(207, 152);
            this.btnOK.TabIndex = 9;
            // btnCancel
            this.btnCancel.Location = new System.Drawing.Point(288, 152);
            this.btnCancel.TabIndex = 10;
            // PdfInfoForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(375, 187);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.txtTitle);
            this.Controls.Add(this.labelSubject);
            this.Controls.Add(this.txtSubject);
            this.Controls.Add(this.labelAuthor);
            this.Controls.Add(this.txtAuthor);
            this.Controls.Add(this.labelKeywords);
            this.Controls.Add(this.txtKeywords);
            this.Controls.Add(this.chkPdfA1b);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PdfInfoForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PDF Info";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
