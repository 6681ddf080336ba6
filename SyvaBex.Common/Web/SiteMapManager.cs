/*
 * Holds the site's navigation tree as a top-level collection of nodes, loads and saves it as an
 * XML file, and hands out increasing integer keys for new nodes. The saved root element carries
 * the next key and the default language as attributes, and the top-level nodes sit directly
 * beneath it, which is the same layout LoadFromXml reads back. Lookups by ID search the whole tree
 * depth-first and can also return the chain of ancestors down to the found node. A static helper
 * turns a saved file into a search-engine sitemap and adds one extra URL for each
 * language-specific file found beside a page.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;

namespace SyvaBex.Common.Web
{
    public class SiteMapManager : SiteMapNodeCollection
    {
        /// <summary>
        /// Next key to hand out. It is saved as the CurrentKey attribute, so keys keep increasing
        /// across a save and a load.
        /// </summary>
        private int currentKey = 1;
        private string defaultLanguage = "en-US";

        /// <summary>
        /// Resets to an empty tree with key 1 and "en-US", the same values as the field
        /// initializers.
        /// </summary>
        public void New()
        {
            currentKey = 1;
            defaultLanguage = "en-US";
            this.Clear();
        }

        /// <summary>
        /// Post-increment returns the current value and then advances it. After New, successive
        /// calls give 1, 2, 3 and so on.
        /// </summary>
        public int GetNextKey()
        {
            return currentKey++;
        }

        public void LoadFromXml(string xmlFilePath)
        {
            XmlDocument xd = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while the file loads.
            xd.XmlResolver = null;
            xd.Load(xmlFilePath);
            // Replaces all current nodes, because the collection reader clears first. Only
            // SiteMapNode elements directly under the root become top-level nodes.
            ReadFromXml(xd.DocumentElement);
            // CurrentKey is required. If the attribute is absent, reading Value throws after the
            // nodes have already been replaced.
            currentKey = int.Parse(xd.DocumentElement.Attributes["CurrentKey"].Value);
            // A file without DefaultLanguage falls back to "en-US" instead of keeping the previous
            // value.
            if (xd.DocumentElement.HasAttribute("DefaultLanguage"))
            {
                defaultLanguage = xd.DocumentElement.Attributes["DefaultLanguage"].Value;
            }
            else
            {
                defaultLanguage = "en-US";
            }
        }

        public void SaveToXml(string xmlFilePath)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            // CloseOutput makes Close below also close the file stream that the writer opened.
            settings.CloseOutput = true;
            settings.Indent = true;
            XmlWriter writer = XmlWriter.Create(xmlFilePath, settings);
            writer.WriteStartDocument();
            writer.WriteStartElement("SiteMap");
            writer.WriteAttributeString("CurrentKey", currentKey.ToString());
            writer.WriteAttributeString("DefaultLanguage", this.defaultLanguage);
            // Passing false writes the top-level SiteMapNode elements straight under SiteMap with
            // no ChildNodes wrapper, which is the layout LoadFromXml expects.
            WriteToXml(writer, false);
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
        }

        /// <summary>
        /// Returns the first node with this ID in depth-first order, or null. No path is collected.
        /// </summary>
        public SiteMapNode GetNodeByID(int nodeID)
        {
            return this.FindNodeGetPath(nodeID, null, null);
        }

        /// <summary>
        /// Returns the ancestors from the top level down, followed by the node itself, or null when
        /// the ID is not found. If A(1) holds B(2) and B holds C(3), ID 3 gives [A, B, C] and ID 1
        /// gives [A].
        /// </summary>
        public SiteMapNodeCollection GetNodePath(int nodeID)
        {
            SiteMapNodeCollection path = new SiteMapNodeCollection();
            SiteMapNode node = this.FindNodeGetPath(nodeID, null, path);
            if (node != null)
            {
                path.Add(node);
                return path;
            }
            return null;
        }

        /// <summary>
        /// Runs the same search as GetNodePath but returns the node and passes the path out. The
        /// path is null exactly when the result is null.
        /// </summary>
        public SiteMapNode GetNodeByID(int nodeID, out SiteMapNodeCollection path)
        {
            path = new SiteMapNodeCollection();
            SiteMapNode node = this.FindNodeGetPath(nodeID, null, path);           
            if (node != null)
            {
                path.Add(node);
            }
            else
            {
                path = null;
            }
            return node;
        }

        /// <summary>
        /// Recursive pre-order search: each node is tested before its children, and its children
        /// are searched before its next sibling, so with duplicate IDs the first one in that order
        /// wins. On entry the parent is pushed onto path and removed again if nothing is found
        /// beneath it. On success, path therefore holds exactly the match's ancestors. A null
        /// parentNode means the search covers this collection's top level.
        /// </summary>
        private SiteMapNode FindNodeGetPath(int nodeID, SiteMapNode parentNode, SiteMapNodeCollection path)
        {
            if (parentNode != null && path != null)
            {
                path.Add(parentNode);            
            }

            SiteMapNode cnode = null;
            SiteMapNodeCollection nodes = (parentNode == null ? this : parentNode.ChildNodes);
            foreach (SiteMapNode node in nodes)
            {
                if (node.NodeID == nodeID)
                {
                    cnode = node;
                    break;
                }
                else
                {
                    SiteMapNode temp = FindNodeGetPath(nodeID, node, path);
                    if (temp != null)
                    {
                        cnode = temp;
                        break;
                    }
                }
            }
            if (cnode == null && path != null && parentNode != null)
            {
                // Backtracking here keeps dead-end branches out of the path. Remove drops the
                // first equal entry.
                path.Remove(parentNode);
            }
            return cnode;
        }

        public string DefaultLanguage
        {
            get { return this.defaultLanguage; }
            set { this.defaultLanguage = value; }
        }

        /// <summary>
        /// Reads the saved XML at input and writes a urlset document at output, with one url per
        /// node whose page query is set to the node's ID.
        /// </summary>
        public static void WriteGoogleSiteMap(string input, string output, string baseUrl)
        {
            XmlDocument xd = new XmlDocument();
            xd.XmlResolver = null;
            xd.Load(input);

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            XmlWriter writer = XmlWriter.Create(output, settings);
            writer.WriteStartDocument();
            writer.WriteStartElement("urlset", "http://www.google.com/schemas/sitemap/0.84");

            // GetElementsByTagName also returns nested nodes, so the whole tree is listed flat in
            // document order.
            foreach (XmlElement ce in xd.DocumentElement.GetElementsByTagName("SiteMapNode"))
            {
                SiteMapNode node = new SiteMapNode();
                node.ReadFromXml(ce);

                writer.WriteStartElement("url");
                writer.WriteElementString("loc", String.Format("{0}/?page={1}", baseUrl, node.NodeID));
                writer.WriteEndElement();

                // Language-type nodes and nodes with an empty RawUrl get only the plain page
                // entry.
                if (node.RawUrl != "" && node.Type != SiteMapNodeType.Language)
                {
                    // RawUrl is resolved against the input file's folder after leading '~' and '/'
                    // are stripped. For example, "~/html/about.htm" becomes "<input
                    // folder>\html/about.htm".
                    string currentFile = Path.GetDirectoryName(input) + "\\" +  node.RawUrl.TrimStart(new char[] { '~' }).TrimStart(new char[] { '/' });
                    List<string> children = new List<string>();
                    if (File.Exists(currentFile))
                    {
                        children.Add(node.RawUrl);
                    }

                    int index = currentFile.LastIndexOf('.');
                    // Wildcard for language variants of the same page. For example,
                    // "about[??-??].htm" matches a file such as "about[de-DE].htm".
                    string fileFormat = Path.GetFileNameWithoutExtension(currentFile) + "[??-??]" + Path.GetExtension(currentFile);
                    string folder = Path.GetDirectoryName(currentFile);
                    // A missing folder yields no variants instead of an exception from GetFiles.
                    string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, fileFormat) : new string[0];
                    foreach (string file in files)
                    {
                        // The language is the text between the first '[' in the full path and the
                        // next ']'. For "about[de-DE].htm" it is "de-DE", which gives
                        // "<baseUrl>/?page=<ID>&lang=de-DE".
                        index = file.IndexOf('[');
                        if (index > 0)
                        {
                            string lang = file.Substring(index + 1);
                            index = lang.IndexOf(']');
                            if (index > 0)
                            {
                                lang = lang.Substring(0, index);
                                writer.WriteStartElement("url");
                                writer.WriteElementString("loc", String.Format("{0}/?page={1}&lang={2}", baseUrl, node.NodeID, lang));
                                writer.WriteEndElement();
                            }
                        }
                    }
                }
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
        }
    }
}
