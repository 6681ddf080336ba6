/*
 * Shows a flat list of objects as a tree, reading key, parent key and description properties by
 * name through reflection. Setting Objects clears the nodes and builds the tree from the roots
 * down. Each level takes from the list the items whose parent key equals the key of the node
 * above, and leaves the rest for later searches. Nodes show the key and description, carry the
 * object in Tag, and LevelFilled is raised after each level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

namespace SyvaBex.Common.UI.Controls
{
    public class CategoryTreeControl : TreeView
    {
        /// <summary>
        /// During a fill this holds only the items not yet placed. Outside a fill it is the list
        /// last assigned to Objects.
        /// </summary>
        private IList objects;

        public CategoryTreeControl()
        { 
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public string KeyPropertyName { get; set; }

        /// <summary>
        /// When set, children are linked to a node through this property's value instead of
        /// KeyPropertyName.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public string KeyPropertyName1 { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public string DescrPropertyName { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public string ParentKeyPropertyName { get; set; }

        private static object GetPropValue(object instance, string propName)
        {
            if (instance == null)
                return null;

            // Reads a public instance property by name, and a null instance gives null.
            return instance.GetType().InvokeMember(
                            propName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null,
                            instance, null);
        }

        private void ClearTree()
        {
            this.Nodes.Clear();
        }

        private IList GetChildrenOf(object parentKey)
        {
            List<object> children = new List<object>();
            List<object> rest = new List<object>();
            // Boxed int 0 and the empty string mark a root. Equals on an Int32 matches only
            // another Int32, so a long 0 parent does not count as a root.
            object zero = 0;
            object empty = string.Empty;
            for (int i = 0; i < this.Objects.Count; i++)
            {
                object instance = this.Objects[i];
                object parentValue = GetPropValue(instance, this.ParentKeyPropertyName);
                if (parentKey == null)
                {
                    if (parentValue == null || parentValue.Equals(zero) || parentValue.Equals(empty))
                        children.Add(instance);
                    else
                        rest.Add(instance);
                }
                else
                {
                    // Example: with parentKey 3, items whose parent value is 3 become children and
                    // all others go to rest.
                    if (parentKey.Equals(parentValue))
                        children.Add(instance);
                    else
                    {
                        rest.Add(instance);
                    }
                }
            }
            // Unplaced items replace the list, so deeper calls scan fewer items. The returned list
            // is separate, so the caller's loop is unaffected.
            this.objects = rest;
            return children;
        }

        private void FillTree(TreeNode parentNode, object parentKey)
        {
            foreach (object instance in GetChildrenOf(parentKey))
            {
                object key = GetPropValue(instance, this.KeyPropertyName);
                object key1 = !string.IsNullOrEmpty(this.KeyPropertyName1) ? GetPropValue(instance, this.KeyPropertyName1) : null;
                object parentKeyValue = GetPropValue(instance, this.ParentKeyPropertyName);
                object description = GetPropValue(instance, this.DescrPropertyName);
                // An item with a null key is skipped, and the items below it are never placed.
                if (key != null)
                {
                    string text = key.ToString();
                    if (description != null)
                        text = text + " - " + description.ToString();

                    TreeNode node = new TreeNode
                    {
                        Text = text,
                        Tag = instance
                    };

                    // The children are gathered before the node is attached to its parent or to
                    // the tree.
                    FillTree(node, !string.IsNullOrEmpty(this.KeyPropertyName1) ? key1 : key);


                    if (parentNode == null)
                        this.Nodes.Add(node);
                    else
                        parentNode.Nodes.Add(node);
                }
            }
            // Raised once per call, including calls for leaves that found no children.
            OnLevelFilled(new EventArgs());
        }

        private void FillTree()
        {
            ClearTree();
            // A null list leaves the tree empty.
            if (Objects == null)
                return;
            FillTree(null, null); 
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList Objects
        {
            get
            {
                return this.objects;
            }
            set
            {
                // FillTree reads the list through this field, so it must be set before filling.
                this.objects = value;
                this.FillTree();
                // FillTree uses up the list while placing items, so the assigned list is put back.
                this.objects = value;
            }
        }

        public event EventHandler LevelFilled;

        protected virtual void OnLevelFilled(EventArgs e)
        {
            try
            {
                // Exceptions from handlers are swallowed, so a failing subscriber cannot stop the
                // fill.
                EventHandler handler = LevelFilled;
                if (handler != null)
                    handler(this, e);
            }
            catch
            {
            }
        }

    }
}
