/*
 * Keeps the thumbnails of a ThumbnailViewControl and mirrors membership in the control's Flow
 * panel. Adding puts the thumbnail's control into the panel with the view's context menu, while
 * removing or clearing takes controls out and drops their images. Insert and RemoveAt by index are
 * not supported, and there are also queries and bulk changes over checked and selected state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace SyvaBex.Common.UI.Controls
{
	public class ThumbnailCollection: DataObjects<Thumbnail>
	{
		internal ThumbnailCollection(ThumbnailViewControl view)
		{
			this.view = view;
		}
		public ThumbnailViewControl ThumbnailViewControl { get { return view; } }

		ThumbnailViewControl view;

		public override void Add(Thumbnail item)
		{
			base.Add(item);
			// Remove checks this back-reference to tell whether the item belongs to a collection.
			item.Collection = this;
            item.Control.ContextMenuStrip = ThumbnailViewControl.ContextMenuStrip;
			ThumbnailViewControl.Flow.Controls.Add(item.Control);
		}

		public override bool Remove(Thumbnail item)
		{
			// An item that was never added, or was already removed, has no Collection and is
			// ignored.
			if(item.Collection == null) return false;

			ThumbnailViewControl.Flow.SuspendLayout();
			try
			{
				ThumbnailViewControl.Flow.Controls.Remove(item.Control);
			}
			catch { }
			finally
			{
				ThumbnailViewControl.Flow.ResumeLayout(true);
			}

			// Image and Collection are reset before the base removal, so a second Remove of the
			// same item returns false at the first check.
			item.Image = null;
			item.Collection = null;

			return base.Remove(item);
		}

		public override void Insert(int index, Thumbnail item)
		{
			throw new NotImplementedException();
		}

		public override void RemoveAt(int index)
		{
			throw new NotImplementedException();
		}

		public override void Clear()
		{
			// Images are dropped while the items can still be enumerated. base.Clear then empties
			// the list and raises Reset before the panel is emptied.
			foreach(Thumbnail tn in this)
				tn.Image = null;
			base.Clear();

			ThumbnailViewControl.Flow.SuspendLayout();
			try
			{
				ThumbnailViewControl.Flow.Controls.Clear();
				// The scroll extent and position are reset so that an empty panel does not keep
				// the old scroll range.
				ThumbnailViewControl.Flow.AutoScrollMinSize = Size.Empty;
				ThumbnailViewControl.Flow.AutoScrollPosition = Point.Empty;
			}
			finally
			{
				ThumbnailViewControl.Flow.ResumeLayout(true);
			}
		}

		public Thumbnail[] GetCheckedThumbnails()
		{
			List<Thumbnail> list = new List<Thumbnail>();
			
			foreach(Thumbnail tn in this)
			{
				if(tn.Checked)
					list.Add(tn);
			}

			return list.ToArray();
		}

		public Thumbnail Selected
		{
			get
			{
				foreach(Thumbnail tn in this)
				{
					if(tn.Selected)
						return tn;
				}

				return null;
			}
			set
			{
				// Only sets Selected on the matching item and does not deselect the others. A null
				// value or an item outside the collection changes nothing.
				foreach(Thumbnail tn in this)
				{
                    if (tn == value)
						tn.Selected = true;
				}
			}
		}

		public void CheckAll(bool check)
		{
			foreach(Thumbnail tn in this)
				tn.Checked = check;
		}

		public bool AreCheckedThumbnails()
		{
			foreach(Thumbnail tn in this)
				if(tn.Checked) return true;
			return false;
		}
	}
}
