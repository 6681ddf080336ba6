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
        private IList objects;

        public CategoryTreeControl()
        { 
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public string KeyPropertyName { get; set; }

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
            List<object> f = new List<object>();
            List<object> ree = new List<object>();
            object zero = 0;
            object a = string.Empty;
            for (int i = 0; i < this.Objects.Count; i++)
            {
                object instance = this.Objects[i];
                object k = GetPropValue(instance, this.ParentKeyPropertyName);
                if (parentKey == null)
                {
                    if (k == null || k.Equals(zero) || k.Equals(a))
                        f.Add(instance);
                    else
                        ree.Add(instance);
                }
                else
                {
                    if (parentKey.Equals(k))
                        f.Add(instance);
                    else
                    {
                        ree.Add(instance);
                    }
                }
            }
            this.objects = ree;
            return f;
        }

        private void FillTree(TreeNode parentNode, object parentKey)
        {
            foreach (object instance in GetChildrenOf(parentKey))
            {
                object k = GetPropValue(instance, this.KeyPropertyName);
                object k1 = !string.IsNullOrEmpty(this.KeyPropertyName1) ? GetPropValue(instance, this.KeyPropertyName1) : null;
                object pk = GetPropValue(instance, this.ParentKeyPropertyName);
                object d = GetPropValue(instance, this.DescrPropertyName);
                if (k != null)
                {
                    string prefix = k.ToString();
                    if (d != null)
                        prefix = prefix + " - " + d.ToString();

                    TreeNode node = new TreeNode
                    {
                        Text = prefix,
                        Tag = instance
                    };

                    FillTree(node, !string.IsNullOrEmpty(this.KeyPropertyName1) ? k1 : k);


                    if (parentNode == null)
                        this.Nodes.Add(node);
                    else
                        parentNode.Nodes.Add(node);
                }
            }
            OnLevelFilled(new EventArgs());
        }

        private void FillTree()
        {
            ClearTree();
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
