using System;
using System.Text;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;

namespace SyvaBex.Common.Web
{
	/// <summary>
	/// Served class for displaying a content by a SiteMap structure
	/// </summary>
	public abstract class WebSite : Page
	{
		/// <summary>
		/// Read once per AppDomain by the static constructor. If the section is missing, the value
		/// is null and every member that reads it will throw.
		/// </summary>
		private static WebSiteConfigSection webSiteConfigSection;

		static WebSite()
		{
			webSiteConfigSection = ConfigurationManager.GetSection("SyvaBex.WebSiteConfig") as WebSiteConfigSection;
		}

		/// <summary>
		/// Loads a SiteMap structure from a App/Web config file and caches it
		/// </summary>
		public static SiteMapManager SiteMapManager
		{
			get
			{
				System.Web.SessionState.HttpSessionState session = System.Web.HttpContext.Current.Session;
				System.Web.HttpServerUtility server = System.Web.HttpContext.Current.Server;
				// The site map is cached per session, not per application, so each visitor loads
				// the XML file once. If the load fails, null is stored, the error is passed on and
				// the next access tries again.
				if (session["SiteMapManager"] == null)
				{
					string path;
					try
					{
						path = server.MapPath(webSiteConfigSection.SiteMapFile);
						SiteMapManager siteMapManager = new SiteMapManager();
						siteMapManager.LoadFromXml(path);
						session["SiteMapManager"] = siteMapManager;
					}
					catch { session["SiteMapManager"] = null; throw; }
				}
				return session["SiteMapManager"] as SiteMapManager;
			}
		}

		#region Handle the id of the control

		/// <summary>
		/// A container of the top sub-menus that should be displayed
		/// </summary>
		protected abstract Menu[] TopMenus
		{
			get;
		}

		/// <summary>
		/// A container of the middle sub-menu that should be displayed
		/// </summary>
		protected abstract Menu MiddleMenu
		{
			get;
		}

		/// <summary>
		/// A container of the left sub-menu that should be displayed
		/// </summary>
		protected abstract Menu LeftMenu
		{
			get;
		}

		/// <summary>
		/// A container of the bottom sub-menu that should be displayed
		/// </summary>
		protected abstract Menu BottomMenu
		{
			get;
		}

		/// <summary>
		/// A container of the language sub-menu that should be displayed
		/// </summary>
		protected abstract Menu LanguageMenu
		{
			get;
		}

		/// <summary>
		/// A container for all hidden menus
		/// </summary>
		protected abstract Menu HiddenMenu
		{
			get;
		}

		/// <summary>
		/// A container for a context of web page
		/// </summary>
		protected virtual Panel ContentPanel
		{
			get { return null; }
		}

		/// <summary>
		/// New container for a context of web page
		/// </summary>
		protected virtual PlaceHolder ContentPlaceHolder
		{
			get { return null; }
		}

		protected virtual Menu SiteMapPath
		{
			get { return null; }
		}

		protected virtual Image LeftPicture
		{
			get { return null; }
		}

		protected virtual Image TopPicture
		{
			get { return null; }
		}

		protected virtual void OnContentRendering(HtmlTextWriter writer, Control control)
		{
		}

		/// <summary>
		/// A BackwardButton (Back) for displaying web page's history
		/// </summary>
		protected virtual ImageButton BackwardButton
		{
			get { return null; }
		}

		/// <summary>
		/// A ForwardButton (Fwd) for displaying web page's history
		/// </summary>
		protected virtual ImageButton ForwardButton
		{
			get { return null; }
		}

		/// <summary>
		/// A text (title), can be replaced by ContentPanel
		/// </summary>
		protected virtual Label TitleLabel
		{
			get { return null; }
		}

		protected virtual void OnBeforeContentRendering()
		{
		}

		protected virtual string PageTitle
		{
			get { return ""; }
		}
		#endregion

