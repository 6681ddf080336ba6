/*
 * Defines the position types a node can have and the list type that holds sibling nodes. That list
 * reads and writes its nodes as SiteMapNode elements and filters them by type.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace SyvaBex.Common.Web
{
    public enum SiteMapNodeType
    {
        /// <summary>
        /// A node has this type before any type is set or read.
        /// </summary>
        None = 0,
        Top = 1,
        Middle = 2,
        Left = 3,
        Bottom = 4,
        Language = 5,
    }

    public class SiteMapNodeCollection : DataObjectCollection<SiteMapNode>
    {
        public override void ReadFromXml(XmlElement e)
        {
            // Clearing first makes a read replace the contents rather than append to them.
            this.Clear();
            // Comments, text and other non-element children are skipped.
            foreach (XmlNode ce in e.ChildNodes)
            {
                // Only direct children named SiteMapNode are read here. Deeper ones are read by
                // each node's own ReadFromXml.
                if (ce.NodeType == XmlNodeType.Element && ce.Name == "SiteMapNode")
                {
                    SiteMapNode node = new SiteMapNode();
                    node.ReadFromXml(ce as XmlElement);
                    this.Add(node);
                }
            }
        }

        /// <summary>
        /// With writeElement true the nodes are wrapped in ChildNodes. Each node always writes its
        /// own SiteMapNode element.
        /// </summary>
        public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
        {
            if (writeElement)
            {
                writer.WriteStartElement("ChildNodes");
            }

            foreach (SiteMapNode node in this)
            {
                node.WriteToXml(writer, true);
            }

            if (writeElement)
            {
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Checks only the nodes in this collection, not their children, and keeps collection
        /// order. Returns an empty array when none match.
        /// </summary>
        public SiteMapNode[] GetSiteMapNodesByType(SiteMapNodeType type)
        {
            List<SiteMapNode> items = new List<SiteMapNode>();
            foreach (SiteMapNode item in this)
            {
                if (item.Type == type)
                {
                    items.Add(item);
                }
            }
            return items.ToArray();
        }

        public SiteMapNode GetFirstSiteMapNode(SiteMapNodeType type)
        {
            SiteMapNode[] items = this.GetSiteMapNodesByType(type);
            if (items.Length > 0)
            {
                return items[0];
            }
            return null;
        }       
    }
}
