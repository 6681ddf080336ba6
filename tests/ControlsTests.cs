using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SyvaBex.Common;
using SyvaBex.Common.UI.Components;
using SyvaBex.Common.UI.Controls;
using Xunit;

namespace SyvaBex.Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// Exposes the protected ProcessDrag and OnDragOver for direct calls.
        /// </summary>
        class Tree : TreeControl
        {
            public bool Drag(DragEventArgs e) { return ProcessDrag(e); }
            public void Over(DragEventArgs e) { OnDragOver(e); }
        }

        /// <summary>
        /// DeclaredOnly finds a method only on the type that declares it, so the loop walks up the
        /// base types; it throws MissingMethodException when no type declares the method.
        /// </summary>
        static object Call(object target, string method, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (m != null)
                    return m.Invoke(target, args);
            }
            throw new MissingMethodException(method);
        }

        static FieldInfo Field(Type type, string name)
        {
            return type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Depth-first search by Tag; == on object compares references, so the tag must be the very
        /// instance given. Returns null when nothing matches.
        /// </summary>
        static T Find<T>(Control parent, object tag) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T && c.Tag == tag)
                    return (T)c;
                T inner = Find<T>(c, tag);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        [Fact]
        public void SmartNumericReadsItsOwnTextAndRaisesValidating()
        {
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            // Under de-DE the box shows "1,5", which GetValueNow must read back under the current
            // culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var box = new SmartNumericUpdownControl();
                box.Value = 1.5m;
                Assert.Equal(1.5m, box.GetValueNow());
                bool validating = false;
                box.Validating += delegate { validating = true; };
                // Calls the protected OnValidating, which must still raise the Validating event.
                Call(box, "OnValidating", new CancelEventArgs());
                Assert.True(validating);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = old;
            }
        }

        [Fact]
        public void GridTakesAnyColumnAndKeepsAReboundCollection()
        {
            var grid = new BasicDataGridView();
            // A column of PropertyType.Any must still produce a grid column.
            grid.Init(new DataObjectView(new[] { new DataObjectViewColumn("Name", "Name", PropertyType.Any) }));
            Assert.Single(grid.Columns);
            var items = new DataObjects<Property>(new[] { new Property("a", "x") });
            grid.SetObjects(items);
            // Binding the same collection a second time must neither clear it nor add to it.
            grid.SetObjects(items);
            Assert.Single(items);
        }

        [Fact]
        public void PropertyListKeepsNumbersAndUnlistedValues()
        {
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var props = new PropertyDictionary();
                props.Add("Size", 1.5m);
                props.Add("Count", 2m);
                props["Count"].PossibleValues.Add("2");
                // "c" is not among the offered "a" and "b", yet it must be kept as the value.
                props.AddAny("Kind", "Kind", "c", new object[] { "a", "b" });
                var list = new PropertyListControl();
                list.ConfigOnly = false;
                list.Properties = props;
                // Validating each editor writes its text back; under the comma culture the numbers
                // must come back unchanged.
                Call(Find<TextBox>(list, props["Size"]), "OnValidated", EventArgs.Empty);
                Call(Find<ComboBox>(list, props["Count"]), "OnValidated", EventArgs.Empty);
                Call(Find<ComboBox>(list, props["Kind"]), "OnValidated", EventArgs.Empty);
                Assert.Equal(1.5m, props["Size"].Value);
                Assert.Equal(2m, props["Count"].Value);
                Assert.Equal("c", props["Kind"].Value);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = old;
            }
        }

        [Fact]
        public void TreeTakesItsOwnNodeDragAndMixedFormats()
        {
            var tree = new Tree();
            tree.AllowDragNodes = true;
            // Count 2 after one Add means dragging nodes already brings one format of its own.
            tree.AllowedDropFormat.Add(new TreeControlDropFormat("Text", DragDropEffects.Copy));
            Assert.Equal(2, tree.AllowedDropFormat.Count);
            var node = new TreeNode("a");
            Type format = typeof(TreeControl).Assembly.GetType("SyvaBex.Common.UI.Controls.InternalDragFormat");
            // InternalDragFormat is not public, so the wrapper around the node is created through
            // reflection.
            var data = new System.Windows.Forms.DataObject(Activator.CreateInstance(format, node));
            var e = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
            Assert.True(tree.Drag(e));
            // Dragging the tree's own node gives Move, not the Copy of the added Text format.
            Assert.Equal(DragDropEffects.Move, e.Effect);
        }

        [Fact]
        public void TreeDropsTheHighlightOverEmptySpace()
        {
            using (var form = new Form())
            {
                var tree = new Tree { Dock = DockStyle.Fill };
                form.Controls.Add(tree);
                tree.AllowDragNodes = true;
                TreeNode node = tree.Nodes.Add("a");
                // The form is shown and messages pumped so the node has real Bounds for the points
                // below.
                form.Show();
                Application.DoEvents();
                var data = new System.Windows.Forms.DataObject(Activator.CreateInstance(
                    typeof(TreeControl).Assembly.GetType("SyvaBex.Common.UI.Controls.InternalDragFormat"), node));
                Point on = tree.PointToScreen(new Point(node.Bounds.Left + 2, node.Bounds.Top + 2));
                // Same column, 5 pixels above the bottom of the client area, below the only node.
                Point off = tree.PointToScreen(new Point(node.Bounds.Left + 2, tree.ClientSize.Height - 5));
                tree.Over(new DragEventArgs(data, 0, on.X, on.Y, DragDropEffects.Move, DragDropEffects.None));
                Assert.Equal(SystemColors.Highlight, node.BackColor);
                tree.Over(new DragEventArgs(data, 0, off.X, off.Y, DragDropEffects.Move, DragDropEffects.None));
                // Moving over empty space must reset the node to a white background.
                Assert.Equal(Color.White, node.BackColor);
            }
        }

        [Fact]
        public void SlowDragKeepsThePressPoint()
        {
            var tree = new TreeControl();
            // Fakes a press at (10,10) with a node picked; a 1-pixel move must not start a drag,
            // so the press point stays.
            Field(typeof(TreeControl), "draggedNode").SetValue(tree, new TreeNode("a"));
            Field(typeof(TreeControl), "lastPosition").SetValue(tree, new Point(10, 10));
            Call(tree, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 11, 10, 0));
            Assert.Equal(new Point(10, 10), Field(typeof(TreeControl), "lastPosition").GetValue(tree));

            var grid = new BasicDataGridView();
            // The grid gets the same 1-pixel check through its own press fields.
            Field(typeof(BasicDataGridView), "mouseDown").SetValue(grid, true);
            Field(typeof(BasicDataGridView), "xDrag").SetValue(grid, 10);
            Field(typeof(BasicDataGridView), "yDrag").SetValue(grid, 10);
            Call(grid, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 11, 10, 0));
            Assert.Equal(10, Field(typeof(BasicDataGridView), "xDrag").GetValue(grid));
        }

        [Fact]
        public void GroupHeaderPaintsWithItsOwnColours()
        {
            var header = new GroupHeaderControl();
            header.StartColor = Color.Red;
            header.EndColor = Color.Blue;
            // Painting into a bitmap must not change the colour properties it reads.
            using (var bitmap = new Bitmap(100, 30))
            using (Graphics g = Graphics.FromImage(bitmap))
                Call(header, "OnPaint", new PaintEventArgs(g, new Rectangle(0, 0, 100, 30)));
            Assert.Equal(Color.Red, header.StartColor);
            Assert.Equal(Color.Blue, header.EndColor);
        }
    }
}