		#region WebSiteState Methods
		/// <summary>
		/// Process a node in the site map. Builds the menu structures and displays the node's content.
		/// A clicked node can be a link to another node.
		/// </summary>
		protected void ProcessSiteMapNode(SiteMapNode currentNode, string lang, bool addToHistory)
		{
			// go to specified language and exit method
			if (currentNode.Type == SiteMapNodeType.Language)
			{
				// Response.Redirect ends the current response by default, so nothing after this
				// runs for a language node.
				ChangeLanguage(currentNode.RawUrl);
				return;
			}
			// For a linked node, the ancestors of the target are processed first so their menus
			// are built. The target itself is skipped because it becomes currentNode below. If the
			// target ID is not found, the original node is shown.
			if (currentNode.HasLinkedNode)
			{
				SiteMapNode newNode = SiteMapManager.GetNodeByID(currentNode.LinkedNodeID);
				if (newNode != null)
				{
					SiteMapNodeCollection nodes = SiteMapManager.GetNodePath(newNode.NodeID);
					foreach (SiteMapNode node in nodes)
					{
						if (node != newNode)
							ProcessSiteMapNode(node, lang, addToHistory);
					}
					currentNode = newNode;
				}
			}
			// set page title
			string currNodeDisplayName = currentNode.GetLocalizedDisplayName();
			// Example: PageTitle "Site" and node "Home" give the title "Site | Home".
			if (PageTitle != "")
				currNodeDisplayName = PageTitle + " | " + currNodeDisplayName;
			this.Page.Header.Title = currNodeDisplayName;

			bool upperMenuVisible = false;
			bool leftMenuVisible = false;
			bool middleMenuVisible = false;
			bool bottomMenuVisible = false;
			switch (currentNode.Type)
			{
				case SiteMapNodeType.Top: upperMenuVisible = true; break;
				case SiteMapNodeType.Left: leftMenuVisible = true; break;
				case SiteMapNodeType.Middle: middleMenuVisible = true; break;
				case SiteMapNodeType.Bottom: bottomMenuVisible = true; break;
				case SiteMapNodeType.Language: break;
			}
			// 0 means the node has no children. SecondNodeID is then cleared.
			int secondNodeID = 0;
			if (currentNode.ChildNodes.Count > 0)
				secondNodeID = currentNode.ChildNodes[0].NodeID;

			// A Top or Bottom node rebuilds both the left and middle menus from its children. A
			// Left node rebuilds only the middle menu. Middle and Language nodes leave the menus
			// as they are.
			if (upperMenuVisible || bottomMenuVisible)
			{
				if (LeftMenu != null)
				{
					LeftMenu.Items.Clear();
					SiteMapNode[] leftNodes = currentNode.ChildNodes.GetSiteMapNodesByType(SiteMapNodeType.Left);
					AddSiteMapNodesToMenu(leftNodes, LeftMenu.Items, true);
				}
				if (MiddleMenu != null)
				{
					MiddleMenu.Items.Clear();
					SiteMapNode[] middleNodes = currentNode.ChildNodes.GetSiteMapNodesByType(SiteMapNodeType.Middle);
					AddSiteMapNodesToMenu(middleNodes, MiddleMenu.Items, true);
				}
			}
			else if (leftMenuVisible)
			{
				if (MiddleMenu != null)
				{
					MiddleMenu.Items.Clear();
					SiteMapNode[] middleNodes = currentNode.ChildNodes.GetSiteMapNodesByType(SiteMapNodeType.Middle);
					AddSiteMapNodesToMenu(middleNodes, MiddleMenu.Items, true);
				}
			}

			Session["CurrentNodeID"] = currentNode.NodeID.ToString();
			if (secondNodeID != 0)
				Session["SecondNodeID"] = secondNodeID.ToString();
			else
				Session["SecondNodeID"] = null;
			// A null or empty language keeps whatever RequestLanguage the session already holds.
			if (lang != null && lang != "")
				Session["RequestLanguage"] = lang;
			// A ContentPlaceHolder takes precedence; the Panel is used only when the page supplies
			// no placeholder.
			if (ContentPlaceHolder != null)
				ContentPlaceHolder.SetRenderMethodDelegate(new RenderMethod(ContentPanelRender));
			else if (ContentPanel != null)
				ContentPanel.SetRenderMethodDelegate(new RenderMethod(ContentPanelRender));

			if (TitleLabel != null)
				TitleLabel.SetRenderMethodDelegate(new RenderMethod(ContentPanelRender));
			if (SiteMapPath != null)
			{
				SiteMapPath.Items.Clear();
				SiteMapNodeCollection list = SiteMapManager.GetNodePath(currentNode.NodeID);
				if (list != null)
				{
					foreach (SiteMapNode node in list)
					{
						System.Web.UI.WebControls.MenuItem item = new System.Web.UI.WebControls.MenuItem(node.GetLocalizedDisplayName(), node.NodeID.ToString());
						SiteMapPath.Items.Add(item);
					}
				}
			}
			// The value "inherit" (any case) leaves the picture as the previous node set it. An
			// empty value hides it.
			if (LeftPicture != null && currentNode.LeftPicture.ToLower() != "inherit")
			{
				if (currentNode.LeftPicture != "")
				{
					LeftPicture.ImageUrl = currentNode.LeftPicture;
					LeftPicture.Visible = true;
				}
				else
					LeftPicture.Visible = false;
			}
			if (TopPicture != null && currentNode.TopPicture.ToLower() != "inherit")
			{
				if (currentNode.TopPicture != "")
				{
					TopPicture.ImageUrl = currentNode.TopPicture;
					TopPicture.Visible = true;
				}
				else
					TopPicture.Visible = false;
			}
			// add nodeID to a web page's history collection
			if (addToHistory)
				History.Add(currentNode.NodeID);
			EnableFB();
		}

