namespace SyvaBex.Common.UI.Controls
{
	partial class SiteMapEditorControl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.tree = new System.Windows.Forms.TreeView();
			this.tab = new System.Windows.Forms.TabControl();
			this.pageGeneral = new System.Windows.Forms.TabPage();
			this.chkExternal = new System.Windows.Forms.CheckBox();
			this.txtNodeLink = new System.Windows.Forms.TextBox();
			this.labelNodeLink = new System.Windows.Forms.Label();
			this.btnUrl = new System.Windows.Forms.Button();
			this.txtRawUrl = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.cmbType = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.txtTitles = new System.Windows.Forms.TextBox();
			this.pageMisc = new System.Windows.Forms.TabPage();
			this.btnTopPicture = new System.Windows.Forms.Button();
			this.txtTopPicture = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.btnLeftPicture = new System.Windows.Forms.Button();
			this.txtLeftPicture = new System.Windows.Forms.TextBox();
			this.labelLeftPict = new System.Windows.Forms.Label();
			this.btnUpdate = new System.Windows.Forms.Button();
			this.mainToolStrip = new System.Windows.Forms.ToolStrip();
			this.btnNew = new System.Windows.Forms.ToolStripButton();
			this.btnOpen = new System.Windows.Forms.ToolStripButton();
			this.btnSave = new System.Windows.Forms.ToolStripButton();
			this.btnSaveGoogle = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.btnNewNode = new System.Windows.Forms.ToolStripDropDownButton();
			this.btnNewTop = new System.Windows.Forms.ToolStripMenuItem();
			this.btnNewMiddle = new System.Windows.Forms.ToolStripMenuItem();
			this.btnNewLeft = new System.Windows.Forms.ToolStripMenuItem();
			this.btnNewBottom = new System.Windows.Forms.ToolStripMenuItem();
			this.btnLanguage = new System.Windows.Forms.ToolStripMenuItem();
			this.btnNewDefault = new System.Windows.Forms.ToolStripMenuItem();
			this.btnDeleteNode = new System.Windows.Forms.ToolStripButton();
			this.chkVisible = new System.Windows.Forms.CheckBox();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.tab.SuspendLayout();
			this.pageGeneral.SuspendLayout();
			this.pageMisc.SuspendLayout();
			this.mainToolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer
			// 
			this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer.Location = new System.Drawing.Point(3, 34);
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.tree);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.tab);
			this.splitContainer.Panel2.Controls.Add(this.btnUpdate);
			this.splitContainer.Size = new System.Drawing.Size(644, 357);
			this.splitContainer.SplitterDistance = 253;
			this.splitContainer.TabIndex = 0;
			// 
			// tree
			// 
			this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tree.HideSelection = false;
			this.tree.Location = new System.Drawing.Point(0, 0);
			this.tree.Name = "tree";
			this.tree.ShowLines = false;
			this.tree.ShowRootLines = false;
			this.tree.Size = new System.Drawing.Size(253, 357);
			this.tree.TabIndex = 0;
			// 
			// tab
			// 
			this.tab.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tab.Controls.Add(this.pageGeneral);
			this.tab.Controls.Add(this.pageMisc);
			this.tab.Location = new System.Drawing.Point(0, 0);
			this.tab.Name = "tab";
			this.tab.SelectedIndex = 0;
			this.tab.Size = new System.Drawing.Size(387, 325);
			this.tab.TabIndex = 0;
			// 
			// pageGeneral
			// 
			this.pageGeneral.Controls.Add(this.chkVisible);
			this.pageGeneral.Controls.Add(this.chkExternal);
			this.pageGeneral.Controls.Add(this.txtNodeLink);
			this.pageGeneral.Controls.Add(this.labelNodeLink);
			this.pageGeneral.Controls.Add(this.btnUrl);
			this.pageGeneral.Controls.Add(this.txtRawUrl);
			this.pageGeneral.Controls.Add(this.label3);
			this.pageGeneral.Controls.Add(this.cmbType);
			this.pageGeneral.Controls.Add(this.label2);
			this.pageGeneral.Controls.Add(this.label1);
			this.pageGeneral.Controls.Add(this.txtTitles);
			this.pageGeneral.Location = new System.Drawing.Point(4, 22);
			this.pageGeneral.Name = "pageGeneral";
			this.pageGeneral.Padding = new System.Windows.Forms.Padding(3);
			this.pageGeneral.Size = new System.Drawing.Size(379, 299);
			this.pageGeneral.TabIndex = 0;
			this.pageGeneral.Text = "General Properties";
			this.pageGeneral.UseVisualStyleBackColor = true;
			// 
			// chkExternal
			// 
			this.chkExternal.AutoSize = true;
			this.chkExternal.Location = new System.Drawing.Point(66, 249);
			this.chkExternal.Name = "chkExternal";
			this.chkExternal.Size = new System.Drawing.Size(66, 17);
			this.chkExternal.TabIndex = 7;
			this.chkExternal.Text = "External";
			this.chkExternal.UseVisualStyleBackColor = true;
			// 
			// txtNodeLink
			// 
			this.txtNodeLink.Location = new System.Drawing.Point(66, 268);
			this.txtNodeLink.Name = "txtNodeLink";
			this.txtNodeLink.Size = new System.Drawing.Size(53, 21);
			this.txtNodeLink.TabIndex = 9;
			// 
			// labelNodeLink
			// 
			this.labelNodeLink.AutoSize = true;
			this.labelNodeLink.Location = new System.Drawing.Point(3, 271);
			this.labelNodeLink.Name = "labelNodeLink";
			this.labelNodeLink.Size = new System.Drawing.Size(54, 13);
			this.labelNodeLink.TabIndex = 8;
			this.labelNodeLink.Text = "Node link:";
			// 
			// btnUrl
			// 
			this.btnUrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnUrl.Location = new System.Drawing.Point(342, 220);
			this.btnUrl.Name = "btnUrl";
			this.btnUrl.Size = new System.Drawing.Size(31, 23);
			this.btnUrl.TabIndex = 6;
			this.btnUrl.Text = "...";
			this.btnUrl.UseVisualStyleBackColor = true;
			// 
			// txtRawUrl
			// 
			this.txtRawUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtRawUrl.Location = new System.Drawing.Point(66, 222);
			this.txtRawUrl.Name = "txtRawUrl";
			this.txtRawUrl.Size = new System.Drawing.Size(270, 21);
			this.txtRawUrl.TabIndex = 5;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 225);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(48, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Raw Url:";
			// 
			// cmbType
			// 
			this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbType.FormattingEnabled = true;
			this.cmbType.Items.AddRange(new object[] {
			"None",
			"Top",
			"Middle",
			"Left",
			"Bottom",
			"Language"});
			this.cmbType.Location = new System.Drawing.Point(66, 195);
			this.cmbType.Name = "cmbType";
			this.cmbType.Size = new System.Drawing.Size(140, 21);
			this.cmbType.TabIndex = 3;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 198);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(35, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Type:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 3);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(32, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Titles";
			// 
			// txtTitles
			// 
			this.txtTitles.AcceptsReturn = true;
			this.txtTitles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtTitles.Location = new System.Drawing.Point(6, 19);
			this.txtTitles.Multiline = true;
			this.txtTitles.Name = "txtTitles";
			this.txtTitles.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtTitles.Size = new System.Drawing.Size(367, 147);
			this.txtTitles.TabIndex = 1;
			this.txtTitles.WordWrap = false;
			// 
			// pageMisc
			// 
			this.pageMisc.Controls.Add(this.btnTopPicture);
			this.pageMisc.Controls.Add(this.txtTopPicture);
			this.pageMisc.Controls.Add(this.label4);
			this.pageMisc.Controls.Add(this.btnLeftPicture);
			this.pageMisc.Controls.Add(this.txtLeftPicture);
			this.pageMisc.Controls.Add(this.labelLeftPict);
			this.pageMisc.Location = new System.Drawing.Point(4, 22);
			this.pageMisc.Name = "pageMisc";
			this.pageMisc.Padding = new System.Windows.Forms.Padding(3);
			this.pageMisc.Size = new System.Drawing.Size(379, 299);
			this.pageMisc.TabIndex = 1;
			this.pageMisc.Text = "User Interface";
			this.pageMisc.UseVisualStyleBackColor = true;
			// 
			// btnTopPicture
			// 
			this.btnTopPicture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnTopPicture.Location = new System.Drawing.Point(342, 33);
			this.btnTopPicture.Name = "btnTopPicture";
			this.btnTopPicture.Size = new System.Drawing.Size(31, 23);
			this.btnTopPicture.TabIndex = 12;
			this.btnTopPicture.Text = "...";
			this.btnTopPicture.UseVisualStyleBackColor = true;
			// 
			// txtTopPicture
			// 
			this.txtTopPicture.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtTopPicture.Location = new System.Drawing.Point(78, 35);
			this.txtTopPicture.Name = "txtTopPicture";
			this.txtTopPicture.Size = new System.Drawing.Size(258, 21);
			this.txtTopPicture.TabIndex = 11;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 38);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(65, 13);
			this.label4.TabIndex = 10;
			this.label4.Text = "Top Picture:";
			// 
			// btnLeftPicture
			// 
			this.btnLeftPicture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnLeftPicture.Location = new System.Drawing.Point(342, 6);
			this.btnLeftPicture.Name = "btnLeftPicture";
			this.btnLeftPicture.Size = new System.Drawing.Size(31, 23);
			this.btnLeftPicture.TabIndex = 9;
			this.btnLeftPicture.Text = "...";
			this.btnLeftPicture.UseVisualStyleBackColor = true;
			// 
			// txtLeftPicture
			// 
			this.txtLeftPicture.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtLeftPicture.Location = new System.Drawing.Point(78, 8);
			this.txtLeftPicture.Name = "txtLeftPicture";
			this.txtLeftPicture.Size = new System.Drawing.Size(258, 21);
			this.txtLeftPicture.TabIndex = 8;
			// 
			// labelLeftPict
			// 
			this.labelLeftPict.AutoSize = true;
			this.labelLeftPict.Location = new System.Drawing.Point(6, 11);
			this.labelLeftPict.Name = "labelLeftPict";
			this.labelLeftPict.Size = new System.Drawing.Size(66, 13);
			this.labelLeftPict.TabIndex = 7;
			this.labelLeftPict.Text = "Left Picture:";
			// 
			// btnUpdate
			// 
			this.btnUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnUpdate.Location = new System.Drawing.Point(312, 331);
			this.btnUpdate.Name = "btnUpdate";
			this.btnUpdate.Size = new System.Drawing.Size(75, 23);
			this.btnUpdate.TabIndex = 10;
			this.btnUpdate.Text = "Update";
			this.btnUpdate.UseVisualStyleBackColor = true;
			// 
			// mainToolStrip
			// 
			this.mainToolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnNew,
			this.btnOpen,
			this.btnSave,
			this.btnSaveGoogle,
			this.toolStripSeparator1,
			this.btnNewNode,
			this.btnDeleteNode});
			this.mainToolStrip.Location = new System.Drawing.Point(0, 0);
			this.mainToolStrip.Name = "mainToolStrip";
			this.mainToolStrip.Size = new System.Drawing.Size(650, 31);
			this.mainToolStrip.TabIndex = 0;
			this.mainToolStrip.Text = "toolStrip1";
			// 
			// btnNew
			// 
			this.btnNew.Image = global::SyvaBex.Common.Properties.Resources.New24;
			this.btnNew.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(97, 28);
			this.btnNew.Text = "New Sitemap";
			// 
			// btnOpen
			// 
			this.btnOpen.Image = global::SyvaBex.Common.Properties.Resources.Open24;
			this.btnOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnOpen.Name = "btnOpen";
			this.btnOpen.Size = new System.Drawing.Size(102, 28);
			this.btnOpen.Text = "Open Sitemap";
			// 
			// btnSave
			// 
			this.btnSave.Image = global::SyvaBex.Common.Properties.Resources.Save24;
			this.btnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(100, 28);
			this.btnSave.Text = "Save Sitemap";
			// 
			// btnSaveGoogle
			// 
			this.btnSaveGoogle.Image = global::SyvaBex.Common.Properties.Resources.Save24;
			this.btnSaveGoogle.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnSaveGoogle.Name = "btnSaveGoogle";
			this.btnSaveGoogle.Size = new System.Drawing.Size(95, 28);
			this.btnSaveGoogle.Text = "Save Google";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 31);
			// 
			// btnNewNode
			// 
			this.btnNewNode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnNewTop,
			this.btnNewMiddle,
			this.btnNewLeft,
			this.btnNewBottom,
			this.btnLanguage,
			this.btnNewDefault});
			this.btnNewNode.Image = global::SyvaBex.Common.Properties.Resources.WebDocument24;
			this.btnNewNode.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnNewNode.Name = "btnNewNode";
			this.btnNewNode.Size = new System.Drawing.Size(93, 28);
			this.btnNewNode.Text = "New Node";
			// 
			// btnNewTop
			// 
			this.btnNewTop.Name = "btnNewTop";
			this.btnNewTop.Size = new System.Drawing.Size(147, 22);
			this.btnNewTop.Text = "Top Node";
			// 
			// btnNewMiddle
			// 
			this.btnNewMiddle.Name = "btnNewMiddle";
			this.btnNewMiddle.Size = new System.Drawing.Size(147, 22);
			this.btnNewMiddle.Text = "Middle Node";
			// 
			// btnNewLeft
			// 
			this.btnNewLeft.Name = "btnNewLeft";
			this.btnNewLeft.Size = new System.Drawing.Size(147, 22);
			this.btnNewLeft.Text = "Left Node";
			// 
			// btnNewBottom
			// 
			this.btnNewBottom.Name = "btnNewBottom";
			this.btnNewBottom.Size = new System.Drawing.Size(147, 22);
			this.btnNewBottom.Text = "Bottom Node";
			// 
			// btnLanguage
			// 
			this.btnLanguage.Name = "btnLanguage";
			this.btnLanguage.Size = new System.Drawing.Size(147, 22);
			this.btnLanguage.Text = "Language";
			// 
			// btnNewDefault
			// 
			this.btnNewDefault.Name = "btnNewDefault";
			this.btnNewDefault.Size = new System.Drawing.Size(147, 22);
			this.btnNewDefault.Text = "Default";
			// 
			// btnDeleteNode
			// 
			this.btnDeleteNode.Image = global::SyvaBex.Common.Properties.Resources.DeleteWebDocument24;
			this.btnDeleteNode.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnDeleteNode.Name = "btnDeleteNode";
			this.btnDeleteNode.Size = new System.Drawing.Size(94, 28);
			this.btnDeleteNode.Text = "Delete Node";
			// 
			// chkVisible
			// 
			this.chkVisible.AutoSize = true;
			this.chkVisible.Location = new System.Drawing.Point(66, 172);
			this.chkVisible.Name = "chkVisible";
			this.chkVisible.Size = new System.Drawing.Size(55, 17);
			this.chkVisible.TabIndex = 10;
			this.chkVisible.Text = "Visible";
			this.chkVisible.UseVisualStyleBackColor = true;
			// 
			// SiteMapEditorControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.mainToolStrip);
			this.Controls.Add(this.splitContainer);
			this.MinimumSize = new System.Drawing.Size(650, 350);
			this.Name = "SiteMapEditorControl";
			this.Size = new System.Drawing.Size(650, 394);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.tab.ResumeLayout(false);
			this.pageGeneral.ResumeLayout(false);
			this.pageGeneral.PerformLayout();
			this.pageMisc.ResumeLayout(false);
			this.pageMisc.PerformLayout();
			this.mainToolStrip.ResumeLayout(false);
			this.mainToolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.TreeView tree;
		private System.Windows.Forms.TabControl tab;
		private System.Windows.Forms.TabPage pageGeneral;
		private System.Windows.Forms.TextBox txtTitles;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cmbType;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtRawUrl;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ToolStrip mainToolStrip;
		private System.Windows.Forms.ToolStripButton btnNew;
		private System.Windows.Forms.ToolStripButton btnOpen;
		private System.Windows.Forms.ToolStripButton btnSave;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton btnDeleteNode;
		private System.Windows.Forms.Button btnUpdate;
		private System.Windows.Forms.Button btnUrl;
		private System.Windows.Forms.ToolStripDropDownButton btnNewNode;
		private System.Windows.Forms.ToolStripMenuItem btnNewTop;
		private System.Windows.Forms.ToolStripMenuItem btnNewMiddle;
		private System.Windows.Forms.ToolStripMenuItem btnNewLeft;
		private System.Windows.Forms.ToolStripMenuItem btnNewBottom;
		private System.Windows.Forms.ToolStripMenuItem btnNewDefault;
		private System.Windows.Forms.TextBox txtNodeLink;
		private System.Windows.Forms.Label labelNodeLink;
		private System.Windows.Forms.CheckBox chkExternal;
		private System.Windows.Forms.TabPage pageMisc;
		private System.Windows.Forms.Button btnLeftPicture;
		private System.Windows.Forms.TextBox txtLeftPicture;
		private System.Windows.Forms.Label labelLeftPict;
		private System.Windows.Forms.Button btnTopPicture;
		private System.Windows.Forms.TextBox txtTopPicture;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ToolStripMenuItem btnLanguage;
		private System.Windows.Forms.ToolStripButton btnSaveGoogle;
		private System.Windows.Forms.CheckBox chkVisible;
	}
}
