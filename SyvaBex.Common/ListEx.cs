/*
 * Keeps items in an inner list and exposes them to data binding, raising ListChanged after
 * single-item edits, Clear, ApplySort and filter changes. Filtering works by snapshot. Setting
 * Filter copies the full list into savedData once and then shows only the matching items. While a
 * filter is active, each edit goes to both lists, so removing the filter restores the full set
 * including those edits. Sorting reorders only the visible list. A read-only instance rejects
 * edits made through the IList<T> members with InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;

namespace SyvaBex.Common
{
    /// <summary>
    /// Lista avanzada soporta operaciones:
    ///     IBindingList: 
    ///         Del binding list sólo soporta ordenamiento
    ///         
    ///     IBindingListView:
    ///         Esta soporta ordenamiento (sorting) y filtrado
    ///         
    /// La notificacion de eventos se realiza de manera completa, a excepcion :
    /// de la operación por rangos AddRange (debido a la gran cantidad notificaciones)
    ///  
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ListEx<T>:MarshalByRefObject,IList<T>, IListSource, IBindingListView, IList where T:class
    {
        bool readOnly = false;
        /// <summary>
        /// The visible list: the full set, or the filtered subset while savedData holds the full
        /// set.
        /// </summary>
        private List<T> dataObjects = new List<T>();
        string filter = "";

        public ListEx(bool readOnly)
        {
            this.readOnly = readOnly;
        }

        public ListEx()
            : this(false)
        {
        }

        public ListEx(T[] items, bool readOnly)
            : this(readOnly)
        {
            this.dataObjects.AddRange(items);
        }

        public ListEx(T[] items)
            : this(items, false)
        {
        }

        #region IListSource Members

        public bool ContainsListCollection
        {
            get { return false; }
        }

        public System.Collections.IList GetList()
        {
            return this;
        }
        #endregion

        #region IList Members


        /// <summary>
        /// A value that is not a T becomes null through the as cast and is added as a null item.
        /// Returns Count - 1, the index Add appended at.
        /// </summary>
        int IList.Add(object value)
        {
            this.Add(value as T);
            return (Count - 1);
        }

        void IList.Clear()
        {
           this.Clear();
        }

        bool IList.Contains(object value)
        {
            return Contains(value as T);
        }

        int IList.IndexOf(object value)
        {
            return IndexOf(value as T);
        }

        void IList.Insert(int index, object value)
        {
            this.Insert(index, value as T);
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        bool IList.IsReadOnly
        {
            get { return readOnly; }
        }

        void IList.Remove(object value)
        {
            Remove(value as T);
        }

        void IList.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        /// <summary>
        /// The setter stores null when value is not a T.
        /// </summary>
        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = value as T;
            }
        }

        #endregion

        #region IList<T> Members

        public virtual int IndexOf(T item)
        {
            return dataObjects.IndexOf(item);
        }

        /// <summary>
        /// While filtered, the item is also put into savedData, just before the saved position of
        /// the visible item it now precedes, or at the end when index equals Count. Example:
        /// visible [B, D] over saved [A, B, C, D]; Insert(1, X) gives visible [B, X, D] and saved
        /// [A, B, C, X, D].
        /// </summary>
        public virtual void Insert(int index, T item)
        {
            if (readOnly)
                throw new InvalidOperationException("The collection is read only");
            if (savedData != null)
                savedData.Insert(index < dataObjects.Count ? savedData.IndexOf(dataObjects[index]) : savedData.Count, item);
            dataObjects.Insert(index, item);
            FireInsert(index);
        }

        /// <summary>
        /// savedData is updated before dataObjects, so dataObjects[index] still names the item. If
        /// the item appears more than once, its first occurrence is removed from savedData.
        /// </summary>
        public virtual void RemoveAt(int index)
        {
            if (readOnly)
                throw new InvalidOperationException("The collection is read only");
            if (savedData != null)
                savedData.Remove(dataObjects[index]);
            dataObjects.RemoveAt(index);
            FireRemove(index);
        }

        public T this[int index]
        {
            get
            {
                return dataObjects[index];
            }
            set
            {
                if (readOnly)
                    throw new InvalidOperationException("The collection is read only");
                if (savedData != null)
                    savedData[savedData.IndexOf(dataObjects[index])] = value;
                dataObjects[index] = value;
                FireListChanged(ListChangedType.ItemChanged, index);
            }
        }

        #endregion
        public T[] ToArray()
        {
            return dataObjects.ToArray();
        }
        #region ICollection<T> Members

        public virtual void Add(T item)
        {
            if (readOnly)
                throw new InvalidOperationException("The collection is read only");
            if (savedData != null)
                savedData.Add(item);
            dataObjects.Add(item);
            FireAdd();
        }

        public void AddRange(T[] items)
        {
            if (savedData != null)
                savedData.AddRange(items);
            dataObjects.AddRange(items);
        }

        public virtual void Clear()
        {
            if (readOnly)
                throw new InvalidOperationException("The collection is read only");
            // While filtered, only the currently visible items are removed from savedData; hidden
            // items stay and come back when the filter is removed. Example: saved [A, B, C] with
            // visible [B]; Clear leaves saved [A, C].
            if (savedData != null)
                savedData.RemoveAll(dataObjects.Contains);
            dataObjects.Clear();
            FireListChanged(ListChangedType.Reset, 0);
        }

        public virtual bool Contains(T item)
        {
            return dataObjects.Contains(item);
        }

        public virtual void CopyTo(T[] array, int arrayIndex)
        {
            dataObjects.CopyTo(array, arrayIndex);
        }

        public virtual int Count
        {
            get { return dataObjects.Count; }
        }

        public virtual bool IsReadOnly
        {
            get { return readOnly; }
            protected set { readOnly = value; }
        }

        public virtual bool Remove(T item)
        {
            if (readOnly)
                throw new InvalidOperationException("The collection is read only");
            // The index is read before removal, so the ItemDeleted notification names the position
            // the item had.
            int index = dataObjects.IndexOf(item);
            bool removed = dataObjects.Remove(item);
            if (removed && savedData != null)
                savedData.Remove(item);
            FireRemove(index);
            return removed;
        }

        #endregion
        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            return dataObjects.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return dataObjects.GetEnumerator();
        }

        #endregion


        #region ICollection Members

        void System.Collections.ICollection.CopyTo(Array array, int index)
        {
            // The cast needs a T[]; any other array type throws InvalidCastException.
            this.CopyTo((T[])array, index);
        }

        int System.Collections.ICollection.Count
        {
            get { return Count; }
        }

        bool System.Collections.ICollection.IsSynchronized
        {
            get { return true; }
        }

        object System.Collections.ICollection.SyncRoot
        {
            get { return null; }
        }

        #endregion

        #region View solo aplica a DataObject
        /// <summary>
        /// Devuelve informacion sobre la vista
        /// solo aplica a DataObject
        /// </summary>
        public virtual DataObjectView View
        {
            // The base list has no view; derived lists can override this.
            get {
                return null;
            }
        }
        #endregion

        #region BindingList implementation: solo un campo es válido para Sort

        /// <summary>
        /// Compares by property value with nulls first in ascending order: [3, null, 1] sorts to
        /// [null, 1, 3], and Descending negates each result to give [3, 1, null]. Non-null values
        /// go to the invariant-culture Comparer, which needs IComparable values. An exception
        /// during a comparison makes that pair equal. List.Sort is not stable, so equal items may
        /// swap.
        /// </summary>
        protected virtual void Sort(System.ComponentModel.PropertyDescriptor propDesc, System.ComponentModel.ListSortDirection direction)
        {
            this.dataObjects.Sort(delegate(T t1, T t2)
            {
                object o1 = null;
                object o2 = null;
                int result = 0;
                try
                {
                    o1 = propDesc.GetValue(t1);
                    o2 = propDesc.GetValue(t2);
                    if (o1 == null && o2 == null)
                        return 0;
                    else if (o1 == null && o2 != null)
                        result = -1;
                    else if (o1 != null && o2 == null)
                        result = 1;
                    else
                    {
                        Comparer c = new Comparer(System.Globalization.CultureInfo.InvariantCulture);
                        result = c.Compare(o1, o2);
                    }
                    if (direction == System.ComponentModel.ListSortDirection.Descending)
                    {
                        result *= -1;
                    }
                    return result;
                }
                catch
                {
                    return 0;
                }

            });
        }

        public void AddIndex(System.ComponentModel.PropertyDescriptor property)
        {
            throw new NotImplementedException("AddIndex");
        }

        public object AddNew()
        {
            throw new NotImplementedException("AddNew");
        }

        public bool AllowEdit
        {
            get { return true; }
        }

        public bool AllowNew
        {
            get { return true; }
        }

        public bool AllowRemove
        {
            get { return true; }
        }

        /// <summary>
        /// Records the settings reported by SortProperty, SortDirection and IsSorted, sorts the
        /// visible list in place, and raises Reset so bound controls reload every row. savedData
        /// keeps its own order, so removing a filter brings back the full set in its saved order.
        /// </summary>
        public void ApplySort(System.ComponentModel.PropertyDescriptor property, System.ComponentModel.ListSortDirection direction)
        {
            sortProperty = property;
            this.direction = direction;
            this.isSorted = true;
            this.Sort(property, direction);
            FireListChanged(ListChangedType.Reset, 0);
        }
        private ListSortDirection direction;
        private System.ComponentModel.PropertyDescriptor sortProperty;

        public int Find(System.ComponentModel.PropertyDescriptor property, object key)
        {
            throw new NotImplementedException("Find");
        }

        bool isSorted = false;

        public bool IsSorted
        {
            get { return isSorted; }
        }

        public event System.ComponentModel.ListChangedEventHandler ListChanged;

        public void RemoveIndex(System.ComponentModel.PropertyDescriptor property)
        {
            throw new NotImplementedException("RemoveIndex");
        }

        public void RemoveSort()
        {
            isSorted = false;
        }

        public ListSortDirection SortDirection
        {
            get { return direction; }
        }

        public System.ComponentModel.PropertyDescriptor SortProperty
        {
            get { return sortProperty; }
        }

        public bool SupportsChangeNotification
        {
            get { return true; }
        }

        public bool SupportsSearching
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return true; }
        }
        #endregion

        #region IBindingListView Members
        System.Collections.Generic.List<T> savedData = null;
        /// <summary>
        /// Takes a snapshot only when none exists. Switching from one filter to another therefore
        /// filters the full set again, not the current subset.
        /// </summary>
        private void SaveData()
        {
            if (savedData == null)
            {
                savedData = new System.Collections.Generic.List<T>(dataObjects);
            }
        }
        /// <summary>
        /// Makes the snapshot the visible list again and drops it, which ends filtering; does
        /// nothing when no filter is active.
        /// </summary>
        private void RestoreData()
        {
            if (savedData != null)
            {
                dataObjects.Clear();
                dataObjects.AddRange(savedData);
                savedData.Clear();
                savedData = null;
            }
        }
        /// <summary>
        /// Parses filter as a property name, one of '=', '&gt;' or '&lt;', and a value, splitting
        /// at the first of those characters: "Amount&gt;10" gives property Amount, operator '&gt;'
        /// and value "10". The result is empty, not an exception, for a missing operator, an empty
        /// value, an unknown property, '&lt;' or '&gt;' on a string property, or a value the
        /// property type cannot convert.
        /// </summary>
        private System.Collections.Generic.List<T> FilterData(string filter, System.Collections.Generic.List<T> data)
        {
            try
            {
                List<T> result = new List<T>();
                int pos = filter.IndexOfAny(new char[] { '=', '>', '<' });
                if (pos < 0)
                    throw new Exception();
                // No trimming is done, so spaces around the operator become part of the name or
                // the value.
                string propName = filter.Substring(0, pos);
                string sValue = filter.Substring(pos + 1);

                char op = filter[pos];

                if (string.IsNullOrEmpty(sValue))
                    throw new Exception();

                PropertyDescriptor desc = FindProperty(propName);
                if (desc == null)
                    throw new Exception();

                if (desc.PropertyType == typeof(string) && op != '=')
                    throw new Exception();

                foreach (T t in data)
                {
                    object value = desc.GetValue(t);
                    // Items whose property value is null never match.
                    if (value != null)
                    {
                        if (desc.PropertyType == typeof(String))
                        {
                            // For strings, a value containing '*' is matched by
                            // Wildcard.CheckString; otherwise a case-insensitive prefix match is
                            // used, so "Name=ab" keeps "Abc" and "ab" but not "cab".
                            if (sValue.Contains("*"))
                            {
                                if (Wildcard.CheckString(value.ToString(), sValue))
                                {
                                    result.Add(t);
                                }
                            }
                            else
                            {
                                if (value.ToString().ToLower().StartsWith(sValue.ToLower()))
                                {
                                    result.Add(t);
                                }
                            }
                        }
                        else
                        {
                            // Item dates are compared on their date part only. The filter text is
                            // converted with the property type's invariant-culture converter and
                            // compared with the invariant Comparer, so "Amount>10" keeps items
                            // whose Amount exceeds 10.
                            if (desc.PropertyType == typeof(DateTime))
                            {
                                value = ((DateTime)value).Date;
                            }
                            TypeConverter converter = TypeDescriptor.GetConverter(desc.PropertyType);
                            System.Collections.Comparer c = new Comparer(System.Globalization.CultureInfo.InvariantCulture);
                            int compareResult = c.Compare(value, converter.ConvertFromInvariantString(sValue));
                            if (compareResult == 0 && op == '=')
                            {
                                result.Add(t);
                            }
                            else if (compareResult < 0 && op == '<')
                            {
                                result.Add(t);
                            }
                            else if (compareResult > 0 && op == '>')
                            {
                                result.Add(t);
                            }
                        }
                    }
                }
                return result;
            }
            catch
            {
                return new List<T>();
            }
        }
        /// <summary>
        /// Matches the name exactly and case-sensitively against the properties TypeDescriptor
        /// reports for T, not for derived item types; returns null when nothing matches.
        /// </summary>
        private PropertyDescriptor FindProperty(string propName)
        {
            foreach (PropertyDescriptor desc in TypeDescriptor.GetProperties(typeof(T)))
            {
                if (desc.Name == propName)
                {
                    return desc;
                }
            }
            return null;

        }

        public void ApplySort(System.ComponentModel.ListSortDescriptionCollection sorts)
        {
            throw new NotImplementedException();
        }

        public string Filter
        {
            get
            {
                return filter;
            }
            // Setting the filter first ensures a snapshot exists. A null or empty value then
            // restores the full set; any other value shows the matches taken from the snapshot.
            // Reset is raised either way. An invalid filter shows no items while Filter keeps the
            // text.
            set
            {
                filter = value;
                SaveData();
                if (string.IsNullOrEmpty(filter))
                {
                    RestoreData();
                }
                else
                {
                    dataObjects = FilterData(filter, savedData);
                }
                FireListChanged(ListChangedType.Reset, 0);

            }
        }
        /// <summary>
        /// Handler exceptions are swallowed, so a failing subscriber cannot abort the list
        /// operation. Handlers after the failing one in the invocation list are skipped for that
        /// event.
        /// </summary>
        private void FireListChanged(System.ComponentModel.ListChangedType type, int index)
        {
            if (this.ListChanged != null)
            {
                try
                {
                    this.ListChanged(this, new ListChangedEventArgs(type, index));
                }
                catch
                {
                }
            }
        }
        private void FireAdd()
        {
            FireListChanged(ListChangedType.ItemAdded, Count - 1);
        }

        private void FireInsert(int index)
        {
            FireListChanged(ListChangedType.ItemAdded, index);
        }
        private void FireRemove(int index)
        {
            FireListChanged(ListChangedType.ItemDeleted, index);
        }

        /// <summary>
        /// Same outcome as setting Filter to an empty string.
        /// </summary>
        public void RemoveFilter()
        {
            RestoreData();
            filter = "";
            FireListChanged(ListChangedType.Reset, 0);
        }

        public ListSortDescriptionCollection SortDescriptions
        {
            get { throw new NotImplementedException(); }
        }

        public bool SupportsAdvancedSorting
        {
            get { return false; }
        }

        public bool SupportsFiltering
        {
            get { return true; }
        }
        #endregion

        
    }
}
