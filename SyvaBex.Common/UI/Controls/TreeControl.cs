/*
 * A TreeView subclass that lets the user drag its own nodes, and accepts drops only of formats
 * registered in its format collection. A left press on a node label remembers that node and the
 * press point. Moving past the system drag size then starts DoDragDrop with a wrapper around the
 * node. While a drag is over the control, ProcessDrag picks the first registered format that
 * matches and sets the effect, and the node under the cursor is painted in the highlight colour.
 * That colour is reset to white when the drag leaves or drops.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using SyvaBex.Common.Properties;
using System.Drawing;

namespace SyvaBex.Common.UI.Controls
{
    public class TreeControl: TreeView
    {
        #region ctor

        public TreeControl()
        {
            InitializeComponent();

            // The collection must exist before AllowDragNodes is set, because its setter adds to
            // or removes from it.
            this.dropFormats = new TreeControlDropFormatCollection(this);
        }
        #endregion

        #region Properties

        [TreeControlCategory]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public bool AllowDragNodes
        {
            get { return allowDragNodes; }
            // Either value turns on AllowDrop, so switching node dragging off still leaves the
            // control accepting any other registered formats. The same static format instance is
            // used for both adding and removing.
            set
            {
                this.allowDragNodes = value;
                this.AllowDrop = true;

                if (allowDragNodes)
                {
                    dropFormats.Add(NodeClipboardFormat);
                }
                else
                {
                    dropFormats.Remove(NodeClipboardFormat);
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeControlDropFormatCollection AllowedDropFormat
        {
            get { return this.dropFormats; }
        }

        /// <summary>
        /// Identifies drags started by this control by the wrapper's type and allows only Move. It
        /// is shared by every TreeControl instance.
        /// </summary>
        private static TreeControlDropFormat NodeClipboardFormat
                = new TreeControlDropFormat(typeof(InternalDragFormat), DragDropEffects.Move);

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeNode DropTargetNode
        {
            // Holds the node painted as the drop target, or null. In OnDragDrop it is cleared only
            // after the base call, so DragDrop handlers can still read it.
            get { return tnHighligh; }
        }
        #endregion

        #region TreeView Overrides

        private bool allowDragNodes;

        private TreeControlDropFormatCollection dropFormats;

        /// <summary>
        /// Starts at tnSrc's parent, so it returns true only for a strict ancestor. A node is not
        /// its own parent, and a root tnSrc always gives false.
        /// </summary>
        private bool NodeIsParentOf(TreeNode tnParent, TreeNode tnSrc)
        {
            TreeNode t = tnSrc.Parent;
            while (t != null)
            {
                if (t == tnParent)
                    return true;
                else
                    t = t.Parent;
            }
            return false;
        }

        /// <summary>
        /// Client point of the left press that armed a drag, or Point.Empty when no drag is armed.
        /// </summary>
        private Point lastPosition = Point.Empty;

        private TreeNode draggedNode;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Cleared on every press, so a press with another button or off a label leaves no
            // stale drag source.
            draggedNode = null;
            lastPosition = Point.Empty;

            // A right click on a label first makes that node the selection, so a context menu
            // opened afterwards acts on the clicked node.
            if (e.Button == MouseButtons.Right)
            {
                TreeViewHitTestInfo tvhi = this.HitTest(e.Location);
                if (tvhi.Location == TreeViewHitTestLocations.Label &&
                    tvhi.Node != null)
                {
                    this.SelectedNode = tvhi.Node;
                }
            }
            else if (e.Button == MouseButtons.Left)
            {
                TreeViewHitTestInfo tvhi = this.HitTest(e.Location);
                if (tvhi.Location == TreeViewHitTestLocations.Label &&
                    tvhi.Node != null)
                {
                    // Only a press on the label text arms a drag; presses on the expander, the
                    // icon or empty row space do not.
                    draggedNode = tvhi.Node;
                    lastPosition = e.Location;
                }
            }
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (e.Button == System.Windows.Forms.MouseButtons.Left
                && draggedNode != null)
            {
                // The system drag threshold applies to the total distance from the press.
                if (Math.Abs(e.X - lastPosition.X) >= SystemInformation.DragSize.Width ||
                    Math.Abs(e.Y - lastPosition.Y) >= SystemInformation.DragSize.Height)
                {
                    // Example: with a 4x4 drag size, a press at (10,10) followed by a move to
                    // (14,11) starts the drag, because dx reaches 4. DoDragDrop does not return
                    // until the drag ends.
                    this.DoDragDrop(new InternalDragFormat(draggedNode), DragDropEffects.All);
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Disarms a drag that never crossed the threshold.
            draggedNode = null;
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            // Highlighting only follows data that matches a format. The base call comes last, so
            // DragEnter subscribers see Effect already set and may change it.
            if (ProcessDrag(drgevent))
                this.ProcessHighligh(drgevent);
            base.OnDragEnter(drgevent);
        }
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            if (ProcessDrag(drgevent))
                ProcessHighligh(drgevent);
            base.OnDragOver(drgevent);
        }
        TreeNode tnHighligh;
        protected override void OnDragLeave(EventArgs e)
        {
            // Resets to white rather than to any colour the node had before it was hovered.
            if (tnHighligh != null)
            {
                tnHighligh.BackColor = Color.White;
                tnHighligh = null;
            }
            base.OnDragLeave(e);
        }
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            try
            {
                // The finally block clears the highlight even if a DragDrop handler throws.
                // Handlers run first, so they can still use DropTargetNode.
                base.OnDragDrop(drgevent);
            }
            finally
            {
                if (tnHighligh != null)
                    tnHighligh.BackColor = Color.White;
                tnHighligh = null;
            }
        }
        void ProcessHighligh(DragEventArgs drgevent)
        {
            // Drag event coordinates are in screen space and must be converted before hit testing.
            // When the cursor moves between nodes, the old node turns white before the new one is
            // painted; over empty space the highlight is cleared.
            Point p = this.PointToClient(new Point(drgevent.X, drgevent.Y));
            TreeViewHitTestInfo tvhi = this.HitTest(p);
            if (tvhi.Node != null)
            {
                if (tnHighligh != null && tnHighligh != tvhi.Node)
                    tnHighligh.BackColor = Color.White;
                tnHighligh = tvhi.Node;
                tnHighligh.BackColor = SystemColors.Highlight;
            }
            else
            {
                if (tnHighligh != null)
                    tnHighligh.BackColor = Color.White;
                tnHighligh = null;
            }
        }
        /// <summary>
        /// Formats are tried in collection order and the first match wins. A format qualifies if it
        /// allows an effect the source offers, and Effect becomes the effects both allow. For
        /// example, a source offering All with a format allowing Move is accepted, and Effect
        /// becomes Move.
        /// </summary>
        protected virtual bool ProcessDrag(DragEventArgs e)
        {
            foreach (TreeControlDropFormat df in this.AllowedDropFormat)
            {
                if ((e.AllowedEffect & df.AllowedEffect) != DragDropEffects.None)
                {
                    // A format registered by name is tested with the string overload, and one
                    // registered by type with the Type overload. A format with neither set never
                    // matches.
                    if ((df.IsFormat && e.Data.GetDataPresent(df.FormatName))
                        || (df.IsType && e.Data.GetDataPresent(df.FormatType)))
                    {
                        e.Effect = e.AllowedEffect & df.AllowedEffect;
                        return true;
                    }
                }
            }
            // With no match the cursor shows no-drop, and OnDragEnter and OnDragOver skip
            // highlighting.
            e.Effect = DragDropEffects.None;
            return false;
        }
        #endregion

        /// <summary>
        /// Runs from the constructor before the format collection exists, so nothing here may touch
        /// AllowDragNodes.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // As default show the selected node with highlight if the focus is lost
            // 
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HideSelection = false;
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Takes its category text from a resource string and groups AllowDragNodes under it in the
    /// designer's property grid.
    /// </summary>
    class TreeControlCategoryAttribute : CategoryAttribute
    {
        public TreeControlCategoryAttribute()
            : base(Resources.strTreeControlCategory)
        {
        }
    }

    /// <summary>
    /// The object handed to DoDragDrop. A drop handler recognises an internal node drag through
    /// GetDataPresent with this type, then reads Node to get the dragged node.
    /// </summary>
    class InternalDragFormat
    {
        private TreeNode tn;
        public InternalDragFormat(TreeNode tn)
        {
            this.tn = tn;
        }

        public TreeNode Node { get { return tn; } }
    }

    /// <summary>
    /// Describes one acceptable drop format, either a clipboard format name or a type, together
    /// with the effects it permits. The base class's XML read and write throw
    /// NotSupportedException.
    /// </summary>
    public class TreeControlDropFormat : DataObject
    {
        private Type formatType;

        private string formatName;

        private DragDropEffects effect;

        /// <summary>
        /// Shared by both public constructors, each of which sets exactly one of formatName or
        /// formatType.
        /// </summary>
        private TreeControlDropFormat(DragDropEffects effect)
        {
            this.effect = effect;
        }
        public TreeControlDropFormat(string formatName, DragDropEffects effect)
            : this(effect)
        {
            this.formatName = formatName;
        }
        public TreeControlDropFormat(Type formatType, DragDropEffects effect)
            : this(effect)
        {
            this.formatType = formatType;
        }

        public string FormatName { get { return formatName; } }
        public Type FormatType { get { return formatType; } }
        public DragDropEffects AllowedEffect { get { return effect; } }

        public override void ReadFromXml(System.Xml.XmlElement e)
        {
            throw new NotSupportedException();
        }
        public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
        {
            throw new NotSupportedException();
        }

        public override bool Equals(object obj)
        {
            // Name formats compare by name, and type formats compare by FullName, so same-named
            // types from different assemblies count as equal. AllowedEffect is not compared, so
            // two formats that differ only in effect are equal.
            TreeControlDropFormat tcdf = obj as TreeControlDropFormat;
            return tcdf != null
                   && ((this.IsFormat && tcdf.formatName == formatName)
                   ||
                   (this.IsType && tcdf.IsType && tcdf.formatType.FullName == formatType.FullName));
        }
        public override int GetHashCode()
        {
            // Hashes the same key that Equals compares: the name if one is set, otherwise the
            // type's full name.
            if (!string.IsNullOrEmpty(formatName))
                return formatName.GetHashCode();
            else if (formatType != null)
                return formatType.FullName.GetHashCode();
            return base.GetHashCode();
        }
        public bool IsFormat { get { return !string.IsNullOrEmpty(this.formatName); } }
        public bool IsType { get { return this.formatType != null; } }
    }

    public class TreeControlDropFormatCollection: DataObjects<TreeControlDropFormat>
    {
        TreeControl treeControl;

        internal TreeControlDropFormatCollection(TreeControl treeControl)
        {
            this.treeControl = treeControl;
        }

        /// <summary>
        /// Add and Insert skip an item that the collection already contains. This keeps
        /// NodeClipboardFormat registered once, however often AllowDragNodes is set to true.
        /// </summary>
        public override void Add(TreeControlDropFormat item)
        {
            if (!this.Contains(item))
                base.Add(item);
        }
        public override void Insert(int index, TreeControlDropFormat item)
        {
            if (!this.Contains(item))
                base.Insert(index, item);
        }
    }
}
