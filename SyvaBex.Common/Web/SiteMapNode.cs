/*
 * Represents one entry of the navigation tree: its integer ID, per-language titles, URL, display
 * flags, position type and nested child entries. Its XML read and write recurse through the child
 * collection. Titles are looked up through a fallback chain that runs from a requested language to
 * "en-US", then the current thread culture, then any stored language. Localized page files are
 * found by inserting a bracketed language code before the URL's extension and mapping the result
 * to a physical path through the current HTTP request, so those methods need a live HttpContext.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Web;
using System.IO;
using SyvaBex.Common.DataAccess;
using System.Threading;

namespace SyvaBex.Common.Web
{
    public class SiteMapNode : DataObject
    {
        /// <summary>
        /// Reads fields from child elements through ElementReader. LinkedNodeID, External and
        /// Visible get defaults when their element is missing.
        /// </summary>
        public override void ReadFromXml(XmlElement e)
        {
            ElementReader er = new ElementReader(e);
            nodeID = er.GetInt32("NodeID");

            // Existing children are dropped, so a node read from an element with no ChildNodes
            // element ends up with no children.
            childNodes.Clear();
            if (e["Titles"] != null)
            {
                foreach (XmlElement ce in e["Titles"].GetElementsByTagName("Title"))
                {
                    // Each Title is keyed by its Language attribute. When a language repeats, the
                    // last text read is kept.
                    titles[ce.Attributes["Language"].Value] = ce.InnerText;
                }
            }

            rawUrl = er.GetString("RawUrl");
            linkedNodeID = er.GetInt32("LinkedNodeID", 0);
            external = er.GetBool("External", false);
            leftPicture = er.GetString("LeftPicture");
            topPicture = er.GetString("TopPicture");
            visible = er.GetBool("Visible", true);
            // The Type text is matched to the enum while ignoring case. Text that names no member
            // makes Enum.Parse throw.
            type = (SiteMapNodeType)Enum.Parse(typeof(SiteMapNodeType), er.GetString("Type"), true);

            if (e["ChildNodes"] != null)
            {
                // Recurses, because the collection reads each nested SiteMapNode through this same
                // method.
                childNodes.ReadFromXml(e["ChildNodes"]);
            }
        }

        /// <summary>
        /// Passing false for writeElement omits the SiteMapNode wrapper so the caller can supply
        /// its own element. Children are always wrapped in ChildNodes, which is written even when
        /// empty.
        /// </summary>
        public override void WriteToXml(XmlWriter writer, bool writeElement)
        {
            if (writeElement)
            {
                writer.WriteStartElement("SiteMapNode");
            }

            writer.WriteElementString("NodeID", nodeID.ToString());
            writer.WriteStartElement("Titles");
            foreach (string lang in titles.Keys)
            {
                writer.WriteStartElement("Title");
                writer.WriteAttributeString("Language", lang);
                writer.WriteString(titles[lang]);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteElementString("RawUrl", rawUrl);
            writer.WriteElementString("LinkedNodeID", linkedNodeID.ToString());
            writer.WriteElementString("External", external.ToString());
            writer.WriteElementString("LeftPicture", leftPicture);
            writer.WriteElementString("TopPicture", topPicture);
            writer.WriteElementString("Visible", visible.ToString());
            writer.WriteElementString("Type", type.ToString());
            childNodes.WriteToXml(writer, true);

            if (writeElement)
            {
                writer.WriteEndElement();
            }
        }

        private int nodeID = 0;
        private Dictionary<string, string> titles = new Dictionary<string, string>();
        private SiteMapNodeType type = SiteMapNodeType.None;
        /// <summary>
        /// Starts as null, while the picture fields start empty.
        /// </summary>
        private string rawUrl;
        private SiteMapNodeCollection childNodes = new SiteMapNodeCollection();
        /// <summary>
        /// Zero means there is no linked node, which is what HasLinkedNode tests.
        /// </summary>
        private int linkedNodeID = 0;
        private bool external = false;
        private string leftPicture = "";
        private string topPicture = "";
        private bool visible = true;

        public SiteMapNode() { }

        /// <summary>
        /// The given title is stored as the "en-US" title.
        /// </summary>
        public SiteMapNode(int nodeID, string title, SiteMapNodeType type, string rawUrl)
        {
            this.nodeID = nodeID;
            this.titles["en-US"] = title;
            this.type = type;
            this.rawUrl = rawUrl;
        }

        public int NodeID
        {
            get { return nodeID; }
            set { nodeID = value; }
        }

        public Dictionary<string, string> Titles
        {
            get { return titles; }
        }

        public SiteMapNodeType Type
        {
            get { return type; }
            set { type = value; }
        }

        public string RawUrl
        {
            get { return rawUrl; }
            set { rawUrl = value; }
        }

        public SiteMapNodeCollection ChildNodes
        {
            get { return childNodes; }
        }

        public int LinkedNodeID
        {
            get { return linkedNodeID; }
            set { linkedNodeID = value; }
        }

        public bool HasLinkedNode
        {
            get { return linkedNodeID != 0; }
        }

        public bool External
        {
            get { return external; }
            set { external = value; }
        }

        public string LeftPicture
        {
            get { return leftPicture; }
            set { leftPicture = value; }
        }

        public string TopPicture
        {
            get { return topPicture; }
            set { topPicture = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public override string ToString()
        {
            return ToString("en-US");
        }

        /// <summary>
        /// Returns the title for lang, otherwise the "en-US" title, otherwise the result of
        /// GetLocalizedDisplayName. With no titles at all the result is null.
        /// </summary>
        public virtual string ToString(string lang)
        {
            if (titles.ContainsKey(lang))
            {
                return titles[lang];
            }
            if (titles.ContainsKey("en-US"))
            {
                return titles["en-US"];
            }
            // Reached only after both lookups miss. GetLocalizedDisplayName calls back here only
            // with keys it has confirmed exist, so the recursion ends at the first branch.
            return GetLocalizedDisplayName();
        }

        /// <summary>
        /// Picks the title for the current thread's culture, then "en-US", then whichever language
        /// the dictionary enumerates first. Returns null when there are no titles.
        /// </summary>
        public string GetLocalizedDisplayName()
        {
            string cultureName = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            if (titles.ContainsKey(cultureName))
            {
                return this.ToString(cultureName);
            }

            if (titles.ContainsKey("en-US"))
            {
                return this.ToString("en-US");
            }

            // The loop body returns on its first pass, so this takes only the first key when one
            // exists.
            foreach (string lang in titles.Keys)
            {
                return this.ToString(lang);
            }
            return null;
        }

        /// <summary>
        /// Tries the page file for the given language. For example, RawUrl "~/html/about.htm" with
        /// "de-DE" maps "~/html/about[de-DE].htm". If that file is missing, or the language is null
        /// or empty, it falls back to the parameterless overload.
        /// </summary>
        public string GetLocalizedPath(string defaultLanguage)
        {
            if (defaultLanguage == null || defaultLanguage == "")
            {
                return this.GetLocalizedPath();
            }

            // This overload has no try block. A RawUrl without a dot (index -1) or the absence of
            // a current request makes this throw instead of returning "".
            int index = this.rawUrl.LastIndexOf('.');
            string path = HttpContext.Current.Server.MapPath(this.rawUrl.Insert(index, "[" + defaultLanguage + "]"));
            if (File.Exists(path))
            {
                return path;
            }

            return this.GetLocalizedPath();
        }

        /// <summary>
        /// Returns the first existing physical file among these candidates, in order: the current
        /// culture's variant, the "en-US" variant, the unmarked file, and any file matching the
        /// name with a bracketed language code. Returns "" when none exists or any step throws.
        /// </summary>
        public string GetLocalizedPath()
        {
            string cultureName = Thread.CurrentThread.CurrentCulture.Name;
            try
            {
                int index = this.rawUrl.LastIndexOf('.');
                string path = HttpContext.Current.Server.MapPath(this.rawUrl.Insert(index, "[" + cultureName + "]"));
                if (File.Exists(path))
                {
                    return path;
                }

                path = HttpContext.Current.Server.MapPath(this.rawUrl.Insert(index, "[en-US]"));
                if (File.Exists(path))
                {
                    return path;
                }

                path = HttpContext.Current.Server.MapPath(this.rawUrl);
                if (File.Exists(path))
                {
                    return path;
                }

                string folder = System.IO.Path.GetDirectoryName(path);
                string fileFormat = String.Format("{0}[??-??]{1}", System.IO.Path.GetFileNameWithoutExtension(path), System.IO.Path.GetExtension(path));
                // GetFiles returns files in no defined order, so when several variants exist, the
                // one returned is whichever is listed first.
                string[] files = Directory.GetFiles(folder, fileFormat);
                if (files.Length > 0)
                {
                    return files[0];
                }
                return "";
            }
            catch
            {
                // A RawUrl without a dot, no current request and a missing folder all end up here
                // as "".
                return "";
            }
        }
    }
}