		/// <summary>
		/// Process a node in the site map. Builds the menu structures and displays the node's content.
		/// A clicked node can be a link to another node.
		/// NodeID parameter cannot be null
		/// </summary>
		protected void ProcessSiteMapNode(int nodeID, string lang, bool addToHistory)
		{
			// If the ID is not in the site map, currentNode is null and the call below throws.
			SiteMapNode currentNode = SiteMapManager.GetNodeByID(nodeID);

			ProcessSiteMapNode(currentNode, lang, addToHistory);
		}

		/// <summary>
		/// Change a language by a command line
		/// </summary>
		/// <param name="culture">Culture name</param>
		protected void ChangeLanguage(string culture)
		{
			Session["Language"] = culture;
			// The redirect makes InitializeCulture apply the new session language on a fresh
			// request.
			Response.Redirect(Request.RawUrl);
		}

		protected string GetCurrentCultureName()
		{
			// This falls back to the configured default when no language has been chosen in this
			// session.
			if (Session["Language"] == null)
				return webSiteConfigSection.DefaultLanguage;
			else
				return Session["Language"].ToString();
		}

		#endregion

		#region Handle session state of WebSite
		protected SiteMapNodeHistory History
		{
			get
			{
				if (Session["History"] == null)
					Session["History"] = new SiteMapNodeHistory();
				return Session["History"] as SiteMapNodeHistory;
			}
		}

		#endregion

		#region Events Handling logic
		/// <summary>
		/// WebSite's config object from web.config
		/// </summary>
		protected WebSiteConfigSection Config
		{
			get { return webSiteConfigSection; }
		}

		/// <summary>
		/// Overrides OnLoad method to call ProcessPageLoad method after a web page is loaded
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			ProcessPageLoad();
		}

