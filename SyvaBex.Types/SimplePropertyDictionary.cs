/*
 * Keeps string settings in a NameValueCollection and moves them in and out as text. Binary
 * serialization stores a single XML string under the key "x". ToXml writes that string as a
 * PropertyDictionary element with one Property child per key, and FromXml reads it back in the
 * deserialization constructor. WriteTo and ReadFrom instead write each key as its own entry, and
 * ReadFrom refreshes only the keys already present.
 */
using System;
using System.Text;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Xml;

namespace SyvaBex.Types
{
	[Serializable]
	public class SimplePropertyDictionary : NameValueReaderWriter, ISerializable
	{
		public SimplePropertyDictionary()
			: base(new NameValueCollection())
		{

		}

		protected SimplePropertyDictionary (SerializationInfo info, StreamingContext context)
		: this()
		{
			try
			{
				this.FromXml(info.GetString("x"));
			}
			catch{}
		}
		public virtual string ToXml()
		{
			StringBuilder sb = new StringBuilder();
			XmlWriter wr = ObjectReaderWriter.CreateXmlWriter(sb, true);
			using (ObjectReaderWriter w = ObjectReaderWriter.CreateXmlWriter(wr, "PropertyDictionary"))
			{
				foreach (string key in this.NameValueCollection.AllKeys)
				{
					using (ObjectReaderWriter ww = ObjectReaderWriter.CreateXmlWriter(wr, "Property"))
					{
						ww.WriteString("Name", key);
						ww.WriteString("Value", this.NameValueCollection[key]);
					}
				}
			}

			// Closing wr flushes its buffered output into sb before the string is taken.
			wr.Close();

			return sb.ToString();

		}

		public virtual void WriteTo(ObjectReaderWriter w)
		{
			foreach (string key in this.NameValueCollection.AllKeys)
			{
				w.WriteString(key, this.NameValueCollection[key]);
			}
		}

		public virtual void ReadFrom(ObjectReaderWriter r)
		{
			for (int i = 0; i < this.NameValueCollection.AllKeys.Length; i++)
			{
				string key = this.NameValueCollection.AllKeys[i];
				this.NameValueCollection.Set(key, r.ReadString(key));
			}
		}

		/// <summary>
		/// A parse failure, or a Property without a Name or Value child, empties the dictionary
		/// rather than keeping a partial load. A repeated Name keeps its last value.
		/// </summary>
		public virtual void FromXml(string xml)
		{
			try
			{
				Clear();
				if (!string.IsNullOrEmpty(xml))
				{
					XmlDocument doc = new XmlDocument();
					doc.XmlResolver = null;
					doc.LoadXml(xml);
					foreach (XmlElement el  in doc.DocumentElement.GetElementsByTagName("Property"))
					{
						this.NameValueCollection[el["Name"].InnerText] = el["Value"].InnerText;
					}
				}
			}
			catch
			{
				this.Clear();
			}
		}

		public void Clear()
		{
			this.NameValueCollection.Clear();
		}

		/// <summary>
		/// Failures are swallowed and leave "x" unset; the deserialization constructor then catches
		/// the missing value and starts empty.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			try
			{
				info.AddValue("x", this.ToXml());
			}
			catch { }
		}
	}
}
