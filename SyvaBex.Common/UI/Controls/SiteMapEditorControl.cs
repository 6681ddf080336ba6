/*
 * Edits a sitemap shown as a tree whose root TreeNode's Tag holds the SiteMapManager and whose
 * other TreeNodes' Tags hold SiteMapNodes, mirroring the model's hierarchy. Selecting a node loads
 * its properties into the tab fields through ShowCurrentNode, and the Update button writes them
 * back through UpdateCurrentNode. Adding and deleting change the tree and the model together. New
 * and Open set filePath, which Save, SaveGoogle and the path helpers read later, and the modified
 * flag drives the save prompts and the Save button.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SyvaBex.Common.Web;
using System.Globalization;
using SyvaBex.Common.Properties;
using System.IO;

#endregion

namespace SyvaBex.Common.UI.Controls
{
	public partial class SiteMapEditorControl : BasicUserControl
	{
		/// <summary>
		/// Path of the current .site file, set by New and Open; its folder is the base for relative
		/// paths.
		/// </summary>
		private string filePath = "";

		/// <summary>
		/// Set by every node edit, add or delete, and cleared by New, Open and Save.
		/// </summary>
		private bool modified = false;

		public SiteMapEditorControl()
		{
			InitializeComponent();

			// Buttons are refreshed before the fields are loaded; for the root, ShowCurrentNode
			// returns early and the tabs are disabled.
			tree.AfterSelect += (c, e) => { EnableButtons(); ShowCurrentNode(); };

			btnNew.Click += (c, e) => { New(); };
			btnSave.Click += (c, e) => { Save(); };
			btnOpen.Click += (c, e) => { Open(); };
			btnSaveGoogle.Click += (c, e) => { SaveGoogle(); };
			btnNewTop.Click += (c, e) => {  NewNode(SiteMapNodeType.Top); };
			btnNewMiddle.Click += (c, e) => { NewNode(SiteMapNodeType.Middle); };
			btnNewLeft.Click += (c, e) => { NewNode(SiteMapNodeType.Left); };
			btnNewBottom.Click += (c, e) => { NewNode(SiteMapNodeType.Bottom); };
			btnNewDefault.Click += (c, e) => { NewNode(SiteMapNodeType.None); };
			btnLanguage.Click += (c, e) => { NewNode(SiteMapNodeType.Language); };
			btnUpdate.Click += (c, e) => { UpdateCurrentNode(); };
			btnDeleteNode.Click += (c, e) => { DeleteCurrentNode(); };
			btnUrl.Click += (c, e) => { 
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Multiselect = false;

				if (dlg.ShowDialog() != DialogResult.OK)
					return;

				// For the raw URL a bracketed part of the file name is cut out before the path is
				// made relative.
				txtRawUrl.Text = MakeRelativePath(MakeRawPath(dlg.FileNames[0]));
			};

			btnLeftPicture.Click += (c, e) => {
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Multiselect = false;

				if (dlg.ShowDialog() != DialogResult.OK)
					return;

				txtLeftPicture.Text = MakeRelativePath(dlg.FileNames[0]);
			};

			btnTopPicture.Click += (c, e) => {
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Multiselect = false;

				if (dlg.ShowDialog() != DialogResult.OK)
					return;

				txtTopPicture.Text = MakeRelativePath(dlg.FileNames[0]);
			};

			tree.ImageList = new ImageList();
			tree.ImageList.ImageSize = new System.Drawing.Size(20, 20);
			tree.ImageList.ColorDepth = ColorDepth.Depth32Bit;
			tree.ImageList.Images.Add(Resources.WebDocument24);

			// No sitemap is loaded yet, so Save, New Node, Delete, Save Google and the tabs start
			// disabled.
			EnableButtons();
		}

		public bool IsModified
		{
			get { return modified; }
		}

		private SiteMapNode GetSelectedNode()
		{
			if (tree.SelectedNode == null)
				return null;

			// The root tree node's Tag holds the SiteMapManager, so this "as" yields null for the
			// root. Update, delete and the property tabs therefore do nothing syvabex.
			return tree.SelectedNode.Tag as SiteMapNode;
		}

		private SiteMapManager GetSiteMapManager()
		{
			if (tree.Nodes.Count == 0)
				return null;

			// The root is at index 0 because ShowSiteMap clears the tree and adds one top-level
			// node.
			return tree.Nodes[0].Tag as SiteMapManager;
		}

		private bool IsRootSelected
		{
			// NewNode uses this to choose between adding to the manager and adding to the selected
			// node's ChildNodes.
			get { return tree.SelectedNode != null && tree.SelectedNode == tree.Nodes[0]; }
		}

		private void EnableButtons()
		{
			// Save needs both a loaded sitemap and unsaved changes.
			btnSave.Enabled = GetSiteMapManager() != null && modified;
			btnNewNode.Enabled = (GetSiteMapManager() != null);
			btnDeleteNode.Enabled = (GetSelectedNode() != null);
			tab.Enabled = (GetSelectedNode() != null);
			btnSaveGoogle.Enabled = (GetSiteMapManager() != null);
		}

		private void UpdateCurrentNode()
		{
			SiteMapNode currentNode = GetSelectedNode();
			if (currentNode == null)
				return;

			// The combo index is cast straight to the enum, so the designer's item order None,
			// Top, Middle, Left, Bottom, Language must match SiteMapNodeType's values.
			currentNode.Type = (SiteMapNodeType)cmbType.SelectedIndex;
			currentNode.RawUrl = txtRawUrl.Text;
			int linknode = 0;
			// Empty or non-numeric link text stores 0.
			if (Int32.TryParse(txtNodeLink.Text, out linknode))
				currentNode.LinkedNodeID = linknode;
			else
				currentNode.LinkedNodeID = 0;

			currentNode.External = chkExternal.Checked;
			currentNode.LeftPicture = txtLeftPicture.Text;
			currentNode.TopPicture = txtTopPicture.Text;
			currentNode.Visible = chkVisible.Checked;

			currentNode.Titles.Clear();

			StringReader sr = new StringReader(txtTitles.Text);
			string line;
			while ((line = sr.ReadLine()) != null)
			{
				// Each line is "culture:title", e.g. "en-US:Home" sets Titles["en-US"] to "Home";
				// only cols[1] is kept, so "en:A:B" stores "A". The first line without a colon,
				// such as a blank line, ends the loop and later lines are dropped.
				string[] cols = line.Split(':');
				if (cols.Length < 2)
					break;

				try
				{
					// The CultureInfo constructor throws for an unknown culture name, and the
					// empty catch then skips just that line.
					new CultureInfo(cols[0]);
					currentNode.Titles[cols[0]] = cols[1];
				}
				catch
				{
				}
			}

			// The box is rewritten from the stored titles so it shows only the lines that were
			// kept.
			txtTitles.Text = "";
			foreach (string s in currentNode.Titles.Keys)
				txtTitles.Text += (s + ":" + currentNode.Titles[s] + "\r\n");

			// Same label format as ShowNodes and NewNode: ToString plus "(ID#n)".
			tree.SelectedNode.Text = currentNode.ToString() + "(ID#" + currentNode.NodeID.ToString() + ")";

			modified = true;

			EnableButtons();
		}

		private void ShowCurrentNode()
		{
			SiteMapNode currentNode = GetSelectedNode();
			if (currentNode == null)
				return;

			// Inverse of the cast in UpdateCurrentNode.
			cmbType.SelectedIndex = (int)currentNode.Type;
			string s = "";
			foreach (string c in currentNode.Titles.Keys)
				s += (c + ":" + currentNode.Titles[c] + "\r\n");

			txtTitles.Text = s;

			txtRawUrl.Text = currentNode.RawUrl;
			txtNodeLink.Text = currentNode.LinkedNodeID.ToString();
			chkExternal.Checked = currentNode.External;
			txtLeftPicture.Text = currentNode.LeftPicture;
			txtTopPicture.Text = currentNode.TopPicture;

			chkVisible.Checked = currentNode.Visible;
		}

		private void DeleteCurrentNode()
		{
			SiteMapNode currentNode = GetSelectedNode();
			if (currentNode == null)
				return;

			if (MessageBox.Show("Do you really want to delete the selected node?", "Sitemap", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			// The parent is read before Remove detaches the node; top-level nodes are then removed
			// from the manager, others from the parent's ChildNodes.
			TreeNode tnParent = tree.SelectedNode.Parent;
			tree.SelectedNode.Remove();

			if (tnParent == tree.Nodes[0])
				GetSiteMapManager().Remove(currentNode);
			else
				((SiteMapNode)tnParent.Tag).ChildNodes.Remove(currentNode);

			modified = true;
			EnableButtons();
		}

		/// <summary>
		/// Rebuilds the whole tree, labelling the root with the given title and selecting it.
		/// </summary>
		private void ShowSiteMap(string title, SiteMapManager siteMapManager)
		{
			tree.Nodes.Clear();

			TreeNode tnRoot = new TreeNode(title);
			tnRoot.Tag = siteMapManager;

			tree.Nodes.Add(tnRoot);

			ShowNodes(siteMapManager, tnRoot);

			tnRoot.Expand();
			tree.SelectedNode = tnRoot;
			EnableButtons();
		}

		/// <summary>
		/// Depth-first; the manager itself is passed here as the top-level collection.
		/// </summary>
		private void ShowNodes(SiteMapNodeCollection siteMapNodes, TreeNode tnParent)
		{
			foreach (SiteMapNode siteMapNode in siteMapNodes)
			{
				TreeNode tn = new TreeNode(siteMapNode.ToString() + "(ID#" + siteMapNode.NodeID.ToString() + ")");
				tn.Tag = siteMapNode;
				tnParent.Nodes.Add(tn);
				ShowNodes(siteMapNode.ChildNodes, tn);
			}
		}

		private void NewNode(SiteMapNodeType type)
		{
			// The ID comes from the manager's GetNextKey.
			SiteMapNode siteMapNode = new SiteMapNode(
				GetSiteMapManager().GetNextKey(),
				"New",
				type,
				"");

			TreeNode tn = new TreeNode(siteMapNode.ToString() + "(ID#" + siteMapNode.NodeID.ToString() + ")");
			tn.Tag = siteMapNode;

			if (IsRootSelected)
			{
				tree.Nodes[0].Nodes.Add(tn);
				GetSiteMapManager().Add(siteMapNode);
			}
			else
			{
				tree.SelectedNode.Nodes.Add(tn);
				GetSelectedNode().ChildNodes.Add(siteMapNode);
			}

			chkVisible.Checked = true;

			// Selecting the new node raises AfterSelect, which loads its values into the fields.
			tree.SelectedNode = tn;

			modified = true;
			EnableButtons();
		}

		private bool AskForSave()
		{
			return MessageBox.Show("The sitemap was modified do you want to save changes?", "Sitemap", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}

		/*	MANAGE FILE		*/

		public void New()
		{
			// If the file dialog is then cancelled, the current sitemap and modified flag stay as
			// they were.
			if (IsModified && AskForSave())
				Save();

			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "Sitemap files (*.site)|*.site||";
			if (dlg.ShowDialog() != DialogResult.OK)
				return;

			SiteMapManager siteMapManager = new SiteMapManager();

			filePath = dlg.FileNames[0];

			// The empty sitemap is written at once so a file exists at filePath before any edit.
			siteMapManager.SaveToXml(filePath);

			ShowSiteMap(Path.GetFileNameWithoutExtension(filePath), siteMapManager);
			modified = false;
			EnableButtons();
		}

		public void Open()
		{
			if (IsModified && AskForSave())
				Save();

			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Multiselect = false;
			dlg.Filter = "Sitemap files (*.site)|*.site||";
			if (dlg.ShowDialog() != DialogResult.OK)
				return;

			SiteMapManager siteMapManager = new SiteMapManager();

			filePath = dlg.FileNames[0];

			siteMapManager.LoadFromXml(filePath);

			ShowSiteMap(Path.GetFileNameWithoutExtension(filePath), siteMapManager);
			modified = false;
			EnableButtons();
		}

		public void Save()
		{
			// Writes to the path chosen by New or Open without asking.
			GetSiteMapManager().SaveToXml(filePath);
			modified = false;
			EnableButtons();
		}

		public void SaveGoogle()
		{
			SaveFileDialog dlg = new SaveFileDialog();

			if (dlg.ShowDialog() != DialogResult.OK)
				return;

			// Cancelling either the output dialog or the base-URL dialog writes nothing; the
			// current .site path, output path and base URL go to the static WriteGoogleSiteMap.
			Forms.GetBaseUrl dlgBase = new Forms.GetBaseUrl();
			if (dlgBase.ShowDialog() != DialogResult.OK)
				return;

			SiteMapManager.WriteGoogleSiteMap(filePath, dlg.FileNames[0], dlgBase.GetResult());
		}

		/// <summary>
		/// Same prompt that New and Open show, without opening another file.
		/// </summary>
		public void SaveIfNeeded()
		{
			if (IsModified && AskForSave())
				Save();
		}

		/*	
		 *	UTILITIES
		 *
		 */

		private string GetFolder()
		{
			return Path.GetDirectoryName(filePath);
		}

		private string MakeRelativePath(string path)
		{
			// With filePath C:\site\map.site, "C:\site\img\a.png" becomes "~/img/a.png"; Replace
			// removes every occurrence of the folder text.
			return "~/" + path.Replace(GetFolder(), "").TrimStart('\\').Replace('\\', '/');
		}

		private string MakeRawPath(string path)
		{
			// "C:\site\page[2].aspx" has '[' before a later ']', so it becomes "C:\site\page" plus
			// ".aspx"; a '[' at index 0 is left alone.
			int i = path.IndexOf('[');
			if (i > 0 && path.LastIndexOf(']') > i)
				return path.Substring(0, i) + Path.GetExtension(path);

			return path;
		}
	}
}