		/// <summary>
		/// Binds event handlers to sub-menus in OnInit event of a web page
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			if (TopMenus != null)
				foreach (Menu TopMenu in TopMenus)
					TopMenu.MenuItemClick += new MenuEventHandler(MenuItemClick);
			if (MiddleMenu != null)
				MiddleMenu.MenuItemClick += new MenuEventHandler(MenuItemClick);
			if (LeftMenu != null)
				LeftMenu.MenuItemClick += new MenuEventHandler(MenuItemClick);
			if (BottomMenu != null)
				BottomMenu.MenuItemClick += new MenuEventHandler(MenuItemClick);
			if (LanguageMenu != null)
				LanguageMenu.MenuItemClick += new MenuEventHandler(MenuItemClick);
			if (HiddenMenu != null)
				HiddenMenu.MenuItemClick += new MenuEventHandler(MenuItemClick);

			if (BackwardButton != null)
				BackwardButton.Click += new ImageClickEventHandler(Backward);
			if (ForwardButton != null)
				ForwardButton.Click += new ImageClickEventHandler(Forward);

			// This opts the page into control state on every request.
			RegisterRequiresControlState(this);
		}

		/// <summary>
		/// Sets a correct culture info
		/// </summary>
		protected override void InitializeCulture()
		{
			base.InitializeCulture();

			// InitializeCulture runs before controls are created, so the session language is
			// applied before any localized text is resolved. An invalid culture name throws in
			// SetLanguage.
			if (Session["Language"] != null)
				SetLanguage(Session["Language"].ToString());
			else if (webSiteConfigSection.DefaultLanguage != "")
				SetLanguage(webSiteConfigSection.DefaultLanguage);
		}

		/// <summary>
		/// Renders the content
		/// </summary>
		private void ContentPanelRender(HtmlTextWriter writer, Control control)
		{
			if (Session["CurrentNodeID"] != null)
			{
				string content = "";
				SiteMapNode node = SiteMapManager.GetNodeByID(
					Convert.ToInt32(Session["CurrentNodeID"]));
				content = node.GetLocalizedDisplayName();

				string path = node.GetLocalizedPath(
					(Session["RequestLanguage"] != null ? Session["RequestLanguage"].ToString() : null));

				// A node with no HTML file of its own shows its first child's file and name
				// instead.
				if (path == "" && Session["SecondNodeID"] != null)
				{
					SiteMapNode secondNode = SiteMapManager.GetNodeByID(
						Convert.ToInt32(Session["SecondNodeID"]));
					path = secondNode.GetLocalizedPath();
					content = secondNode.GetLocalizedDisplayName();
				}

				// if path to an html page was found, display it in control's collection
				if (path != "")
				{
					if (control is Label)
					{
						writer.Write(content);
					}
					else
					{
						// read an html page
						content = File.ReadAllText(path, Encoding.GetEncoding(1252));
						// find the begining of the body html tag
						int begin = content.IndexOf("<body>");
						// This only matches a lowercase "<body>" with no attributes that is not at
						// index 0. The 6 is the length of "<body>". When no match is found, the
						// whole file, header included, is written.
						if (begin > 0)
						{
							// remove html page's header
							content = content.Substring(begin + 6);
							// find the end of the body tag
							begin = content.IndexOf("</body>");
							if (begin > 0)
								// remove html page's footer
								content = content.Substring(0, begin);
							OnContentRendering(writer, control);
						}
						// Images may be absolute paths. Let(s try it:
						content = content.Replace("/images", this.ResolveUrl(webSiteConfigSection.HtmlFolder) + "/images");
						// write a content from an html page
						writer.BeginRender();
						writer.Write(content);
						writer.EndRender();
					}
				}
			}
			// The per-request keys are cleared only after a Panel renders. The Label title must
			// render before the Panel, or it will find no CurrentNodeID. When ContentPlaceHolder
			// is used, nothing here clears them.
			if (control is Panel)
			{
				Session["CurrentNodeID"] = null;
				Session["SecondNodeID"] = null;
				Session["RequestLanguage"] = null;
			}
		}

		/// <summary>
		/// Event handler for menu selection
		/// </summary>
		private void MenuItemClick(object sender, MenuEventArgs e)
		{
			// Item values are the node IDs written by AddSiteMapNodesToMenu and ShowChildNodes.
			int nodeID = int.Parse(e.Item.Value);
			OnBeforeContentRendering();
			ProcessSiteMapNode(nodeID, null, true);
			e.Item.Selected = true;
		}

		/// <summary>
		/// Iterate through submenu's child nodes
		/// </summary>
		private void ShowChildNodes(SiteMapNode parentNode, System.Web.UI.WebControls.MenuItem parentItem)
		{
			System.Web.UI.WebControls.MenuItem child;
			// Only children of type None become sub-items; typed children belong to the other
			// menus.
			foreach (SiteMapNode childNode in parentNode.ChildNodes.GetSiteMapNodesByType(SiteMapNodeType.None))
			{
				child = new System.Web.UI.WebControls.MenuItem(
					childNode.GetLocalizedDisplayName(), childNode.NodeID.ToString());
				// Hidden children go to HiddenMenu without their own descendants. They stay
				// reachable by ID but do not appear in the visible tree.
				if (!childNode.Visible)
				{
					if (HiddenMenu != null)
						HiddenMenu.Items.Add(child);
				}
				else
				{
					parentItem.ChildItems.Add(child);
					ShowChildNodes(childNode, child);
				}
			}
		}

		private void AddSiteMapNodesToMenu(SiteMapNode[] nodes, System.Web.UI.WebControls.MenuItemCollection collection, bool addChildren)
		{
			System.Web.UI.WebControls.MenuItem subMenu;
			for (int i = 0; i < nodes.Length; i++)
			{
				SiteMapNode node = nodes[i];
				subMenu = new System.Web.UI.WebControls.MenuItem(
					node.GetLocalizedDisplayName(), node.NodeID.ToString());
				if (!node.Visible)
				{
					if (HiddenMenu != null)
						HiddenMenu.Items.Add(subMenu);
				}
				else
				{
					if (node.External)
					{
						// External nodes navigate straight to their URL and raise no
						// MenuItemClick.
						subMenu.NavigateUrl = node.RawUrl;
						subMenu.Target = "";
					}
					collection.Add(subMenu);

					if (addChildren)
						ShowChildNodes(node, subMenu);
				}
			}
		}

		/// <summary>
		/// Process actions in Page_Load event
		/// </summary>
		private void ProcessPageLoad()
		{
			// Menus are filled only on the first request; on postbacks the Menu controls restore
			// their items from view state.
			if (!IsPostBack)
			{
				if (TopMenus != null && TopMenus.Length > 0)
				{
					Menu topMenu = TopMenus[0];
					int menuIndex = -1;
					int pos = 0;
					if (pos == 0)
						menuIndex++;

					SiteMapNode[] topNodes = SiteMapManager.GetSiteMapNodesByType(SiteMapNodeType.Top);
					for (int i = 0; i < topNodes.Length; i++)
					{
						if (pos > 0)
						{
							if (i % pos == 0)
								menuIndex++;
							if (menuIndex >= TopMenus.Length)
								break;
						}
						// With pos at 0, every top node is added to TopMenus[0].
						AddSiteMapNodesToMenu(new SiteMapNode[] { topNodes[i] }, TopMenus[menuIndex].Items, true);
					}
					int cur = 0;
					// A positive "page" query value shows every node on its path from the root, in
					// order. Each one is added to history, so Back steps up through the ancestors.
					if (int.TryParse(Request.QueryString["page"], out cur) && cur > 0)
					{
						SiteMapNodeCollection coll = SiteMapManager.GetNodePath(cur);
						if (coll != null)
						{
							foreach (SiteMapNode node in coll)
							{
								ProcessSiteMapNode(node, Request.QueryString["lang"], true);
							}
						}
					}
					else if (topNodes.Length > 0)
					{
						// With no valid "page" value, the first top node is shown as the start
						// page.
						ProcessSiteMapNode(topNodes[0], null, true);
					}
				}
				if (BottomMenu != null)
				{
					SiteMapNode[] bottomNodes = SiteMapManager.GetSiteMapNodesByType(SiteMapNodeType.Bottom);
					AddSiteMapNodesToMenu(bottomNodes, BottomMenu.Items, true);
				}
				if (LanguageMenu != null)
				{
					SiteMapNode[] langNodes = SiteMapManager.GetSiteMapNodesByType(SiteMapNodeType.Language);
					AddSiteMapNodesToMenu(langNodes, LanguageMenu.Items, false);
				}
			}
			// This runs on postbacks too, so the button states follow history that changed in
			// another request.
			EnableFB();
		}


		#endregion

		private void SetLanguage(string culture)
		{
			System.Globalization.CultureInfo info = new System.Globalization.CultureInfo(culture);
			System.Threading.Thread.CurrentThread.CurrentCulture = info;
			System.Threading.Thread.CurrentThread.CurrentUICulture = info;
		}

		/// <summary>
		/// Sets an enabled property of Backward and Forward buttons
		/// </summary>
		private void EnableFB()
		{
			if (BackwardButton != null)
				BackwardButton.Enabled = History.CanBackward();
			if (ForwardButton != null)
				ForwardButton.Enabled = History.CanForward();
		}

		/// <summary>
		/// Event handler for Backward button
		/// </summary>
		private void Backward(Object sender, ImageClickEventArgs e)
		{
			if (History.CanBackward())
			{
				int nodeID = History.Backward();
				ProcessSiteMapNode(nodeID, null, false);
			}
		}
		/// <summary>
		/// Event handler for Forward button
		/// </summary>
		private void Forward(object sender, ImageClickEventArgs e)
		{
			if (History.CanForward())
			{
				int nodeID = History.Forward();
				ProcessSiteMapNode(nodeID, null, false);
			}
		}
	}

	/// <summary>
	/// Class for storing a history of displaying a web page. Linear structure is used (ArrayList).
	/// </summary>
	[Serializable]
	public class SiteMapNodeHistory
	{
		/// <summary>
		/// "Index of a current (selected) node in a business collection"
		/// </summary>
		private int current = 0;
		/// <summary>
		/// Collection for storing a history
		/// </summary>
		private System.Collections.Generic.List<int> history = new System.Collections.Generic.List<int>();
		/// <summary>
		/// Adds a node ID to a history collection
		/// </summary>
		/// <param name="nodeID"></param>
		public void Add(int nodeID)
		{
			// Adding while the history is positioned behind the newest entry drops every forward
			// entry first, as a browser does. Example: history [5,7,9], current 0 after two
			// Backward calls; Add(3) trims to [5], appends, and gives [5,3] with current 1.
			if (current != history.Count - 1)
				Trim();
			history.Add(nodeID);
			current = history.Count - 1;
		}

		public bool CanBackward()
		{
			// Back is possible only from index 1 or higher.
			return (current != -1 && history.Count > 0 && current > 0);
		}

		public bool CanForward()
		{
			// Forward is possible only when entries exist after current.
			return (current != -1 && history.Count > 0 && current < history.Count - 1);
		}

		public int Current
		{
			get { return current; }
		}
		/// <summary>
		/// Returns a previous web page in a history collection
		/// </summary>
		/// <returns>Returns a node ID</returns>
		public int Backward()
		{
			// The index moves before it is read, so this is only valid when CanBackward() is true;
			// callers check it first.
			return history[--current];
		}
		/// <summary>
		/// Returns a next web page in a history collection
		/// </summary>
		/// <returns>Returns a node ID</returns>
		public int Forward()
		{
			return history[++current];
		}
		/// <summary>
		/// Removes a history from the current position (exclusively) ...
		/// </summary>
		public void Trim()
		{
			if (current >= 0 && history.Count > 0)
			{
				// This keeps entries 0..current. Example: count 4, current 1 removes 2 items
				// starting at index 2.
				history.RemoveRange(current + 1, history.Count - current - 1);
			}
		}
	}
}
