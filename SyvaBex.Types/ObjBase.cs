/*
 * Gives data objects one read/write path: ObjBase routes binary serialization, XML and JSON
 * through the abstract ReadFrom and WriteTo. Obj implements those two by walking the properties
 * marked with DataFieldAttribute, using the attribute's DataColumn as the key when one is given
 * and the property name otherwise. The marked properties of each type are found once and cached in
 * a shared static dictionary. Equality rests on ID: objects with a non-zero ID compare by it, and
 * the others by the base hash code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace SyvaBex.Types
{
	[Serializable]
	public abstract class ObjBase : MarshalByRefObject, System.Runtime.Serialization.ISerializable
	{
		public abstract void ReadFrom(IObjectReaderWriter reader);
		public abstract void WriteTo(IObjectReaderWriter writer);

		#region ISerializable Members

		/// <summary>
		/// Deserialization constructor; it calls the virtual ReadFrom before the body of any
		/// derived constructor has run.
		/// </summary>
		protected ObjBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			ReadFrom(ObjectReaderWriter.CreateSerializationReader(info));
		}

		protected ObjBase()
		{

		}

		/// <summary>
		/// Mirrors the constructor above by handing the SerializationInfo to WriteTo through a
		/// wrapping writer.
		/// </summary>
		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			WriteTo(ObjectReaderWriter.CreateSerializationWriter(info));
		}
		#endregion

		#region xml read/write
		public virtual void ReadFromXml(XmlElement el)
		{
			ObjectReaderWriter r = ObjectReaderWriter.CreateXmlReader(el);
			ReadFrom(r);
		}

		/// <summary>
		/// When writeElement is true, the fields are wrapped in an element named after TypeName;
		/// when it is false, no element name is passed.
		/// </summary>
		public virtual void WriteToXml(XmlWriter writer, bool writeElement)
		{
			using (ObjectReaderWriter w = ObjectReaderWriter.CreateXmlWriter(writer, writeElement ? this.TypeName : null))
			{
				WriteTo(w);
			}
		}
		#endregion

		/// <summary>
		/// Short type name without namespace; e.g. "SyvaBex.Types.Obj" gives "Obj".
		/// </summary>
		public virtual string TypeName
		{
			get
			{
				string type = this.GetType().FullName;
				// A nested type's FullName uses '+', so "Ns.Outer+Inner" gives "Outer+Inner".
				int di = type.LastIndexOf('.');
				if (di > 0) type = type.Substring(di + 1);

				return type;
			}
		}

		/// <summary>
		/// Zero means no identity; Equals and GetHashCode then fall back to the object's own hash
		/// code.
		/// </summary>
		public virtual int ID
		{
			get
			{
				return 0;
			}
		}
		/// <summary>
		/// Two objects are equal when their hash codes match, so instances of two different types
		/// that both return ID 7 compare equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			ObjBase o = obj as ObjBase;
			return (o != null && this.GetHashCode() == o.GetHashCode());
		}

		public override int GetHashCode()
		{
			return ID == 0 ? base.GetHashCode() : ID;
		}

		public string ToXml()
		{
			StringBuilder sb = new StringBuilder();
			XmlWriter wr = ObjectReaderWriter.CreateXmlWriter(sb, true);
			this.WriteToXml(wr, true);
			return sb.ToString();
		}

		/// <summary>
		/// Null or empty input leaves the object unchanged. Malformed XML or a read failure is
		/// swallowed, so fields read before a failure can keep their new values.
		/// </summary>
		public void FromXml(string xml)
		{

			if (string.IsNullOrEmpty(xml))
				return;

			try
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver, external resources referenced by the text are not fetched.
				doc.XmlResolver = null;
				doc.LoadXml(xml);

				ReadFromXml(doc.DocumentElement);
			}
			catch { }
		}

		/// <summary>
		/// Builds an object literal from the data-field properties, such as
		/// {Name:'abc',Count:3,Active:true}. Names are left unquoted, strings go in single quotes
		/// as given, and other values use lower-cased ToString. A null string gives '' and any
		/// other null gives null. A property whose getter throws is left out.
		/// </summary>
		public virtual string ToJSON()
		{
			string s = "{";
			foreach (System.ComponentModel.PropertyDescriptor prop in Obj.GetDataFieldPropertyDescriptors(this.GetType())) {

				bool isString = (prop.PropertyType == typeof(string));
				string nullValue = isString ? "''" : "null";

				try
				{
					object value = prop.GetValue(this);

					s += prop.Name + ":";

					if (value != null)
					{
						if (isString)
						{
							s += "'" + value.ToString() + "'";
						}
						else
						{
							s += value.ToString().ToLower();
						}
					}
					else
					{
						s += nullValue;
					}

					s += ",";
				}
				catch {}
			}

			return s.TrimEnd(',') + "}";
		}
	}

	/// <summary>
	/// Marks a property as a data field; with an empty column name, the property name is used as
	/// its key.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class DataFieldAttribute : System.Attribute
	{
		public DataFieldAttribute()
			: this("")
		{
		}

		private string dataColumn = "";

		public DataFieldAttribute(string dataColumn)
		{
			this.dataColumn = dataColumn;
		}

		public bool IsDataColumn
		{
			get
			{ 
				return !string.IsNullOrEmpty(dataColumn);
			}
		}

		public string DataColumn
		{
			get 
			{
				return dataColumn;
			}
		}
	}

	[Serializable]
	public class Obj : ObjBase
	{
		/// <summary>
		/// Results are cached per type in a static dictionary, locked around each access.
		/// </summary>
		public static System.ComponentModel.PropertyDescriptorCollection GetDataFieldPropertyDescriptors(Type t)
		{
			// The lock is released while the collection is built, so two threads may both build it
			// for one type, and the last one stored is kept.
			lock (propsDict)
			{
				if (propsDict.ContainsKey(t))
					return propsDict[t];
			}

			// Starts empty, so a type with no marked properties caches an empty collection rather
			// than null.
			System.ComponentModel.PropertyDescriptorCollection pdc = new System.ComponentModel.PropertyDescriptorCollection(new System.ComponentModel.PropertyDescriptor[0]);
			foreach (System.ComponentModel.PropertyDescriptor prop in System.ComponentModel.TypeDescriptor.GetProperties(t))
			{
				foreach (Attribute a in prop.Attributes)
				{
					if (a is DataFieldAttribute)
					{
						pdc.Add(prop);
						break;
					}
				}
			}

			lock (propsDict)
				propsDict[t] = pdc;
			return pdc;
		}

		/// <summary>
		/// The collection's name indexer is case-sensitive and gives null when no data field has
		/// that name.
		/// </summary>
		public static System.ComponentModel.PropertyDescriptor GetDataFieldPropertyDescriptor<T>(string name) where T: Obj
		{
			System.ComponentModel.PropertyDescriptorCollection props = GetDataFieldPropertyDescriptors(typeof(T));
			
			return props[name];
		}

		static Dictionary<Type, System.ComponentModel.PropertyDescriptorCollection> propsDict = new Dictionary<Type, System.ComponentModel.PropertyDescriptorCollection>();

		protected Obj(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		public Obj()
		{

		}

		#region Read/Write logic
		/// <summary>
		/// The current property value is passed as the default, so fields absent from the source
		/// keep what the object already holds. A field that fails is skipped, and the remaining
		/// fields are still read.
		/// </summary>
		public override void ReadFrom(IObjectReaderWriter reader)
		{
			foreach (System.ComponentModel.PropertyDescriptor prop in GetDataFieldPropertyDescriptors(this.GetType())) {
				try {
					DataFieldAttribute a = prop.Attributes[typeof(DataFieldAttribute)] as DataFieldAttribute;
					string propName = a.IsDataColumn ? a.DataColumn : prop.Name;
					prop.SetValue(this, reader.ReadValue(propName, prop.PropertyType, prop.GetValue(this)));
				}
				catch {}
			}
		}

		/// <summary>
		/// Uses the same key rule as ReadFrom; a field whose getter or write throws is skipped.
		/// </summary>
		public override void WriteTo(IObjectReaderWriter writer)
		{
			foreach (System.ComponentModel.PropertyDescriptor prop in GetDataFieldPropertyDescriptors(this.GetType())) {
				try {
					DataFieldAttribute a = prop.Attributes[typeof(DataFieldAttribute)] as DataFieldAttribute;
					string propName = a.IsDataColumn ? a.DataColumn : prop.Name;
					writer.WriteValue(propName, prop.PropertyType, prop.GetValue(this));
				}
				catch {}
			}
		}
		#endregion
	}
}
