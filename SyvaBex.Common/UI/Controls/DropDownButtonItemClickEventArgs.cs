/*
 * Carries the text and tag of a chosen DropDownButton menu item; the defaults are empty text and a
 * null tag.
 */
using System;

namespace SyvaBex.Common.UI.Controls
{
    public class DropDownButtonItemClickEventArgs : EventArgs
    {
        public string ItemText { get; set; }
        public object Tag { get; set; }

        public DropDownButtonItemClickEventArgs()
        {
            this.ItemText = "";
            this.Tag = null;
        }
    }
}
