using System;
using System.Diagnostics;
using System.Windows.Forms;
using SyvaBex.Info.Properties;

namespace SyvaBex.Info {
    /// <summary>
    /// The modal activation form: the product and its licence state, the support details,
    /// online activation with a licence key, the demo key request and offline activation.
    /// </summary>
    public partial class InfoForm : Form {
        /// <summary>
        /// The texts reflect what ProductActivation holds when the form is built, including the
        /// stored key shown in the key box.
        /// </summary>
        public InfoForm(string webSite, string supportEmail, string supportPhone, string salesPhone) {
            InitializeComponent();
            labelVersion.Text=string.Format(Resources.strVersion, ProductActivation.ProductName, Application.ProductVersion);
            linkWebSite.Text=webSite;
            labelSupportEmail.Text=supportEmail;
            labelSupportPhone.Text=supportPhone;
            labelSalesPhone.Text=salesPhone;
            txtLicenseKey.Text=ProductActivation.LicenseKey;
            ShowLicenseState();
        }

        /// <summary>
        /// Called again after each successful activation so the labels follow the new key. A demo
        /// key is shown as such whatever its features; the expiry line stays blank unless the
        /// licence is valid and time-limited.
        /// </summary>
        void ShowLicenseState() {
            if(!ProductActivation.HasValidLicense)
                labelLicense.Text=Resources.strInvalidKey;
            else if(ProductActivation.IsDemoLicense)
                labelLicense.Text=Resources.strDemoKey;
            else
                labelLicense.Text=string.Format(Resources.strValidLicense, LicenseLevel());
            labelExpiration.Text=ProductActivation.HasValidLicense && ProductActivation.IsTimeLimitedLicense ?
                string.Format(Resources.strExpiration, ProductActivation.ExpiryDate.ToShortDateString()) : "";
        }

        /// <summary>
        /// The highest feature flag the licence grants (1 to 16), 0 for none.
        /// </summary>
        static int LicenseLevel() {
            // Tries the flags from 1<<15 down to 1<<0 and stops at the first one granted. E.g.
            // features 0x0005 gives 3, since bit 2 (value 4) is the highest set.
            int level=16;
            while(level>0 && !ProductActivation.CheckFeature(1<<(level-1)))
                level--;
            return level;
        }

        void OpenUrl(string url) {
            try {
                // Any failure to start the URL is shown in a message box instead of thrown.
                Process.Start(url);
            } catch(Exception e) {
                MessageBox.Show(this, e.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnActivate_Click(object sender, EventArgs e) {
            string error;
            // On failure the key box keeps the typed text so it can be corrected.
            if(ProductActivation.Activate(txtLicenseKey.Text, out error))
                ShowLicenseState();
            else
                MessageBox.Show(this, string.Format(Resources.strActivationFailed, error), Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Only writes the request file; the licence state doesn't change, so the labels stay as
        /// they are.
        /// </summary>
        private void btnSaveActivation_Click(object sender, EventArgs e) {
            ProductActivation.SaveOfflineActivationFile(txtLicenseKey.Text);
        }

        private void btnLoadActivation_Click(object sender, EventArgs e) {
            // The key box and labels are refreshed only on success; on failure a message has
            // already been shown.
            if(ProductActivation.LoadOfflineActivationFile()) {
                txtLicenseKey.Text=ProductActivation.LicenseKey;
                ShowLicenseState();
            }
        }

        private void linkWebSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            OpenUrl(linkWebSite.Text);
        }

        private void linkDemoKey_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            OpenUrl(ProductActivation.RequestDemoKeyUrl);
        }
    }
}
