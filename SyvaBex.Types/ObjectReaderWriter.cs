/*
 * Reads and writes named primitive values through one abstract API, backed by a SerializationInfo,
 * an XML element or writer, or a NameValueCollection. Callers get a backend from the static Create
 * methods, then use the typed Read/Write methods or the Type-dispatching ReadValue/WriteValue. A
 * name that is not present yields the supplied default. The XML and name-value backends store
 * values as invariant-culture text, with dates as yyyy/MM/dd and date-times as yyyy/MM/dd
 * HH:mm:ss, so what one instance writes another of the same kind can read back. An XML writer
 * opened with an element name keeps that element open until Dispose, so Dispose must run before
 * the written XML is complete.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace SyvaBex.Types
{
	/// <summary>
	/// Subclasses supply the typed reads and writes; the base adds overloads without a default,
	/// Type-based dispatch and the factory methods.
	/// </summary>
	public abstract class ObjectReaderWriter: IObjectReaderWriter, IDisposable
	{
		public abstract long ReadLong(string propName, long defValue);


		/// <summary>
		/// Overloads without a default pass the type's zero value, false or an empty string.
		/// </summary>
		public long ReadLong(string propName) { return ReadLong(propName, 0); }


		public abstract int ReadInt32(string propName, int defValue);


		public int ReadInt32(string propName) { return ReadInt32(propName, 0); }


		public abstract double ReadDouble(string propName, double defValue);


		public double ReadDouble(string propName) { return ReadDouble(propName, 0); }


		public abstract float ReadFloat(string propName, float defValue);


		public float ReadFloat(string propName) { return ReadFloat(propName, 0f); }


		public abstract decimal ReadDecimal(string propName, decimal defValue);


		public decimal ReadDecimal(string propName) { return ReadDecimal(propName, 0); }


		public abstract bool ReadBool(string propName, bool defValue);


		public bool ReadBool(string propName) { return ReadBool(propName, false); }


		public abstract string ReadString(string propName, string defValue);


		public string ReadString(string propName) { return ReadString(propName, ""); }


		public abstract DateTime ReadDate(string propName, DateTime defValue);


		/// <summary>
		/// A missing date falls back to DateTime.Now taken at the moment of the call, so repeated
		/// reads of a missing name give different results.
		/// </summary>
		public DateTime ReadDate(string propName) { return ReadDate(propName, DateTime.Now); }


		public abstract DateTime ReadDateTime(string propName, DateTime defValue);


		public DateTime ReadDateTime(string propName) { return ReadDateTime(propName, DateTime.Now); }


		/// <summary>
		/// Dispatches on the exact Type and unboxes defValue to that type, so defValue must be a
		/// boxed value of that type; any other boxed type throws InvalidCastException at the cast.
		/// DateTime goes through ReadDateTime, not ReadDate, so the time of day is kept.
		/// </summary>
		public object ReadValue(string propName, Type type, object defValue)
		{
			if (typeof(int) == type) return ReadInt32(propName, (int)defValue);
			if (typeof(long) == type) return ReadLong(propName, (long)defValue);
			if (typeof(float) == type) return ReadFloat(propName, (float)defValue);
			if (typeof(double) == type) return ReadDouble(propName, (double)defValue);
			if (typeof(decimal) == type) return ReadDecimal(propName, (decimal)defValue);
			if (typeof(bool) == type) return ReadBool(propName, (bool)defValue);
			if (typeof(string) == type) return ReadString(propName, (string)defValue);
			if (typeof(DateTime) == type) return ReadDateTime(propName, (DateTime)defValue);
			// Enums are stored as their Int32 value, and the result is a boxed int rather than the
			// enum type, so the caller converts it back.
			if (type.IsEnum) return ReadInt32(propName, (int)defValue);
			// Any other type, including nullable types and primitives such as short or byte, is
			// rejected.
			throw new SerializationException();
		}


		/// <summary>
		/// Mirrors ReadValue type for type, so a value written here reads back through ReadValue
		/// given the same Type.
		/// </summary>
		public void WriteValue(string propName, Type type, object value)
		{
			if (typeof(int) == type) WriteInt32(propName, (int)value);
			else if (typeof(long) == type) WriteLong(propName, (long)value);
			else if (typeof(float) == type) WriteFloat(propName, (float)value);
			else if (typeof(double) == type) WriteDouble(propName, (double)value);
			else if (typeof(decimal) == type) WriteDecimal(propName, (decimal)value);
			else if (typeof(bool) == type) WriteBool(propName, (bool)value);
			else if (typeof(string) == type) WriteString(propName, (string)value);
			else if (typeof(DateTime) == type) WriteDateTime(propName, (DateTime)value);
			else if (type.IsEnum) WriteInt32(propName, (int)value);
			else throw new SerializationException();
		}


		public abstract void WriteInt32(string propName, int value);


		public abstract void WriteLong(string propName, long value);


		public abstract void WriteDouble(string propName, double value);


		public abstract void WriteFloat(string propName, float value);


		public abstract void WriteDecimal(string propName, decimal value);


		public abstract void WriteBool(string propName, bool value);


		public abstract void WriteString(string propName, string value);


		public abstract void WriteDate(string propName, DateTime value);


		public abstract void WriteDateTime(string propName, DateTime value);


		public abstract void Dispose();


		/// <summary>
		/// Reading and writing share one class over the same SerializationInfo, so the writer
		/// factory below returns the same kind of object.
		/// </summary>
		public static ObjectReaderWriter CreateSerializationReader(SerializationInfo info)
		{
			return new SerializationReaderWriter(info);
		}


		public static ObjectReaderWriter CreateSerializationWriter(SerializationInfo info)
		{
			return ObjectReaderWriter.CreateSerializationReader(info);
		}


		/// <summary>
		/// Instance for reading the child elements of el by name.
		/// </summary>
		public static ObjectReaderWriter CreateXmlReader(XmlElement el)
		{
			return new XmlReaderWriter(el);
		}


		/// <summary>
		/// Instance for writing: each write emits a child element, and a non-empty elementName
		/// wraps them all in that element, which stays open until Dispose.
		/// </summary>
		public static ObjectReaderWriter CreateXmlWriter(XmlWriter writer, string elementName)
		{
			return new XmlReaderWriter(writer, elementName);
		}


		public static ObjectReaderWriter CreateXmlWriter(XmlWriter writer)
		{
			// A null element name writes the values at the writer's current position with no
			// wrapper.
			return ObjectReaderWriter.CreateXmlWriter(writer, null);
		}


		public static ObjectReaderWriter CreateNameValueReader(NameValueCollection nv)
		{
			return new NameValueReaderWriter(nv);
		}


		/// <summary>
		/// Builds an indented XmlWriter over builder; ConformanceLevel.Auto lets it accept a
		/// fragment, such as the sibling elements an unwrapped XML writer produces.
		/// </summary>
		public static XmlWriter CreateXmlWriter(StringBuilder builder, bool omitXmlDecl)
		{
			XmlWriterSettings set = new XmlWriterSettings();
			set.OmitXmlDeclaration = omitXmlDecl;
			set.Indent = true;
			set.ConformanceLevel = ConformanceLevel.Auto;

			return XmlWriter.Create(builder, set);
		}
	}



	/// <summary>
	/// Writes call SerializationInfo.AddValue and reads call its typed getters.
	/// </summary>
	class SerializationReaderWriter: ObjectReaderWriter
	{
		SerializationInfo info;

		public override long ReadLong(string propName, long defValue)
		{
			// Every failure, whether the name is missing or the stored value cannot be converted,
			// is caught and returns defValue.
			try { return info.GetInt64(propName); }
			catch { return defValue; }
		}


		public override int ReadInt32(string propName, int defValue)
		{
			try { return info.GetInt32(propName); }
			catch { return defValue; }
		}


		public override double ReadDouble(string propName, double defValue)
		{
			try { return info.GetDouble(propName); }
			catch { return defValue; }
		}


		public override float ReadFloat(string propName, float defValue)
		{
			// The value is read as double and narrowed to float.
			try { return (float)info.GetDouble(propName); }
			catch { return defValue; }
		}


		public override decimal ReadDecimal(string propName, decimal defValue)
		{
			try { return info.GetDecimal(propName); }
			catch { return defValue; }
		}


		public override bool ReadBool(string propName, bool defValue)
		{
			try { return info.GetBoolean(propName); }
			catch { return defValue; }
		}


		public override string ReadString(string propName, string defValue)
		{
			try { return info.GetString(propName); }
			catch { return defValue; }
		}


		public override DateTime ReadDate(string propName, DateTime defValue)
		{
			DateTime date;
			// Only the date part of a stored value is kept, so a value stored at 13:45 reads as
			// midnight of that day; the fallback defValue is returned with its time unchanged.
			try { date = info.GetDateTime(propName).Date; }
			catch { date = defValue; }
			return date;
		}


		public override DateTime ReadDateTime(string propName, DateTime defValue)
		{
			try { return info.GetDateTime(propName); }
			catch { return defValue; }
		}


		public override void WriteInt32(string propName, int value)
		{
			info.AddValue(propName, value);
		}


		public override void WriteLong(string propName, long value)
		{
			info.AddValue(propName, value);
		}


		public override void WriteDouble(string propName, double value)
		{
			info.AddValue(propName, value);
		}


		public override void WriteFloat(string propName, float value)
		{
			info.AddValue(propName, value);
		}


		public override void WriteDecimal(string propName, decimal value)
		{
			info.AddValue(propName, value);
		}


		public override void WriteBool(string propName, bool value)
		{
			info.AddValue(propName, value);
		}


		public override void WriteString(string propName, string value)
		{
			info.AddValue(propName, value);
		}


		public override void WriteDate(string propName, DateTime value)
		{
			// Stores the value with its time set to midnight.
			info.AddValue(propName, value.Date);
		}


		public override void WriteDateTime(string propName, DateTime value)
		{
			info.AddValue(propName, value);
		}


		public override void Dispose() { }





		public SerializationReaderWriter(SerializationInfo info)
		{
			this.info = info;
		}
	}



	/// <summary>
	/// The constructor picks the mode: reading uses el, and writing uses writer and elementName.
	/// </summary>
	class XmlReaderWriter: ObjectReaderWriter
	{
		XmlElement el;
		XmlWriter writer;

		/// <summary>
		/// Formats through the type's TypeConverter with the invariant culture, so numbers use '.'
		/// as the decimal separator whatever the current culture is.
		/// </summary>
		static string ToString<T>(T value)
		{
			var cnv = TypeDescriptor.GetConverter(typeof(T));
			if (cnv.CanConvertTo(typeof(string)))
				return cnv.ConvertToInvariantString(value);
			else
				throw new System.InvalidOperationException();
		}


		/// <summary>
		/// Inverse of ToString; text the converter cannot parse makes it throw.
		/// </summary>
		static T FromString<T>(string value)
		{
			var cnv = TypeDescriptor.GetConverter(typeof(T));
			if (cnv.CanConvertFrom(typeof(string)))
				return (T)cnv.ConvertFromInvariantString(value);
			else
				throw new System.InvalidOperationException();
		}


		/// <summary>
		/// The default is formatted to text and given to ReadString, so a missing or empty element
		/// yields that text, which parses back to defValue. Stored text that does not parse is not
		/// caught here, and the converter's exception reaches the caller.
		/// </summary>
		T Read<T>(string propName, T defValue)
		{
			string s = ToString<T>(defValue);
			return FromString<T>(ReadString(propName, s));
		}


		void Write<T>(string propName, T value)
		{
			// Each value becomes one child element named propName whose text is the formatted
			// value.
			writer.WriteElementString(propName, ToString<T>(value));
		}





		public XmlReaderWriter(XmlElement el)
		{
			this.el = el;
		}


		/// <summary>
		/// Kept so that Dispose knows whether it must close a wrapper element.
		/// </summary>
		string elementName = "";


		public XmlReaderWriter(XmlWriter writer, string elementName)
		{
			this.writer = writer;
			this.elementName = elementName;
			// The wrapper is opened here and closed in Dispose, so all writes must happen between
			// the two.
			if (!string.IsNullOrEmpty(elementName))
				writer.WriteStartElement(elementName);
		}


		public override long ReadLong(string propName, long defValue)
		{
			return Read<long>(propName, defValue);
		}


		public override int ReadInt32(string propName, int defValue)
		{
			return Read<int>(propName, defValue);
		}


		public override double ReadDouble(string propName, double defValue)
		{
			return Read<double>(propName, defValue);
		}


		public override float ReadFloat(string propName, float defValue)
		{
			return Read<float>(propName, defValue);
		}


		public override decimal ReadDecimal(string propName, decimal defValue)
		{
			return Read<decimal>(propName, defValue);
		}


		public override bool ReadBool(string propName, bool defValue)
		{
			return Read<bool>(propName, defValue);
		}


		public override string ReadString(string propName, string defValue)
		{
			// The indexer returns the first child element with that name, or null when there is
			// none.
			if (el[propName] == null) return defValue;
			string s = el[propName].InnerText;
			// An empty element counts as missing, so an empty string written by WriteString reads
			// back as defValue.
			return string.IsNullOrEmpty(s) ? defValue : s;
		}


		public override DateTime ReadDate(string propName, DateTime defValue)
		{
			// The default is formatted in the same pattern, so it parses when the element is
			// missing; any parse failure returns defValue with its time cleared, matching the
			// date-only result on success.
			try
			{
				string s = ReadString(propName, defValue.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture)).Trim();
				int lastSpacePos = s.LastIndexOf(" ");
				// Cuts the text at its last space, so a value in the date-time layout written by
				// WriteDateTime, a date then a space and the time, is reduced to its date part
				// before parsing.
				if (lastSpacePos > 0) s = s.Substring(0, lastSpacePos).Trim();
				return DateTime.ParseExact(s, "yyyy/MM/dd", CultureInfo.InvariantCulture);
			}
			catch { return defValue.Date; }
		}


		public override DateTime ReadDateTime(string propName, DateTime defValue)
		{
			try
			{
				string s = ReadString(propName, defValue.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture)).Trim();
				// Requires exactly this pattern, so a date-only value written by WriteDate fails
				// to parse and defValue is returned.
				return DateTime.ParseExact(s, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
			}
			catch { return defValue; }
		}


		public override void WriteLong(string propName, long value)
		{
			Write<long>(propName, value);
		}


		public override void WriteInt32(string propName, int value)
		{
			Write<int>(propName, value);
		}


		public override void WriteDouble(string propName, double value)
		{
			Write<double>(propName, value);
		}


		public override void WriteFloat(string propName, float value)
		{
			Write<float>(propName, value);
		}


		public override void WriteDecimal(string propName, decimal value)
		{
			Write<decimal>(propName, value);
		}


		public override void WriteBool(string propName, bool value)
		{
			Write<bool>(propName, value);
		}


		public override void WriteString(string propName, string value)
		{
			Write<string>(propName, value);
		}


		public override void WriteDate(string propName, DateTime value)
		{
			// Dates are written as text in the same fixed patterns that ReadDate and ReadDateTime
			// parse.
			WriteString(propName, value.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture));
		}


		public override void WriteDateTime(string propName, DateTime value)
		{
			WriteString(propName, value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture));
		}


		/// <summary>
		/// Closes the wrapper element if one was opened and flushes so the text reaches the
		/// underlying output. The writer itself is not closed, and because the fields are cleared,
		/// a second call does nothing.
		/// </summary>
		public override void Dispose()
		{
			if (writer != null)
			{
				if (!string.IsNullOrEmpty(elementName))
					writer.WriteEndElement();
				writer.Flush();
			}
			writer = null;
			elementName = "";
			el = null;
		}
	}



	/// <summary>
	/// NameValueCollection に格納された情報を取得するクラスです。
	/// </summary>
	public class NameValueReaderWriter: ObjectReaderWriter
	{
		/// <summary>
		/// The collection that every read and write goes through.
		/// </summary>
		NameValueCollection NV { get; set; }


		/// <summary>
		/// NameValueCollection から情報を取得するクラスのインスタンスを生成します。
		/// </summary>
		public NameValueReaderWriter(NameValueCollection nv)
		{
			this.NV = nv;
		}


		/// <summary>
		/// NameValueCollection を取得します。
		/// </summary>
		public virtual NameValueCollection NameValueCollection
		{
			get { return NV; }
		}


		/// <summary>
		/// Int64 型の値を読み込みます。
		/// </summary>
		public override long ReadLong(string propName, long defValue)
		{
			// The default is formatted to text so that a missing name parses back to defValue; a
			// value that is present but cannot be parsed is caught and also yields defValue.
			try { return long.Parse(ReadString(propName, defValue.ToString()), CultureInfo.InvariantCulture); }
			catch { return defValue; }
		}


		/// <summary>
		/// Int32 型の値を読み込みます。
		/// </summary>
		public override int ReadInt32(string propName, int defValue)
		{
			try { return int.Parse(ReadString(propName, defValue.ToString()), CultureInfo.InvariantCulture); }
			catch { return defValue; }
		}


		/// <summary>
		/// Double 型の値を読み込みます。
		/// </summary>
		public override double ReadDouble(string propName, double defValue)
		{
			try { return double.Parse(ReadString(propName, defValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture); }
			catch { return defValue; }
		}


		/// <summary>
		/// Float 型の値を読み込みます。
		/// </summary>
		public override float ReadFloat(string propName, float defValue)
		{
			try { return float.Parse(ReadString(propName, defValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture); }
			catch { return defValue; }
		}


		/// <summary>
		/// Decimal 型の値を読み込みます。
		/// </summary>
		public override decimal ReadDecimal(string propName, decimal defValue)
		{
			try { return decimal.Parse(ReadString(propName, defValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture); }
			catch { return defValue; }
		}


		/// <summary>
		/// Bool 型の値を読み込みます。
		/// </summary>
		public override bool ReadBool(string propName, bool defValue)
		{
			// bool.Parse accepts True or False in any letter case, which covers what WriteBool
			// stores.
			try { return bool.Parse(ReadString(propName, defValue.ToString())); }
			catch { return defValue; }
		}


		/// <summary>
		/// String 型の値を読み込みます。
		/// </summary>
		public override string ReadString(string propName, string defValue)
		{
			// The collection returns null for a missing key, which maps to defValue. An empty
			// string is returned as it is, and the numeric reads then fail to parse it and fall
			// back to their default. Values added under one key by other code come back joined
			// with commas.
			string s = NV[propName];
			return s == null ? defValue : s;
		}


		/// <summary>
		/// DateTime 型の値を読み込みます。
		/// </summary>
		public override DateTime ReadDate(string propName, DateTime defValue)
		{
			string def = defValue.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
			try { return DateTime.ParseExact(ReadString(propName, def), "yyyy/MM/dd", CultureInfo.InvariantCulture); }
			catch { return defValue; }
		}


		/// <summary>
		/// DateTime 型の値を読み込みます。
		/// </summary>
		public override DateTime ReadDateTime(string propName, DateTime defValue)
		{
			string def = defValue.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
			try { return DateTime.ParseExact(ReadString(propName, def), "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture); }
			catch { return defValue; }
		}


		/// <summary>
		/// Int32 型の値を書き込みます。
		/// </summary>
		public override void WriteInt32(string propName, int value)
		{
			// The indexer setter replaces any existing values for the key, so after a write the
			// key holds exactly one value.
			NV[propName] = value.ToString(CultureInfo.InvariantCulture);
		}


		/// <summary>
		/// Int64 型の値を書き込みます。
		/// </summary>
		public override void WriteLong(string propName, long value)
		{
			NV[propName] = value.ToString(CultureInfo.InvariantCulture);
		}


		/// <summary>
		/// Double 型の値を書き込みます。
		/// </summary>
		public override void WriteDouble(string propName, double value)
		{
			NV[propName] = value.ToString(CultureInfo.InvariantCulture);
		}


		/// <summary>
		/// float 型の値を書き込みます。
		/// </summary>
		public override void WriteFloat(string propName, float value)
		{
			NV[propName] = value.ToString(CultureInfo.InvariantCulture);
		}


		/// <summary>
		/// Decimal 型の値を書き込みます。
		/// </summary>
		public override void WriteDecimal(string propName, decimal value)
		{
			NV[propName] = value.ToString(CultureInfo.InvariantCulture);
		}


		/// <summary>
		/// Bool 型の値を書き込みます。
		/// </summary>
		public override void WriteBool(string propName, bool value)
		{
			NV[propName] = value.ToString(CultureInfo.InvariantCulture);
		}


		/// <summary>
		/// String 型の値を書き込みます。
		/// </summary>
		public override void WriteString(string propName, string value)
		{
			// Storing null keeps the key, which Count still counts, but ReadString and Contains
			// then treat the name as missing.
			NV[propName] = value;
		}


		/// <summary>
		/// DateTime 型の値を書き込みます。
		/// </summary>
		public override void WriteDate(string propName, DateTime value)
		{
			NV[propName] = value.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
		}


		/// <summary>
		/// DateTime 型の値を書き込みます。
		/// </summary>
		public override void WriteDateTime(string propName, DateTime value)
		{
			NV[propName] = value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
		}


		/// <summary>
		/// 何の処理も行いません。
		/// </summary>
		public override void Dispose() { }


		/// <summary>
		/// 指定した名前の値がコレクション内に含まれているかどうかを判断します。
		/// </summary>
		public virtual bool Contains(string name)
		{
			// Tests for a non-null value rather than for the key, so a key stored with null
			// reports false.
			return NV[name] != null;
		}


		/// <summary>
		/// コレクションに格納されている値の数を取得します。
		/// </summary>
		public virtual int Count
		{
			// Counts distinct keys, including those that hold null.
			get { return NV.Count; }
		}


		/// <summary>
		/// 指定した名前の値を削除します。
		/// </summary>
		public virtual void Remove(string name)
		{
			// Removes the key with all of its values; a key that is not present is ignored.
			NV.Remove(name);
		}
	}
}
