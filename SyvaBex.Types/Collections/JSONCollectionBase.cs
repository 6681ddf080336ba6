/*
 * A collection of Obj items that writes itself as a JSON-style array of each item's ToJSON,
 * separated by commas; an empty collection gives "[]", and the TextWriter overload flushes after
 * each item.
 */
using System;
using System.IO;

namespace SyvaBex.Types.Collections
{
	public class JSONCollectionBase<T> : BindableCollection<T>
		where T: Obj
	{
		public JSONCollectionBase()
		{
		}

		public JSONCollectionBase(T[] items)
		:base(items)
		{
		}

		public string ToJSON()
		{
			string s = "[";

			foreach (T item in this) {
				s += item.ToJSON() + ",";
			}

			return s.TrimEnd(',') + "]";
		}

		public virtual void ToJSON(TextWriter writer)
		{
			writer.Write('[');
			for (int i=0; i<this.Count; i++)
			{
				T item = this[i];
				writer.Write(item.ToJSON());
				if (i<this.Count-1) {
					writer.Write(',');
				}
				writer.Flush();
			}

			writer.Write(']');
			writer.Flush();
		}
	}
}
