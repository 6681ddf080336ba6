/*
 * Extends DataGridView with columns built from a DataObjectView, data binding through a
 * BindingSource, row reordering and dragging of the selected rows. Init(view) creates the columns;
 * the Init<T> overloads and SetObjects then put a new BindingSource into DataSource. Every other
 * member works through the BindingSource property, which is null unless DataSource holds a
 * BindingSource. Ctrl+Up and Ctrl+Down call MoveUp and MoveDown, and dragging with the left button
 * starts a drag of GetSelectedObjects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SyvaBex.Common.UI.Controls
{
    public class BasicDataGridView : DataGridView
    {

        public BasicDataGridView()
        {
            // Whole rows are selected, which SelectedRows, and through it GetSelectedObjects and
            // the drag, depend on.
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            this.RowHeadersWidth = 15;
            this.BackgroundColor = Color.WhiteSmoke;

            this.RowHeadersVisible = false;
            this.AllowUserToOrderColumns = false;
            this.AllowUserToResizeRows = false;
            this.AllowUserToResizeColumns = true;
        }





        /// <summary>
        /// Drag state: set on a left-button press over a row, and cleared when the drag starts or
        /// the button is released; -1 means no press is recorded.
        /// </summary>
        private bool mouseDown;
        private int xDrag = -1;
        private int yDrag = -1;
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            HitTestInfo info = this.HitTest(e.X, e.Y);
            // Presses on the column header or on empty space (RowIndex below 0) never arm a drag.
            if (info.RowIndex < 0)
            {
                return;
            }

            if (e.Button == MouseButtons.Left && SelectedRows.Count > 0)
            {
                this.xDrag = e.X;
                this.yDrag = e.Y;
                this.mouseDown = true;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.mouseDown)
            {
                // A move of more than 2 pixels on either axis from the press starts the drag.
                if (Math.Abs(e.X - this.xDrag) > 2 || Math.Abs(e.Y - this.yDrag) > 2)
                {
                    // The state is cleared before DoDragDrop, which does not return until the drag
                    // ends, so no second drag starts; base handling is skipped for this move.
                    this.xDrag = this.yDrag = -1;
                    this.mouseDown = false;
                    // The data is the DataObject[] from GetSelectedObjects, offered with the Link
                    // effect only.
                    this.DoDragDrop(GetSelectedObjects(), DragDropEffects.Link);
                    return;
                }
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this.mouseDown = false;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Control)
            {
                // Ctrl+Up and Ctrl+Down reorder the current item, and the key press is suppressed
                // so the grid does not also move the current cell. When the move is not possible,
                // the key goes to the base handler as normal navigation.
                if (e.KeyCode == Keys.Up)
                {
                    if (CanMoveUp)
                    {
                        MoveUp();
                        e.SuppressKeyPress = true;
                        return;
                    }
                }
                else if (e.KeyCode == Keys.Down)
                {
                    if (CanMoveDown)
                    {
                        MoveDown();
                        e.SuppressKeyPress = true;
                        return;
                    }
                }
            }
            base.OnKeyDown(e);
        }

        public void ClearObjects()
        {
            // The old BindingSource is detached and disposed; a caller-supplied collection bound
            // to it keeps its items.
            if (this.BindingSource != null)
            {
                this.BindingSource.DataSource = null;
                this.BindingSource.Dispose();
            }
            this.DataSource = null;
        }

        public void Init(DataObjectView view)
        {
            // DataSource is cleared first, so the grid is unbound while its columns are rebuilt.
            this.DataSource = null;
            this.Columns.Clear();

            DataObjectViewColumn[] columns = view.GetColumns();

            for (int i = 0; i < columns.Length; i++)
            {
                DataGridViewColumn column = null;

                switch (columns[i].Type)
                {
                    case PropertyType.Text:
                        {
                            var c = new DataGridViewTextBoxColumn();
                            c.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                            c.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                            c.ValueType = typeof(string);
                            column = c;
                        }
                        break;
                    case PropertyType.Numeric:
                        {
                            var c = new DataGridViewTextBoxColumn();
                            c.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                            c.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;

                            // "N2" shows two decimals with group separators in the current
                            // culture, e.g. 1234.5 as 1,234.50 under an English culture.
                            c.DefaultCellStyle.Format = "N2";

                            c.ValueType = typeof(decimal);
                            column = c;
                        }
                        break;
                    case PropertyType.Date:
                        {
                            var c = new DataGridViewTextBoxColumn();
                            c.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                            c.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                            // In a custom format, '/' is replaced by the culture's date separator,
                            // so this shows year, month and day in that order with that separator.
                            c.DefaultCellStyle.Format = "yyyy/MM/dd";
                            c.ValueType = typeof(DateTime);
                            column = c;
                        }
                        break;
                    case PropertyType.YesNo:
                        {
                            var c = new DataGridViewCheckBoxColumn();
                            c.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                            c.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                            c.ValueType = typeof(bool);
                            column = c;
                        }
                        break;
                    default:
                        // A type outside the four handled ones gets a plain text column of objects.
                        column = new DataGridViewTextBoxColumn();
                        column.ValueType = typeof(object);
                        break;
                }

                column.Resizable = DataGridViewTriState.True;
                column.Name = columns[i].Name;
                column.HeaderText = columns[i].HeaderText;
                // A width of -1 keeps the grid's default column width.
                if (columns[i].Width != -1)
                {
                    column.Width = columns[i].Width;
                }
                column.Visible = columns[i].Visible;
                // Binding looks up each cell value by this name, so a view column name must match
                // a property of the bound objects.
                column.DataPropertyName = column.Name;

                // With FitColumns set, only the last column fills the remaining width.
                if (i == columns.Length - 1 && view.FitColumns)
                {
                    column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                }

                this.Columns.Add(column);
            }



            // The header font is switched to bold on each call, derived from the current header
            // font.
            this.ColumnHeadersDefaultCellStyle.Font = new Font(this.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold);
        }

        public void Init<T>(DataObjectView view, T[] initialObjects) where T : DataObject
        {
            this.Init(view);
            this.ClearObjects();
            var dataObjects = new DataObjects<T>(initialObjects);
            var source = new BindingSource();
            source.DataSource = dataObjects;
            // AutoGenerateColumns is turned off before DataSource is set, so only the columns from
            // the view appear.
            this.AutoGenerateColumns = false;
            this.DataSource = source;
        }

        public void Init<T>(DataObjectView view, DataObjectCollection<T> dataObjects) where T : DataObject
        {
            this.Init(view);
            this.ClearObjects();
            var source = new BindingSource();
            source.DataSource = dataObjects;
            this.AutoGenerateColumns = false;
            this.DataSource = source;
        }

        public void Init<T>(IDbDataObjectManager<T> dataObjectManager) where T: DbDataObject, new()
        {
            this.Init(dataObjectManager.View);
            this.ClearObjects();
            var source = new BindingSource();
            source.DataSource = new DataObjects<T>(dataObjectManager.Select());
            this.AutoGenerateColumns = false;
            this.DataSource = source;
        }

        public void SetObjects<T>(T[] objects) where T : DataObject
        {
            this.ClearObjects();
            var source = new BindingSource();
            source.DataSource = new DataObjects<T>(objects);
            this.AutoGenerateColumns = false;
            this.DataSource = source;
        }

        public void SetObjects(object[] objects)
        {
            this.ClearObjects();
            var source = new BindingSource();
            // The array is copied into a List<object>, so later changes to the array are not seen,
            // while Add and Remove change the list. GetSelectedObjects and GetAllObjects return
            // null entries for items that are not DataObjects.
            source.DataSource = new List<object>(objects);
            this.AutoGenerateColumns = false;
            this.DataSource = source;
        }

        public void SetObjects<T>(DataObjectCollection<T> dataObjects) where T : DataObject
        {
            this.ClearObjects();
            var source = new BindingSource();
            source.DataSource = dataObjects;
            this.AutoGenerateColumns = false;
            this.DataSource = source;
        }

        /// <summary>
        /// Add, Remove, RemoveCurrent, RefreshCurrentItem and RefreshItems use this without a null
        /// check, so they need a bound grid.
        /// </summary>
        public virtual BindingSource BindingSource
        {
            get
            {
                return this.DataSource as BindingSource;
            }
        }

        public virtual void Add(DataObject dataObject)
        {
            this.BindingSource.Add(dataObject);
        }

        public virtual void Add(DataObject dataObject, bool select)
        {
            this.Add(dataObject);
            if (select)
            {
                // The new item becomes the current one.
                this.BindingSource.Position = this.BindingSource.IndexOf(dataObject);
            }
        }

        public virtual void Remove(DataObject dataObject)
        {
            this.BindingSource.Remove(dataObject);
        }

        public virtual void RemoveCurrent()
        {
            this.BindingSource.RemoveCurrent();
        }





        public virtual DataObject[] GetSelectedObjects()
        {
            var objList = new List<DataObject>();
            foreach (DataGridViewRow row in this.SelectedRows)
            {
                // The order follows the SelectedRows collection; an item that is not a DataObject
                // adds null.
                objList.Add(row.DataBoundItem as DataObject);
            }
            return objList.ToArray();
        }

        public virtual DataObject GetSelectedObject()
        {
            if (this.BindingSource == null)
            {
                return null;
            }
            // Current is the item at BindingSource.Position, which can differ from a multi-row
            // selection; the result is null when that item is not a DataObject or the list is
            // empty.
            return this.BindingSource.Current as DataObject;
        }

        public virtual object GetSelectedObj()
        {
            if (this.BindingSource == null)
            {
                return null;
            }
            return this.BindingSource.Current;
        }

        /// <summary>
        /// Replaces the item at the current position in the underlying list and repaints that row;
        /// a DataSource that is not an IList is left unchanged.
        /// </summary>
        public virtual void RefreshCurrentItem(object dataObject)
        {
            if (this.BindingSource.DataSource is System.Collections.IList)
            {
                ((System.Collections.IList)this.BindingSource.DataSource)[this.BindingSource.Position] = dataObject;
                this.BindingSource.ResetCurrentItem();
            }
        }

        /// <summary>
        /// Same steps as the object overload; this one is picked for DataObject arguments.
        /// </summary>
        public virtual void RefreshCurrentItem(DataObject dataObject)
        {
            if (this.BindingSource.DataSource is System.Collections.IList)
            {
                ((System.Collections.IList)this.BindingSource.DataSource)[this.BindingSource.Position] = dataObject;
                this.BindingSource.ResetCurrentItem();
            }
        }

        public virtual DataObject[] GetAllObjects()
        {
            var list = new List<DataObject>();
            // Walks the grid's rows rather than the list, so a row with no DataObject behind it,
            // such as the new-row placeholder when users may add rows, adds null.
            foreach (DataGridViewRow row in this.Rows)
            {
                list.Add(row.DataBoundItem as DataObject);
            }
            return list.ToArray();
        }

        public virtual void RefreshItems(DataObject[] items)
        {
            foreach (DataObject item in items)
            {
                // ResetItem repaints the row at each item's index in the list.
                this.BindingSource.ResetItem(this.BindingSource.IndexOf(item));
            }
        }

        public virtual void EnableSort(bool enabled)
        {
            foreach (DataGridViewColumn column in this.Columns)
            {
                // A column that rejects the sort mode is skipped and the loop goes on with the
                // rest.
                try
                {
                    column.SortMode = enabled ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
                }
                catch
                {
                }
            }
        }

        public virtual bool CanMoveUp
        {
            get
            {
                // Position is -1 on an empty list, so both checks fail there; e.g. with 3 items,
                // position 0 can only move down and position 2 only up.
                return this.BindingSource != null && this.BindingSource.Position > 0;
            }
        }

        public virtual bool CanMoveDown
        {
            get
            {
                return this.BindingSource != null && this.BindingSource.Position < this.BindingSource.Count - 1;
            }
        }

        public virtual void MoveUp()
        {
            if (!this.CanMoveUp)
            {
                return;
            }
            // The item is removed and inserted one place higher, then Position is set so the moved
            // item stays current: at position 2 the item goes to index 1 and Position becomes 1.
            int pos = this.BindingSource.Position;
            object objtmp = this.BindingSource[pos];
            this.BindingSource.RemoveAt(pos);
            this.BindingSource.Insert(pos - 1, objtmp);
            this.BindingSource.Position = pos - 1;
        }

        public virtual void MoveDown()
        {
            if (!this.CanMoveDown)
            {
                return;
            }
            // Mirror of MoveUp: at position 0 of 3 items, the item goes to index 1 and Position
            // becomes 1.
            int pos = this.BindingSource.Position;
            object objtmp = this.BindingSource[pos];
            this.BindingSource.RemoveAt(pos);
            this.BindingSource.Insert(pos + 1, objtmp);
            this.BindingSource.Position = pos + 1;
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // BasicDataGridView
            // 
            this.BackgroundColor = System.Drawing.SystemColors.Control;
            this.GridColor = System.Drawing.SystemColors.ControlLight;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
