/*
 * A dialog that collects an organization name, a registration number and a license key. Whenever
 * the key or number text changes, it validates a fresh License and enables OK only if no exception
 * is thrown. On OK the kept License is activated, through Activate when activation is required and
 * InternalActivate otherwise, and GetLicense then hands it to the caller.
 */
using System;

namespace SyvaBex.Common.UI.Forms
{
    using Licensing;
    using System.Windows.Forms;

    internal class LicenseForm : BasicDialogForm
    {
        License lic;
        ProductFlags pf;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelNoLicense;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtKey;
        private System.Windows.Forms.Label labelLicenseHints;
        private System.Windows.Forms.TextBox txtOrgName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtRegNumber;
        private System.Windows.Forms.Label label3;
       
        public LicenseForm(string reason, ProductFlags pf)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.pf = pf;
            // OK stays disabled until a validation run succeeds, because editing the organization
            // name alone triggers no validation.
            btnOK.Enabled=false;

            if (string.IsNullOrEmpty(reason))
            {
                labelNoLicense.Text = "Please enter a valid license key in the box bellow";
            }
            else
            {
                labelNoLicense.Text = reason;
            }
            labelLicenseHints.Text = "";
        }

        /// <summary>
        /// Checks run in order: the key must parse, the registration number must be an integer
        /// equal to UniqueID, and the license must not be expired. Any throw shows its message,
        /// disables OK and clears lic. Later hints overwrite earlier ones, and the activation hint
        /// appears only when no demo or product hint was set.
        /// </summary>
        void ValidateLic()
        {
            lic = new License();

            try
            {
                labelLicenseHints.Text = "";
                btnOK.Enabled = false;

                lic.Parse(txtKey.Text);

                int id = 0;
                if (!int.TryParse(txtRegNumber.Text, out id))
                    throw new Exception("Invalid license/registration key");

                if (lic.UniqueID != id)
                    throw new Exception("The license is invalid");

                if (lic.IsExpired)
                        throw new Exception("Expired demo license key.");

                // The shown expiry is CreationDate plus Duration months, formatted as
                // year/month/day.
                if (lic.IsDemoLicense)
                    labelLicenseHints.Text =
                        "Demo license key. Expires on " + lic.CreationDate.AddMonths(lic.Duration).ToString("yyyy/MM/dd");

                

                // Every flag in pf must be present in Product: a pf with two flags passes only if
                // both are set.
                if ((lic.Product & pf) != pf)
                    labelLicenseHints.Text = "Invalid product key";

                if (string.IsNullOrEmpty(labelLicenseHints.Text))
                    if (lic.ActivationRequired)
                    {
                        labelLicenseHints.Text = "Activation required.";
                    }
                    else
                        labelLicenseHints.Text = "No activation required.";

                btnOK.Enabled = true;
            }
            catch (Exception ex)
            {
                labelLicenseHints.Text = ex.Message;
                btnOK.Enabled = false;
                lic = null;
            }

        }

        private void txtKey_TextChanged(object sender, EventArgs e)
        {
            ValidateLic();

        }
        /// <summary>
        /// int.Parse can't fail here, because lic is non-null only after the current registration
        /// text parsed in ValidateLic. A non-empty message from Activate is shown and keeps the
        /// dialog open.
        /// </summary>
        protected override void OnOK()
        {
            if (lic == null) return ;

            if (lic.ActivationRequired)
            {
                string ret = lic.Activate(txtKey.Text, int.Parse(txtRegNumber.Text), txtOrgName.Text);
                if (!string.IsNullOrEmpty(ret))
                {
                    labelLicenseHints.Text = ret;
                    return;
                }
            }else
                lic.InternalActivate(txtKey.Text, int.Parse(txtRegNumber.Text), txtOrgName.Text);   

            base.OnOK();
        }

        public License GetLicense()
        {
            return lic;
        }

        private void txtRegNumber_TextChanged(object sender, EventArgs e)
        {
            ValidateLic();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelNoLicense = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtKey = new System.Windows.Forms.TextBox();
            this.labelLicenseHints = new System.Windows.Forms.Label();
            this.txtOrgName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtRegNumber = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // btnOK
            this.btnOK.Location = new System.Drawing.Point(272, 193);
            this.btnOK.TabIndex = 8;
            // btnCancel
            this.btnCancel.Location = new System.Drawing.Point(353, 193);
            this.btnCancel.TabIndex = 9;
            // labelNoLicense
            this.labelNoLicense.AutoSize = true;
            this.labelNoLicense.Location = new System.Drawing.Point(9, 9);
            this.labelNoLicense.Name = "labelNoLicense";
            this.labelNoLicense.Size = new System.Drawing.Size(131, 13);
            this.labelNoLicense.TabIndex = 0;
            this.labelNoLicense.Text = "<label no license reason>";
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 115);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(62, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "License key";
            // txtKey
            this.txtKey.Location = new System.Drawing.Point(12, 131);
            this.txtKey.Name = "txtKey";
            this.txtKey.Size = new System.Drawing.Size(416, 21);
            this.txtKey.TabIndex = 6;
            this.txtKey.TextChanged += new System.EventHandler(this.txtKey_TextChanged);
            // labelLicenseHints
            this.labelLicenseHints.AutoSize = true;
            this.labelLicenseHints.Location = new System.Drawing.Point(12, 155);
            this.labelLicenseHints.Name = "labelLicenseHints";
            this.labelLicenseHints.Size = new System.Drawing.Size(46, 13);
            this.labelLicenseHints.TabIndex = 7;
            this.labelLicenseHints.Text = "<hints>";
            // txtOrgName
            this.txtOrgName.Location = new System.Drawing.Point(12, 50);
            this.txtOrgName.Name = "txtOrgName";
            this.txtOrgName.Size = new System.Drawing.Size(416, 21);
            this.txtOrgName.TabIndex = 2;
            // label2
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 34);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(200, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Your name or name of your organization";
            // txtRegNumber
            this.txtRegNumber.Location = new System.Drawing.Point(12, 91);
            this.txtRegNumber.Name = "txtRegNumber";
            this.txtRegNumber.Size = new System.Drawing.Size(416, 21);
            this.txtRegNumber.TabIndex = 4;
            this.txtRegNumber.TextChanged += new System.EventHandler(this.txtRegNumber_TextChanged);
            // label3
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 75);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Registration number";
            // LicenseForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(440, 228);
            this.Controls.Add(this.txtRegNumber);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtOrgName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelNoLicense);
            this.Controls.Add(this.txtKey);
            this.Controls.Add(this.labelLicenseHints);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "LicenseForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "License";
            this.TopMost = true;
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.labelLicenseHints, 0);
            this.Controls.SetChildIndex(this.txtKey, 0);
            this.Controls.SetChildIndex(this.labelNoLicense, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.txtOrgName, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.txtRegNumber, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
