/*
 * Lets a button offer a drop-down list of variable names that are inserted into a text box.
 * Setting Button hooks its Click event to OnButtonClick, which rebuilds the context menu from
 * Variables and shows it under the button. Choosing an item fires contextMenu_ItemClicked, which
 * appends the item's text to TextBox.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace SyvaBex.Common.UI.Components
{
    public class VariableExtension : Component
    {
        TextBox textBox;
        Button button;
        string[] variables;
        ContextMenuStrip contextMenu;

        private void OnButtonClick(object sender, EventArgs e)
        {
            // Nothing is shown until Variables, TextBox and Button are all set.
            if (this.variables == null || this.variables.Length == 0) { return; }
            if (this.textBox == null) { return; }
            if (this.button == null) { return; }

            // The menu is rebuilt on each click, so changes to Variables show up the next time.
            this.contextMenu.Items.Clear();

            foreach (string var in variables)
            {
                // Each name is wrapped in percent signs after stripping any it already has, so
                // "date", "%date" and "%date%" all become "%date%".
                this.contextMenu.Items.Add("%"+var.Trim('%')+"%");
            }

            // Button.Location is relative to its parent, so the point just below the button is
            // converted through the parent to screen coordinates.
            var pointOnScreen = new Point(button.Location.X, button.Location.Y + button.Height);
            pointOnScreen = button.Parent.PointToScreen(pointOnScreen);
            contextMenu.Show(pointOnScreen);
        }

        private void contextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (this.textBox == null) { return; }
            // Text is always appended at the end, not at the caret, and the caret is then moved
            // after it.
            this.textBox.AppendText(e.ClickedItem.Text);
            this.textBox.Focus();
            this.textBox.SelectionStart = this.textBox.Text.Length;
        }

        public VariableExtension()
        {
            this.contextMenu = new ContextMenuStrip();
            this.contextMenu.ItemClicked += new ToolStripItemClickedEventHandler(contextMenu_ItemClicked);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Setting Button to null unhooks the Click handler from the button before the menu
                // is disposed.
                this.Button = null;
                this.contextMenu.Dispose();
            }
            base.Dispose(disposing);
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Button Button
        {
            get
            {
                return ((this.button));
            }
            set
            {
                // The old button's handler is removed before the new one is attached, so
                // reassigning Button leaves at most one OnButtonClick hooked.
                if (this.button != null)
                {
                    this.button.Click -= new System.EventHandler(this.OnButtonClick);
                }
                this.button = value;
                if (this.button != null)
                {
                    this.button.Click += new System.EventHandler(this.OnButtonClick);
                }
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public TextBox TextBox
        {
            get
            {
                return ((this.textBox));
            }
            set
            {
                this.textBox = value;
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string[] Variables
        {
            get
            {
                return ((this.variables));
            }
            set
            {
                this.variables = value;
            }
        }

    }
}
