namespace SyvaBex.Info {
    partial class InfoForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.pictureLogo = new System.Windows.Forms.PictureBox();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelLicense = new System.Windows.Forms.Label();
            this.labelExpiration = new System.Windows.Forms.Label();
            this.labelWebSiteCaption = new System.Windows.Forms.Label();
            this.linkWebSite = new System.Windows.Forms.LinkLabel();
            this.labelSupportEmailCaption = new System.Windows.Forms.Label();
            this.labelSupportEmail = new System.Windows.Forms.Label();
            this.labelSupportPhoneCaption = new System.Windows.Forms.Label();
            this.labelSupportPhone = new System.Windows.Forms.Label();
            this.labelSalesPhoneCaption = new System.Windows.Forms.Label();
            this.labelSalesPhone = new System.Windows.Forms.Label();
            this.labelLicenseKey = new System.Windows.Forms.Label();
            this.txtLicenseKey = new System.Windows.Forms.TextBox();
            this.btnActivate = new System.Windows.Forms.Button();
            this.linkDemoKey = new System.Windows.Forms.LinkLabel();
            this.labelOffline = new System.Windows.Forms.Label();
            this.btnSaveActivation = new System.Windows.Forms.Button();
            this.btnLoadActivation = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureLogo
            // 
            this.pictureLogo.Image = global::SyvaBex.Info.Properties.Resources.zentetor_small_transp;
            this.pictureLogo.Location = new System.Drawing.Point(12, 12);
            this.pictureLogo.Name = "pictureLogo";
            this.pictureLogo.Size = new System.Drawing.Size(48, 48);
            this.pictureLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureLogo.TabStop = false;
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVersion.Location = new System.Drawing.Point(72, 12);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(100, 13);
            this.labelVersion.TabIndex = 1;
            this.labelVersion.Text = "<product, version>";
            // 
            // labelLicense
            // 
            this.labelLicense.AutoSize = true;
            this.labelLicense.Location = new System.Drawing.Point(72, 32);
            this.labelLicense.Name = "labelLicense";
            this.labelLicense.Size = new System.Drawing.Size(80, 13);
            this.labelLicense.TabIndex = 2;
            this.labelLicense.Text = "<license state>";
            // 
            // labelExpiration
            // 
            this.labelExpiration.AutoSize = true;
            this.labelExpiration.Location = new System.Drawing.Point(72, 50);
            this.labelExpiration.Name = "labelExpiration";
            this.labelExpiration.Size = new System.Drawing.Size(0, 13);
            this.labelExpiration.TabIndex = 3;
            // 
            // labelWebSiteCaption
            // 
            this.labelWebSiteCaption.AutoSize = true;
            this.labelWebSiteCaption.Location = new System.Drawing.Point(12, 78);
            this.labelWebSiteCaption.Name = "labelWebSiteCaption";
            this.labelWebSiteCaption.Size = new System.Drawing.Size(51, 13);
            this.labelWebSiteCaption.TabIndex = 4;
            this.labelWebSiteCaption.Text = "Web site:";
            // 
            // linkWebSite
            // 
            this.linkWebSite.AutoSize = true;
            this.linkWebSite.Location = new System.Drawing.Point(110, 78);
            this.linkWebSite.Name = "linkWebSite";
            this.linkWebSite.Size = new System.Drawing.Size(60, 13);
            this.linkWebSite.TabIndex = 5;
            this.linkWebSite.TabStop = true;
            this.linkWebSite.Text = "<web site>";
            this.linkWebSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkWebSite_LinkClicked);
            // 
            // labelSupportEmailCaption
            // 
            this.labelSupportEmailCaption.AutoSize = true;
            this.labelSupportEmailCaption.Location = new System.Drawing.Point(12, 98);
            this.labelSupportEmailCaption.Name = "labelSupportEmailCaption";
            this.labelSupportEmailCaption.Size = new System.Drawing.Size(82, 13);
            this.labelSupportEmailCaption.TabIndex = 6;
            this.labelSupportEmailCaption.Text = "Support e-mail:";
            // 
            // labelSupportEmail
            // 
            this.labelSupportEmail.AutoSize = true;
            this.labelSupportEmail.Location = new System.Drawing.Point(110, 98);
            this.labelSupportEmail.Name = "labelSupportEmail";
            this.labelSupportEmail.Size = new System.Drawing.Size(80, 13);
            this.labelSupportEmail.TabIndex = 7;
            this.labelSupportEmail.Text = "<support e-mail>";
            // 
            // labelSupportPhoneCaption
            // 
            this.labelSupportPhoneCaption.AutoSize = true;
            this.labelSupportPhoneCaption.Location = new System.Drawing.Point(12, 118);
            this.labelSupportPhoneCaption.Name = "labelSupportPhoneCaption";
            this.labelSupportPhoneCaption.Size = new System.Drawing.Size(80, 13);
            this.labelSupportPhoneCaption.TabIndex = 8;
            this.labelSupportPhoneCaption.Text = "Support phone:";
            // 
            // labelSupportPhone
            // 
            this.labelSupportPhone.AutoSize = true;
            this.labelSupportPhone.Location = new System.Drawing.Point(110, 118);
            this.labelSupportPhone.Name = "labelSupportPhone";
            this.labelSupportPhone.Size = new System.Drawing.Size(80, 13);
            this.labelSupportPhone.TabIndex = 9;
            this.labelSupportPhone.Text = "<support phone>";
            // 
            // labelSalesPhoneCaption
            // 
            this.labelSalesPhoneCaption.AutoSize = true;
            this.labelSalesPhoneCaption.Location = new System.Drawing.Point(12, 138);
            this.labelSalesPhoneCaption.Name = "labelSalesPhoneCaption";
            this.labelSalesPhoneCaption.Size = new System.Drawing.Size(68, 13);
            this.labelSalesPhoneCaption.TabIndex = 10;
            this.labelSalesPhoneCaption.Text = "Sales phone:";
            // 
            // labelSalesPhone
            // 
            this.labelSalesPhone.AutoSize = true;
            this.labelSalesPhone.Location = new System.Drawing.Point(110, 138);
            this.labelSalesPhone.Name = "labelSalesPhone";
            this.labelSalesPhone.Size = new System.Drawing.Size(80, 13);
            this.labelSalesPhone.TabIndex = 11;
            this.labelSalesPhone.Text = "<sales phone>";
            // 
            // labelLicenseKey
            // 
            this.labelLicenseKey.AutoSize = true;
            this.labelLicenseKey.Location = new System.Drawing.Point(12, 172);
            this.labelLicenseKey.Name = "labelLicenseKey";
            this.labelLicenseKey.Size = new System.Drawing.Size(65, 13);
            this.labelLicenseKey.TabIndex = 12;
            this.labelLicenseKey.Text = "License key:";
            // 
            // txtLicenseKey
            // 
            this.txtLicenseKey.Location = new System.Drawing.Point(110, 169);
            this.txtLicenseKey.Name = "txtLicenseKey";
            this.txtLicenseKey.Size = new System.Drawing.Size(214, 21);
            this.txtLicenseKey.TabIndex = 13;
            // 
            // btnActivate
            // 
            this.btnActivate.Location = new System.Drawing.Point(330, 168);
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Size = new System.Drawing.Size(78, 23);
            this.btnActivate.TabIndex = 14;
            this.btnActivate.Text = "&Activate";
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
            // 
            // linkDemoKey
            // 
            this.linkDemoKey.AutoSize = true;
            this.linkDemoKey.Location = new System.Drawing.Point(110, 198);
            this.linkDemoKey.Name = "linkDemoKey";
            this.linkDemoKey.Size = new System.Drawing.Size(101, 13);
            this.linkDemoKey.TabIndex = 15;
            this.linkDemoKey.TabStop = true;
            this.linkDemoKey.Text = "Request a demo key";
            this.linkDemoKey.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkDemoKey_LinkClicked);
            // 
            // labelOffline
            // 
            this.labelOffline.AutoSize = true;
            this.labelOffline.Location = new System.Drawing.Point(12, 229);
            this.labelOffline.Name = "labelOffline";
            this.labelOffline.Size = new System.Drawing.Size(92, 13);
            this.labelOffline.TabIndex = 16;
            this.labelOffline.Text = "Offline activation:";
            // 
            // btnSaveActivation
            // 
            this.btnSaveActivation.Location = new System.Drawing.Point(110, 224);
            this.btnSaveActivation.Name = "btnSaveActivation";
            this.btnSaveActivation.Size = new System.Drawing.Size(146, 23);
            this.btnSaveActivation.TabIndex = 17;
            this.btnSaveActivation.Text = "&Save activation file...";
            this.btnSaveActivation.UseVisualStyleBackColor = true;
            this.btnSaveActivation.Click += new System.EventHandler(this.btnSaveActivation_Click);
            // 
            // btnLoadActivation
            // 
            this.btnLoadActivation.Location = new System.Drawing.Point(262, 224);
            this.btnLoadActivation.Name = "btnLoadActivation";
            this.btnLoadActivation.Size = new System.Drawing.Size(146, 23);
            this.btnLoadActivation.TabIndex = 18;
            this.btnLoadActivation.Text = "&Load activation file...";
            this.btnLoadActivation.UseVisualStyleBackColor = true;
            this.btnLoadActivation.Click += new System.EventHandler(this.btnLoadActivation_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(330, 264);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(78, 23);
            this.btnClose.TabIndex = 19;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // InfoForm
            // 
            this.AcceptButton = this.btnActivate;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(420, 299);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnLoadActivation);
            this.Controls.Add(this.btnSaveActivation);
            this.Controls.Add(this.labelOffline);
            this.Controls.Add(this.linkDemoKey);
            this.Controls.Add(this.btnActivate);
            this.Controls.Add(this.txtLicenseKey);
            this.Controls.Add(this.labelLicenseKey);
            this.Controls.Add(this.labelSalesPhone);
            this.Controls.Add(this.labelSalesPhoneCaption);
            this.Controls.Add(this.labelSupportPhone);
            this.Controls.Add(this.labelSupportPhoneCaption);
            this.Controls.Add(this.labelSupportEmail);
            this.Controls.Add(this.labelSupportEmailCaption);
            this.Controls.Add(this.linkWebSite);
            this.Controls.Add(this.labelWebSiteCaption);
            this.Controls.Add(this.labelExpiration);
            this.Controls.Add(this.labelLicense);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.pictureLogo);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InfoForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Product Activation";
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureLogo;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelLicense;
        private System.Windows.Forms.Label labelExpiration;
        private System.Windows.Forms.Label labelWebSiteCaption;
        private System.Windows.Forms.LinkLabel linkWebSite;
        private System.Windows.Forms.Label labelSupportEmailCaption;
        private System.Windows.Forms.Label labelSupportEmail;
        private System.Windows.Forms.Label labelSupportPhoneCaption;
        private System.Windows.Forms.Label labelSupportPhone;
        private System.Windows.Forms.Label labelSalesPhoneCaption;
        private System.Windows.Forms.Label labelSalesPhone;
        private System.Windows.Forms.Label labelLicenseKey;
        private System.Windows.Forms.TextBox txtLicenseKey;
        private System.Windows.Forms.Button btnActivate;
        private System.Windows.Forms.LinkLabel linkDemoKey;
        private System.Windows.Forms.Label labelOffline;
        private System.Windows.Forms.Button btnSaveActivation;
        private System.Windows.Forms.Button btnLoadActivation;
        private System.Windows.Forms.Button btnClose;
    }
}
