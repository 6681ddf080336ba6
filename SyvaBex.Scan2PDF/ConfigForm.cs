/*
 * Edits an AppSettings object through a modal dialog for the auto-save options and the language
 * choice. The constructor copies the settings into the controls. The auto-save check box enables
 * or disables the controls that depend on it. Only OK writes the values back into the shared
 * AppSettings; Cancel closes without touching it. After the dialog closes, the caller can read
 * ShouldChangeLanguage to see whether the language selection moved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyvaBex.Common.UI.Components;
using SyvaBex.Common.UI.Controls;

namespace SyvaBex.Scan2PDF
{
    public class ConfigForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox chkAutoSave;
        private SyvaBex.Common.UI.Controls.GroupHeaderControl groupHeaderControl1;
        private System.Windows.Forms.Button btnFolder;
        private System.Windows.Forms.TextBox txtFolder;
        private System.Windows.Forms.Label labelFolder;
        private System.Windows.Forms.Label labelFileName;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.Button btnFileName;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private SyvaBex.Common.UI.Components.FileFolderBrowser fileFolderBrowser1;
        private SyvaBex.Common.UI.Components.VariableExtension variableExtension1;
        private SyvaBex.Common.UI.Controls.GroupHeaderControl groupHeaderControl2;
        private System.Windows.Forms.ComboBox cmbLang;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkAutoSaveOnly;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
            this.chkAutoSave = new System.Windows.Forms.CheckBox();
            this.btnFolder = new System.Windows.Forms.Button();
            this.txtFolder = new System.Windows.Forms.TextBox();
            this.labelFolder = new System.Windows.Forms.Label();
            this.labelFileName = new System.Windows.Forms.Label();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.btnFileName = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupHeaderControl1 = new SyvaBex.Common.UI.Controls.GroupHeaderControl();
            this.fileFolderBrowser1 = new SyvaBex.Common.UI.Components.FileFolderBrowser();
            this.variableExtension1 = new SyvaBex.Common.UI.Components.VariableExtension();
            this.groupHeaderControl2 = new SyvaBex.Common.UI.Controls.GroupHeaderControl();
            this.cmbLang = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkAutoSaveOnly = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // chkAutoSave
            // 
            this.chkAutoSave.AccessibleDescription = null;
            this.chkAutoSave.AccessibleName = null;
            resources.ApplyResources(this.chkAutoSave, "chkAutoSave");
            this.chkAutoSave.BackgroundImage = null;
            this.chkAutoSave.Font = null;
            this.chkAutoSave.Name = "chkAutoSave";
            this.chkAutoSave.UseVisualStyleBackColor = true;
            this.chkAutoSave.CheckedChanged += new System.EventHandler(this.chkAutoSave_CheckedChanged);
            // 
            // btnFolder
            // 
            this.btnFolder.AccessibleDescription = null;
            this.btnFolder.AccessibleName = null;
            resources.ApplyResources(this.btnFolder, "btnFolder");
            this.btnFolder.BackgroundImage = null;
            this.btnFolder.Font = null;
            this.btnFolder.Name = "btnFolder";
            this.btnFolder.UseVisualStyleBackColor = true;
            // 
            // txtFolder
            // 
            this.txtFolder.AccessibleDescription = null;
            this.txtFolder.AccessibleName = null;
            resources.ApplyResources(this.txtFolder, "txtFolder");
            this.txtFolder.BackgroundImage = null;
            this.txtFolder.Font = null;
            this.txtFolder.Name = "txtFolder";
            // 
            // labelFolder
            // 
            this.labelFolder.AccessibleDescription = null;
            this.labelFolder.AccessibleName = null;
            resources.ApplyResources(this.labelFolder, "labelFolder");
            this.labelFolder.Font = null;
            this.labelFolder.Name = "labelFolder";
            // 
            // labelFileName
            // 
            this.labelFileName.AccessibleDescription = null;
            this.labelFileName.AccessibleName = null;
            resources.ApplyResources(this.labelFileName, "labelFileName");
            this.labelFileName.Font = null;
            this.labelFileName.Name = "labelFileName";
            // 
            // txtFileName
            // 
            this.txtFileName.AccessibleDescription = null;
            this.txtFileName.AccessibleName = null;
            resources.ApplyResources(this.txtFileName, "txtFileName");
            this.txtFileName.BackgroundImage = null;
            this.txtFileName.Font = null;
            this.txtFileName.Name = "txtFileName";
            // 
            // btnFileName
            // 
            this.btnFileName.AccessibleDescription = null;
            this.btnFileName.AccessibleName = null;
            resources.ApplyResources(this.btnFileName, "btnFileName");
            this.btnFileName.BackgroundImage = null;
            this.btnFileName.Font = null;
            this.btnFileName.Name = "btnFileName";
            this.btnFileName.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.Font = null;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // groupHeaderControl1
            // 
            this.groupHeaderControl1.AccessibleDescription = null;
            this.groupHeaderControl1.AccessibleName = null;
            resources.ApplyResources(this.groupHeaderControl1, "groupHeaderControl1");
            this.groupHeaderControl1.BackColor = System.Drawing.Color.Transparent;
            this.groupHeaderControl1.BackgroundImage = null;
            this.groupHeaderControl1.EndColor = System.Drawing.SystemColors.InactiveCaption;
            this.groupHeaderControl1.Font = null;
            this.groupHeaderControl1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.groupHeaderControl1.HyperlinkUrl = "";
            this.groupHeaderControl1.IsHyperlink = false;
            this.groupHeaderControl1.Name = "groupHeaderControl1";
            this.groupHeaderControl1.StartColor = System.Drawing.SystemColors.ActiveCaption;
            this.groupHeaderControl1.TabStop = false;
            // 
            // fileFolderBrowser1
            // 
            this.fileFolderBrowser1.Button = this.btnFolder;
            this.fileFolderBrowser1.ComboBox = null;
            this.fileFolderBrowser1.Filter = "";
            this.fileFolderBrowser1.InitialFileName = "";
            this.fileFolderBrowser1.InitialFolder = "";
            this.fileFolderBrowser1.TextBox = this.txtFolder;
            this.fileFolderBrowser1.Type = SyvaBex.Common.UI.Components.FileFolderBrowserType.Folder;
            // 
            // variableExtension1
            // 
            this.variableExtension1.Button = this.btnFileName;
            this.variableExtension1.TextBox = this.txtFileName;
            this.variableExtension1.Variables = new string[] {
                "DATE",
                "TIME",
                "USERNAME",
                "WSNAME",
                "PAPERSIZE"};
            // 
            // groupHeaderControl2
            // 
            this.groupHeaderControl2.AccessibleDescription = null;
            this.groupHeaderControl2.AccessibleName = null;
            resources.ApplyResources(this.groupHeaderControl2, "groupHeaderControl2");
            this.groupHeaderControl2.BackColor = System.Drawing.Color.Transparent;
            this.groupHeaderControl2.BackgroundImage = null;
            this.groupHeaderControl2.EndColor = System.Drawing.SystemColors.InactiveCaption;
            this.groupHeaderControl2.Font = null;
            this.groupHeaderControl2.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.groupHeaderControl2.HyperlinkUrl = "";
            this.groupHeaderControl2.IsHyperlink = false;
            this.groupHeaderControl2.Name = "groupHeaderControl2";
            this.groupHeaderControl2.StartColor = System.Drawing.SystemColors.ActiveCaption;
            this.groupHeaderControl2.TabStop = false;
            // 
            // cmbLang
            // 
            this.cmbLang.AccessibleDescription = null;
            this.cmbLang.AccessibleName = null;
            resources.ApplyResources(this.cmbLang, "cmbLang");
            this.cmbLang.BackgroundImage = null;
            this.cmbLang.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLang.Font = null;
            this.cmbLang.FormattingEnabled = true;
            this.cmbLang.Items.AddRange(new object[] {
            resources.GetString("cmbLang.Items"),
            resources.GetString("cmbLang.Items1"),
            resources.GetString("cmbLang.Items2"),
            resources.GetString("cmbLang.Items3")});
            this.cmbLang.Name = "cmbLang";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // chkAutoSaveOnly
            // 
            this.chkAutoSaveOnly.AccessibleDescription = null;
            this.chkAutoSaveOnly.AccessibleName = null;
            resources.ApplyResources(this.chkAutoSaveOnly, "chkAutoSaveOnly");
            this.chkAutoSaveOnly.BackgroundImage = null;
            this.chkAutoSaveOnly.Font = null;
            this.chkAutoSaveOnly.Name = "chkAutoSaveOnly";
            this.chkAutoSaveOnly.UseVisualStyleBackColor = true;
            // 
            // ConfigForm
            // 
            this.AcceptButton = this.btnOK;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.chkAutoSaveOnly);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbLang);
            this.Controls.Add(this.groupHeaderControl2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.labelFileName);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.btnFileName);
            this.Controls.Add(this.labelFolder);
            this.Controls.Add(this.txtFolder);
            this.Controls.Add(this.btnFolder);
            this.Controls.Add(this.groupHeaderControl1);
            this.Controls.Add(this.chkAutoSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private AppSettings appSettings;
        /// <summary>
        /// Language index captured at construction, kept so ShouldChangeLanguage can compare
        /// against the final selection.
        /// </summary>
        private int lang;

        public ConfigForm(AppSettings appSettings)
        {
            InitializeComponent();

            this.appSettings = appSettings;

            chkAutoSave.Checked = appSettings.AutoSave;
            txtFileName.Text = appSettings.AutoFileName;
            txtFolder.Text = appSettings.AutoFolder;
            // The combo holds four items, so a stored Lang outside -1..3 makes the SelectedIndex
            // setter throw.
            lang = cmbLang.SelectedIndex = appSettings.Lang;
            chkAutoSaveOnly.Checked = appSettings.AutoSaveOnly;
            // Setting Checked raises CheckedChanged only when the value differs from the default
            // false, so the handler is called directly to sync enabled states in every case; it
            // ignores its arguments, so nulls are fine.
            chkAutoSave_CheckedChanged(null, null);
        }

        private void chkAutoSave_CheckedChanged(object sender, EventArgs e)
        {
            SyvaBex.Common.Utils.EnableControls(chkAutoSave.Checked,
                labelFolder, txtFolder, btnFolder,
                labelFileName, txtFileName, btnFileName,
                chkAutoSaveOnly);
        }

        /// <summary>
        /// Overwrites the caller's AppSettings in place, then setting DialogResult closes the modal
        /// dialog.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            appSettings.AutoSave = chkAutoSave.Checked;
            appSettings.AutoFileName = txtFileName.Text;
            appSettings.AutoFolder = txtFolder.Text;
            appSettings.Lang = cmbLang.SelectedIndex;
            appSettings.AutoSaveOnly = chkAutoSaveOnly.Checked;

            this.DialogResult = DialogResult.OK;
        }

        public bool ShouldChangeLanguage
        {
            get
            {
                // Example: opened with index 1 and confirmed with index 2 gives true; reselecting
                // 1 gives false.
                return (lang != cmbLang.SelectedIndex);
            }
        }
    }
}
