/*
 * A button that shows a context menu below itself when clicked and re-raises menu picks as its own
 * ItemClicked event, carrying the item's text and tag. AddItems creates the menu and hooks its
 * click event on the first call only. Until then, OnClick behaves like a plain button.
 */
using System;
using System.Windows.Forms;

namespace SyvaBex.Common.UI.Controls
{
    public class DropDownButton : Button
    {
        /// <summary>
        /// Null until the first AddItems call, and OnClick relies on that to skip showing a menu.
        /// </summary>
        ContextMenuStrip CtxMenu;

        public DropDownButton()
            : base()
        {
            

        }


        /// <summary>
        /// Adds new item to this list and sets its Tag value.
        /// </summary>
        /// <param name="items">Items text.</param>
        /// <param name="tags">Items tag. Must contain the same number of items as the Items list.</param>
        public void AddItems(string[] items, object[] tags)
        {
            if (CtxMenu == null)
            {
                CtxMenu = new ContextMenuStrip();
                CtxMenu.ItemClicked += new ToolStripItemClickedEventHandler(CtxMenu_ItemClicked);
            }

            for (int t = 0; t < items.Length; t++)
            {
                ToolStripItem item = CtxMenu.Items.Add(items[t]);
                // Tags are applied only when the two arrays have the same length; otherwise the
                // items are added without tags and no error is raised.
                if (tags != null && tags.Length == items.Length)
                {
                    item.Tag = tags[t];
                }
            }
        }

        void CtxMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            OnItemClicked (new DropDownButtonItemClickEventArgs () { ItemText = e.ClickedItem.Text, Tag = e.ClickedItem.Tag }); 
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (CtxMenu == null) { return; }

            // Left and Bottom are in the parent's client coordinates, so the point is converted
            // through Parent to place the menu at the button's lower-left corner.
            System.Drawing.Point p = new System.Drawing.Point(this.Left, this.Bottom);
            p = this.Parent.PointToScreen(p);
            CtxMenu.Show(p);
        }


        public event EventHandler <DropDownButtonItemClickEventArgs> ItemClicked;
        protected virtual void OnItemClicked(DropDownButtonItemClickEventArgs e)
        {
            // Any exception from a subscriber is discarded here, and handlers later in the
            // invocation list do not run.
            try
            {
                var handler = ItemClicked;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
            catch { 
                    
            }
        }
    }
}
