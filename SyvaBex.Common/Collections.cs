/*
 * Holds a list of DataObject items that Windows Forms data binding can read, sort and filter, and
 * raises ListChanged after edits so bound controls refresh. Edits go through the typed IList<T>
 * members, and the non-generic IList members cast with 'as' and forward to them. Setting Filter
 * copies the full list into savedData once and then replaces the visible list with the items that
 * match. While savedData exists, add, insert, set, remove and clear are applied to both lists, so
 * the full set stays in step. Clearing the filter copies savedData back and drops it, and sorting
 * reorders only the visible list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace SyvaBex.Common
{
	public abstract class DataObjectCollection<T>: DataObject, IList<T>, IBindingListView
		where T: DataObject
	{
		/// <summary>
		/// The visible items. While a filter is active this holds only the matches, and savedData
		/// holds the full set.
		/// </summary>
		private List<T> dataObjects = new List<T>();
		private string filter = "";
		/// <summary>
		/// Fixed at construction. When true, Insert, RemoveAt, Add, Clear, Remove and the indexer
		/// setter throw InvalidOperationException.
		/// </summary>
		private bool readOnly;

		public DataObjectCollection(bool readOnly)
		{
			this.readOnly = readOnly;
		}
		public DataObjectCollection(): this(false) {}
		public DataObjectCollection(T[] items, bool readOnly): this(readOnly)
		{
			// List.AddRange throws ArgumentNullException on a null array.
			dataObjects.AddRange(items);
		}
		public DataObjectCollection(T[] items): this(items, false) {}

		#region Collections

		public virtual int IndexOf(T item)
		{
			return dataObjects.IndexOf(item);
		}

		public virtual void Insert(int index, T item)
		{
			if(readOnly) throw new InvalidOperationException("The collection is read only");
			// Puts the item into the full set just before the visible item now at index, or at its
			// end when index equals Count, so the relative order matches the visible list. This
			// must run before the visible insert, while dataObjects[index] still names the old
			// neighbour.
			if(savedData != null) savedData.Insert(index < dataObjects.Count ? savedData.IndexOf(dataObjects[index]) : savedData.Count, item);
			dataObjects.Insert(index, item);
			FireInsert(index);
		}

		public virtual void RemoveAt(int index)
		{
			if(readOnly) throw new InvalidOperationException("The collection is read only");
			// The item is looked up before it leaves the visible list, because the index no longer
			// points to it afterwards.
			if(savedData != null) savedData.Remove(dataObjects[index]);
			dataObjects.RemoveAt(index);
			FireRemove(index);
		}

		public T this[int index]
		{
			get { return dataObjects[index]; }
			set
			{
				if(readOnly) throw new InvalidOperationException("The collection is read only");
				// Replaces the same object in the full set at its own position there, which
				// usually differs from index while a filter is active.
				if(savedData != null) savedData[savedData.IndexOf(dataObjects[index])] = value;
				dataObjects[index] = value;
				FireListChanged(ListChangedType.ItemChanged, index);
			}
		}

		public virtual void Add(T item)
		{
            if (readOnly) throw new InvalidOperationException("The collection is read only");
            if(savedData != null) savedData.Add(item);
            dataObjects.Add(item);
			FireAdd();
		}

		public virtual void Clear()
		{
			if(readOnly) throw new InvalidOperationException("The collection is read only");
			// Removes from the full set only the items that are currently visible, so hidden items
			// survive a Clear made under a filter. The predicate must run before dataObjects is
			// emptied.
			if(savedData != null) savedData.RemoveAll(dataObjects.Contains);
			dataObjects.Clear();
			// Reset with index 0 tells bound controls to reread the whole list.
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

		public virtual int Count { get { return dataObjects.Count; } }

		public virtual bool IsReadOnly
		{
			get { return readOnly; }
		}

		public virtual bool Remove(T item)
		{
			if(readOnly) throw new InvalidOperationException("The collection is read only");
			// The index is captured before removal so that the ItemDeleted event can report where
			// the item was.
			int index = dataObjects.IndexOf(item);
			bool ret = dataObjects.Remove(item);
			if(ret && savedData != null) savedData.Remove(item);
			FireRemove(index);
			return ret;
		}

		public IEnumerator<T> GetEnumerator()
		{
			return dataObjects.GetEnumerator();
		}

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return dataObjects.GetEnumerator();
		}

		#endregion

		#region IListSource Members

		public bool ContainsListCollection { get { return false; } }

		public IList GetList()
		{
			return this;
		}

		#endregion

		#region IList Members

		int IList.Add(object value)
		{
			// A value that is not a T becomes null through 'as'. The returned index assumes the
			// item went to the end.
			Add(value as T);
			return this.Count - 1;
		}

		void IList.Clear()
		{
			Clear();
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
			Insert(index, value as T);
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

		#region ICollection Members

		void System.Collections.ICollection.CopyTo(Array array, int index)
		{
			// The cast throws InvalidCastException unless the array's runtime type is T[] or an
			// array of a type derived from T.
			CopyTo((T[])array, index);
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


		public virtual DataObjectView View
		{
			get { return null; }
		}

		public T[] ToArray()
		{
			return dataObjects.ToArray();
		}

		/// <summary>
		/// Skips the readOnly check and raises no ListChanged event.
		/// </summary>
		public void AddRange(T[] items)
		{
			if(savedData != null) savedData.AddRange(items);
			dataObjects.AddRange(items);
		}

		protected virtual void Sort(PropertyDescriptor propDesc, ListSortDirection direction)
		{
			// Sorts the visible list in place with List.Sort, which is not stable, so items that
			// compare equal may change order.
			dataObjects.Sort(delegate(T t1, T t2)
				{
					object v1 = null;
					object v2 = null;
					int ret = 0;

					try
					{
						v1 = propDesc.GetValue(t1);
						v2 = propDesc.GetValue(t2);
						if(v1 == null && v2 == null) return 0;

						// In ascending order a null sorts before any value: null against a value
						// gives -1, and two nulls give 0.
						if(v1 == null && v2 != null) ret = -1;
						else if(v1 != null && v2 == null) ret = 1;
						else
						{
							// The invariant-culture Comparer compares strings without regard to
							// culture and otherwise uses IComparable on v1. Values of mismatched
							// types throw, and the catch turns that into 0.
							Comparer cmp = new Comparer(CultureInfo.InvariantCulture);
							ret = cmp.Compare(v1, v2);
						}
                        

						// Example: ascending 3 against 5 gives -1. Descending turns it into 1, so
						// 5 comes first.
						if(direction == ListSortDirection.Descending) ret *= -1;

						return ret;
					}
					catch(Exception)
					{
						// Any failure while reading or comparing values, including a getter that
						// throws, counts as equal instead of aborting the sort.
						return 0;
					}
				});
		}

		#region IBindingListView Members

		public void AddIndex(PropertyDescriptor property)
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

		bool isSorted;
		ListSortDirection direction;
		PropertyDescriptor sortProperty;

		/// <summary>
		/// Records the sort state for IBindingList readers, sorts the visible list and raises Reset
		/// so bound controls redraw every row.
		/// </summary>
		public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			sortProperty = property;
			this.direction = direction;
			isSorted = true;
			Sort(property, direction);
			FireListChanged(ListChangedType.Reset, 0);
		}

		public int Find(PropertyDescriptor property, object key)
		{
			throw new NotImplementedException("Find");
		}

		public bool IsSorted { get { return isSorted; } }

		public event ListChangedEventHandler ListChanged;

		public void RemoveIndex(PropertyDescriptor property)
		{
			throw new NotImplementedException("RemoveIndex");
		}

		public void RemoveSort()
		{
			// Only clears the flag. The list keeps its current order.
			isSorted = false;
		}

		public ListSortDirection SortDirection { get { return direction; } }

		public PropertyDescriptor SortProperty { get { return sortProperty; } }

		public bool SupportsChangeNotification { get { return true; } }

		public bool SupportsSearching { get { return false; } }

		public bool SupportsSorting { get { return true; } }

		#endregion


		#region IBindingListView Members

		/// <summary>
		/// The full, unfiltered item set. It is null whenever no non-empty filter is active.
		/// </summary>
		List<T> savedData;

		void SaveData()
		{
			// The snapshot is taken only on the first filter. A second filter is applied to the
			// same full set, not to the current matches, so filters replace each other instead of
			// narrowing.
			if(savedData != null) return;
			savedData = new List<T>(this.dataObjects);
		}

		void RestoreData()
		{
			if(savedData != null)
			{
				// The full set already holds items added or removed while the filter was active,
				// because those edits were mirrored into savedData. Its order is the full set's,
				// so a sort made while filtered is not kept.
				dataObjects.Clear();
				dataObjects.AddRange(savedData);
				savedData.Clear();
				savedData = null;
			}
		}

		/// <summary>
		/// A filter has the form Property op Value, split at the first '=', '&gt;' or '&lt;'. For
		/// example, "Size&gt;10" gives property Size, operator '&gt;' and value "10". A malformed
		/// filter, an unknown property or a failed conversion yields an empty list instead of an
		/// error.
		/// </summary>
		List<T> FilterData(string filter, List<T> data)
		{
			List<T> ret = new List<T>();

			try
			{
				int index = filter.IndexOfAny(new char[] {'=','>','<'});
				if(index < 0) throw new Exception();

				string propName = filter.Substring(0, index);
				string value = filter.Substring(index+1);
				char eq = filter[index];

				if(string.IsNullOrEmpty(value)) throw new Exception();

				PropertyDescriptor pd = FindProperty(propName);
				if(pd == null) throw new Exception();

				// String properties accept only '='. It means a case-insensitive prefix match, or
				// a Wildcard.CheckString match when the value contains '*'.
				if(pd.PropertyType == typeof(string) && eq != '=') throw new Exception();

				foreach(T obj in data)
				{
					object pv = pd.GetValue(obj);
					// An item whose property value is null never matches.
					if(pv == null) continue;

					if(pd.PropertyType == typeof(string))
					{
						if(value.Contains("*"))
						{
							if(Wildcard.CheckString(pv.ToString(), value))
								ret.Add(obj);
						}
						else if(pv.ToString().ToLower().StartsWith(value.ToLower()))
							ret.Add(obj);
					}
					else
					{
						if(pd.PropertyType == typeof(DateTime))
						{
							// The time of day is dropped, so '=' with a value that has no time
							// part matches any time on that day.
							pv = ((DateTime)pv).Date;
						}

						// The filter text is converted with the property type's TypeConverter in
						// invariant culture, so numbers use '.' as the decimal point. For example,
						// "Size<10" keeps the items whose Size compares below 10.
						TypeConverter tc = TypeDescriptor.GetConverter(pd.PropertyType);
						Comparer comp = new Comparer(CultureInfo.InvariantCulture);

						int c = comp.Compare(pv, tc.ConvertFromInvariantString(value));
						if(c == 0 && eq == '=')
							ret.Add(obj);
						else if(c < 0 && eq == '<')
							ret.Add(obj);
						else if(c > 0 && eq == '>')
							ret.Add(obj);
					}
				}

				return ret;
			}
			catch(Exception)
			{
				return new List<T>();
			}
		}

		private PropertyDescriptor FindProperty(string propName)
		{
			// Names are matched exactly and case-sensitively against T's own descriptors, so a
			// property that exists only on a subclass is not found.
			foreach(PropertyDescriptor desc in TypeDescriptor.GetProperties(typeof(T)))
			{
				if(desc.Name == propName)
					return desc;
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
			set
			{
				filter = value;
				// Order matters here. SaveData snapshots the full set before dataObjects is
				// replaced, and an empty value restores that set and drops the snapshot.
				SaveData();
				if(string.IsNullOrEmpty(filter))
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

		private void FireListChanged(ListChangedType type, int index)
		{
			// An exception from a handler is swallowed, so a failing bound control cannot abort
			// the edit that raised the event. Handlers later in the invocation list are then
			// skipped.
			if(ListChanged != null)
			{
				try
				{
				ListChanged(this, new ListChangedEventArgs(type, index));
			}
				catch(Exception)
				{
				}
			}
		}

		private void FireAdd()
		{
			// This must run after the item is appended, because it reports Count - 1 as the new
			// item's index.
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

		public void RemoveFilter()
		{
			// Has the same effect as setting Filter to empty, without taking a snapshot first.
			RestoreData();
			filter = "";
			FireListChanged(ListChangedType.Reset, 0);
		}

		public System.ComponentModel.ListSortDescriptionCollection SortDescriptions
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

	/// <summary>
	/// Both XML overrides are empty, so this collection reads and writes nothing.
	/// </summary>
	public class DataObjects<T>: DataObjectCollection<T>
		where T: DataObject
	{
		public DataObjects() : base(false) {}
		public DataObjects(T[] initialObjects) : base(initialObjects, false) {}

		public override void ReadFromXml(System.Xml.XmlElement e)
		{
		}

		public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
		{
		}
	}
}
