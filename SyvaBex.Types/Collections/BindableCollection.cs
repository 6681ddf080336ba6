/*
 * Wraps the CollectionBase<T> list so data-binding clients can add, edit, remove, sort and filter
 * items through IBindingListView, IList and IListSource. Each mutating override calls the base
 * member and then raises ListChanged with the affected index. Sorting and filtering rewrite the
 * underlying Items list and raise a Reset. Filtering keeps a snapshot of the unfiltered items in
 * savedData, which the first filter takes and which RemoveFilter or an empty filter puts back.
 * Sort, find and filter look up properties of T through TypeDescriptor by exact name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Text.RegularExpressions;


namespace SyvaBex.Types.Collections
{
	public class BindableCollection<T> : CollectionBase<T>, IListSource, IBindingListView where T : class
	{
		#region IBindListView Members
		/// <summary>
		/// Indexes are not kept, so a binding client that calls this gets NotSupportedException, as
		/// it does from RemoveIndex.
		/// </summary>
		public void AddIndex(PropertyDescriptor property)
		{
			throw new NotSupportedException();
		}

		public object AddNew()
		{
			return NewObject();
		}

		/// <summary>
		/// Edit, add and remove are each allowed exactly when the base collection is not read-only.
		/// </summary>
		public virtual bool AllowEdit
		{
			get
			{
				return !IsReadOnly;
			}
		}

		public virtual bool AllowNew
		{
			get
			{
				return !IsReadOnly;
			}
		}

		public virtual bool AllowRemove
		{
			get
			{
				return !IsReadOnly;
			}
		}

		/// <summary>
		/// Sort state reported through IsSorted, SortDirection and SortProperty; only ApplySort
		/// sets it.
		/// </summary>
		private bool isSorted;

		private ListSortDirection sortDirection;

		private PropertyDescriptor sortProperty;

		/// <summary>
		/// Records the sort, reorders Items in place and raises a Reset so bound views reload every
		/// row.
		/// </summary>
		public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			this.sortProperty = property;
			this.sortDirection = direction;
			this.isSorted = true;
			Sort(sortProperty, sortDirection);
			FireListChanged(ListChangedType.Reset);
		}

		/// <summary>
		/// A linear scan that compares with Equals on the boxed property value, so an int key does
		/// not match a long property. A null key matches the first item whose value is null, and no
		/// match gives -1.
		/// </summary>
		public virtual int Find(PropertyDescriptor property, object key)
		{
			if (property == null) throw new ArgumentNullException("property");

			for (int i=0; i<this.Count; i++)
			{
				object value = property.GetValue(this[i]);
				if (value != null)
				{
					if (value.Equals(key))
						return i;
				}
				else if (key == null)
					return i;
			}

			return -1;
		}

		/// <summary>
		/// A name that matches no property gives a null descriptor, and the other overload then
		/// throws ArgumentNullException.
		/// </summary>
		public int Find(string propertyName, object key)
		{
			return Find(this.FindProperty(propertyName), key);
		}

		public bool IsSorted 
		{
			get
			{ 
				return isSorted;
			}
		}

		private ListChangedEventHandler listChanged;

		public event ListChangedEventHandler ListChanged
		{
			add
			{
				this.listChanged += value;
			}
			remove
			{
				this.listChanged -= value;
			}
		}

		/// <summary>
		/// Exceptions from handlers are swallowed, so a failing subscriber cannot abort the change
		/// that raised the event. Handlers after the failing one in the invocation list are not
		/// called.
		/// </summary>
		protected virtual void OnListChanged(ListChangedEventArgs e)
		{
			try {
				 if (this.listChanged != null)
					this.listChanged(this, e);
			} catch {}
		}

		/// <summary>
		/// The shorter overloads fill missing indexes with -1, so FireListChanged(Reset) builds
		/// arguments (Reset, -1, -1).
		/// </summary>
		private void FireListChanged(ListChangedType type, int newIndex, int oldIndex)
		{
			ListChangedEventArgs e = new ListChangedEventArgs(type, newIndex, oldIndex);
			OnListChanged(e);
		}

		private void FireListChanged(ListChangedType type, int index)
		{
			FireListChanged(type, index, -1);
		}

		private void FireListChanged(ListChangedType type)
		{
			FireListChanged(type, -1);
		}

		public void RemoveIndex(PropertyDescriptor property)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Clears only the flag; the items keep their sorted order.
		/// </summary>
		public void RemoveSort()
		{
			this.isSorted = false;
		}

		public ListSortDirection SortDirection
		{
			get
			{ 
				return sortDirection;
			}
		}

		public PropertyDescriptor SortProperty
		{
			get
			{ 
				return sortProperty; 
			}
		}

		public bool SupportsChangeNotification
		{
			get
			{
				return true;
			}
		}

		public bool SupportsSearching
		{
			get
			{
				return false;
			}
		}

		public bool SupportsSorting
		{
			get
			{
				return true;
			}
		}

		#endregion

		/// <summary>
		/// Nulls come before any value, and other values go through Comparer with invariant-culture
		/// rules. Ascending sorts null, 3, 1 into null, 1, 3, and descending gives 3, 1, null. Any
		/// exception, such as two values that are not IComparable, makes that pair compare equal.
		/// List.Sort is not stable, so equal items may change places.
		/// </summary>
		protected virtual void Sort(PropertyDescriptor propDesc,  ListSortDirection direction)
		{
			Items.Sort(
				delegate(T t1, T t2)
				{
					object v1 = null;
					object v2 = null;
					int r = 0;

					try
					{
						v1 = propDesc.GetValue(t1);
						v2 = propDesc.GetValue(t2);

						if (v1 == null && v2 == null)
							return 0;

						if (v1 == null && v2 != null)
							r = -1;
						else if (v1 != null && v2 == null)
							r = 1;
						else
						{
							IComparer comp = new Comparer(System.Globalization.CultureInfo.InvariantCulture);
							r = comp.Compare(v1, v2);
						}

						// The flip comes after the null checks, so in descending order nulls end
						// up last.
						if (direction == ListSortDirection.Descending)
							r *= -1;

						return r;
					}
					catch
					{
						return 0;
					}
				}
			);
		}


		#region IBindingListView Members


		/// <summary>
		/// Multi-column sorting is not offered, which matches SupportsAdvancedSorting returning
		/// false.
		/// </summary>
		public void ApplySort(ListSortDescriptionCollection sorts)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The unfiltered snapshot is taken on the first filter only, so a second filter runs
		/// against the original items and not against the already filtered list. An empty filter
		/// restores the snapshot. Any other text replaces Items with the matches, and the list is
		/// empty if the text cannot be parsed.
		/// </summary>
		public string Filter
		{
			get
			{
				return filter;
			}
			set
			{
				filter = value;
				SaveData();

				if (string.IsNullOrEmpty(filter))
					RestoreData();
				else
					ReplaceData(FilterData(filter, savedData));

				FireListChanged(ListChangedType.Reset);
			}
		}

		string filter = "";

		/// <summary>
		/// When no filter was applied, Items is left as it is, but a Reset is still raised.
		/// </summary>
		public void RemoveFilter()
		{
			RestoreData();

			this.filter = "";
			FireListChanged(ListChangedType.Reset);
		}

		public ListSortDescriptionCollection SortDescriptions
		{
			get { throw new NotSupportedException(); }
		}

		public bool SupportsAdvancedSorting
		{
			get { return false; }
		}

		public bool SupportsFiltering
		{
			get { return true; }
		}

		/// <summary>
		/// Unfiltered items kept while a filter is active; null means no filter is in effect.
		/// </summary>
		List<T> savedData;

		private void SaveData()
		{
			if (savedData != null) return;

			savedData = new List<T>(this.Items);
		}

		/// <summary>
		/// Items added or removed while a filter is active are not in savedData, so restoring
		/// returns exactly the snapshot taken before filtering.
		/// </summary>
		private void RestoreData()
		{
			if (savedData != null) {
				this.Items.Clear();
				this.Items.AddRange(savedData);

				// Nulling marks that no filter is active, so the next filter takes a fresh
				// snapshot.
				savedData.Clear();
				savedData = null;
			}
		}

		private void ReplaceData(List<T> with)
		{
			this.Items.Clear();
			this.Items.AddRange(with);
		}

		/// <summary>
		/// A Regex built from a shell-style pattern in which * matches any run of characters and ?
		/// matches one character; the pattern must match the whole string.
		/// </summary>
		class Wildcard : Regex
		{
			public Wildcard(string pattern)
				: base(WildcardToRegex(pattern))
			{
			}

			public Wildcard(string pattern, RegexOptions options)
				: base(WildcardToRegex(pattern), options)
			{
			}

			private static string WildcardToRegex(string pattern)
			{
				// Escape turns * and ? into \* and \?, which are then swapped for .* and . so that
				// "ab*" becomes "^ab.*$".
				return "^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$";
			}

			/// <summary>
			/// A lone "*" matches any non-empty string, and "^*" matches the empty string. Other
			/// patterns containing * go through a case-insensitive regex, and the rest are compared
			/// whole, ignoring case.
			/// </summary>
			public static bool CheckString(string str, string value)
			{
				if (value == "*" && str != "")
					return true;

				if (value == "^*" && str == "")
					return true;

				if (value.IndexOf('*') >= 0)
				{
					Wildcard w = new Wildcard(value, RegexOptions.IgnoreCase);
					return w.IsMatch(str);
				}

				return str.ToLower() == value.ToLower();
			}
		}

		/// <summary>
		/// Parses "Property&lt;op&gt;value", where op is the first =, &gt; or &lt; in the text.
		/// "Name=ab" keeps items whose Name starts with "ab", ignoring case. "Amount&gt;10"
		/// converts "10" from invariant text to the property type and keeps items that compare
		/// greater. String properties accept only =, and a * switches them to wildcard matching.
		/// Nothing is trimmed, so a space before the operator makes the property lookup fail. Null
		/// values never match. Any parse, lookup or conversion failure gives an empty list.
		/// </summary>
		private List<T> FilterData(string filter, List<T> data)
		{
			List<T> l = new List<T>();

			try
			{
				int index = filter.IndexOfAny(new char[] { '=', '>', '<' });
				if (index < 0)
					throw new Exception();

				string prop = filter.Substring(0, index);
				string value = filter.Substring(index + 1);

				char op = filter[index];

				if (string.IsNullOrEmpty(value))
					throw new Exception();

				PropertyDescriptor pd = this.FindProperty(prop);
				if (pd == null)
					throw new Exception();

				if (pd.PropertyType == typeof(string) && op != '=')
					throw new Exception();

				foreach (T t in data)
				{
					object itemValue = pd.GetValue(t);
					if (itemValue != null)
					{
						if (pd.PropertyType == typeof(string))
						{
							if (value.Contains("*"))
							{
								if (Wildcard.CheckString(itemValue.ToString(), value))
									l.Add(t);
							}
							else if (itemValue.ToString().ToLower().StartsWith(value.ToLower()))
							{
								l.Add(t);
							}
						}
						else
						{
							// Cutting the time off lets "=" with a date-only value match any time
							// on that day.
							if (pd.PropertyType == typeof(DateTime))
								itemValue = ((DateTime)itemValue).Date;

							TypeConverter converter = TypeDescriptor.GetConverter(pd.PropertyType);
							IComparer comparer = new Comparer(System.Globalization.CultureInfo.InvariantCulture);
							int r = comparer.Compare(itemValue, converter.ConvertFromInvariantString(value));

							if (r == 0 && op == '=')
								l.Add(t);
							else if (r < 0 && op == '<')
								l.Add(t);
							else if (r > 0 && op == '>')
								l.Add(t);
						}
					}
				}
			}
			catch { 
				l = new List<T>(); 
			}

			return l;
		}

		/// <summary>
		/// Exact, case-sensitive match against the properties of T; null when none matches.
		/// </summary>
		private PropertyDescriptor FindProperty(string propName)
		{ 
			foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(typeof(T)))
			{
				if (pd.Name == propName)
					return pd;
			}

			return null;
		}

		#endregion


		#region IList Members

		/// <summary>
		/// The IList members turn a value that is not a T into null with as before calling the
		/// typed member. This one returns Count - 1, the same index the Add override puts in its
		/// event.
		/// </summary>
		int IList.Add(object value)
		{
			Add(value as T);
			return Count - 1;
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
			get 
			{
				return false; 
			}
		}

		bool IList.IsReadOnly
		{
			get
			{
				return IsReadOnly;
			}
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
				this[index] = (value as T);
			}
		}

		#endregion

		#region ICollection Members

		/// <summary>
		/// The array must be a T[], or the cast throws InvalidCastException.
		/// </summary>
		void ICollection.CopyTo(Array array, int index)
		{
			CopyTo((T[])array, index);
		}

		int ICollection.Count
		{
			get 
			{
				return Count; 
			}
		}

		bool ICollection.IsSynchronized
		{
			get 
			{
				return false;
			}
		}

		object ICollection.SyncRoot
		{
			get 
			{
				return null;
			}
		}
		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion

		#region IListSource Members
		bool IListSource.ContainsListCollection
		{
			get 
			{ 
				return false; 
			}
		}

		/// <summary>
		/// Binding sources use the collection itself as the list.
		/// </summary>
		IList IListSource.GetList()
		{
			return this;
		}

		#endregion


		public BindableCollection()
		{

		}

		public BindableCollection(T[] items)
			: base(items)
		{
		}



		/// <summary>
		/// For a list of 3, the base call makes Count 4, and the event reports ItemAdded at index
		/// 3.
		/// </summary>
		public override void Add(T item)
		{
			base.Add(item);
			FireListChanged(ListChangedType.ItemAdded, Count-1);
		}

		public override void Insert(int index, T item)
		{
			base.Insert(index, item);
			FireListChanged(ListChangedType.ItemAdded, index);
		}

		/// <summary>
		/// The index is taken before removal because the event needs the position the item held. No
		/// event is raised when the item is absent or the base call returns false.
		/// </summary>
		public override bool Remove(T item)
		{
			int i = base.IndexOf(item);
			if (i >= 0) {
				bool r = base.Remove(item);
				if (r)
				{
					FireListChanged(ListChangedType.ItemDeleted, i);
				}

				return r;
			}

			return false;
		}

		public override void RemoveAt(int index)
		{
			base.RemoveAt(index);
			FireListChanged(ListChangedType.ItemDeleted, index);
		}

		/// <summary>
		/// Clear reports one Reset rather than a delete for each item.
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			FireListChanged(ListChangedType.Reset);
		}

		public override T this[int index]
		{
			get
			{
				return base[index];
			}
			set
			{
				base[index] = value;
				FireListChanged(ListChangedType.ItemChanged, index);
			}
		}
	
	}
}
