using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Globalization;

namespace SyvaBex.Common {

	/// <summary>Exports an object as a record of a flat file</summary>
	public class ObjectExporter {

		private List<string> propertyNames = new List<string>();
		private Dictionary<string, PropertyDescriptor> properties = new Dictionary<string, PropertyDescriptor>();
		private Dictionary<string, string> numericFormats = new Dictionary<string, string>();
		private Dictionary<string, string> dateFormats = new Dictionary<string, string>();
		private Dictionary<string, int> maxExportLen = new Dictionary<string, int>();
		private string fieldSeparator = ";";
		private string stringSeparator = "\"";
		private string crlf = "\r\n";
		private bool writeCrlf = true;
		private string numericFormat = "N2";
		private string dateFormat = "yyyy/MM/dd";

		/// <summary>Gets or sets the character to use to separate export fields</summary>
		public string FieldSeparator {
			get {
				return fieldSeparator;
			}
			set {
				fieldSeparator = value;
			}
		}

		/// <summary>Gets or sets the character to use the separate strings</summary>
		public string StringSeparator {
			get {
				return stringSeparator;
			}
			set {
				stringSeparator = value;
			}
		}

		/// <summary>Gets or sets wether a Carriage Return + new line must be written on the end of each written object</summary>
		public bool WriteCrlf {
			get {
				return writeCrlf;
			}
			set {
				writeCrlf = value;
			}
		}

		/// <summary>Gets or sets the default Carriage Return + new line that is automatically written on the end of each object </summary>
		/// <remarks>No CRLF will be written if the WriteCrlf property is false.</remarks>
		public string Crlf {
			get {
				return crlf;
			}
			set {
				crlf = value;
			}
		}

		/// <summary>Gets a modifiable dictionary of formats to pass to the double.ToString function for bindings of the object</summary>
		/// <remarks>
		/// The default format number, used by double.ToString function when the specific for the current object are not found (are null or doesn't exist) is N2.
		///	This property allows to define a specific format for each object, using the property name as key and the format string as value into the dictionary exposed by this read-only property.
		/// For example the type of 'Year' property is an 'Int' adn the desidered format is 'D', that tells the ToString function to serialize 2007 like '2007' and not '00.007,00, so we can specify Year:D.
		/// </remarks>
		public IDictionary<string, string> NumericFormats {
			get {
				return numericFormats;
			}
		}

		/// <summary>Gets a modifiable dictionary of formats to pass to the DateTime.ToString function for bindings of the object</summary>
		/// <remarks>
		/// The default format number, used by DateTime.ToString function when the specific for the current object are not found (are null or doesn't exist) is yyyy/MM/dd.
		///	This property allows to define a specific format for each object, using the property name as key and the format string as value into the dictionary exposed by this read-only property.
		/// For example the type of a 'Date' property is 'DateTime' and the desidered format is 'yyyyMMdd', that tells the ToString function to serialize 2007/03/18 like '20070318', so we can specify Date:yyyyMMdd.
		/// </remarks>
		public IDictionary<string, string> DateFormats {
			get {
				return dateFormats;
			}
		}

		/// <summary>Allows to specify the maximum allowed length of the serialization of a field</summary>
		/// <remarks>
		/// If a specified length is less than the current length of the property's value, the serialized string will be truncated exporting only the fist 'n' characters, where 'n' is the maximum length.
		/// </remarks>
		public IDictionary<string, int> MaxExportLen {
			get {
				return maxExportLen;
			}
		}

		/// <summary>Builds an object exporter taking the type of any object to export and a subset of its property names in array, that willl be then exported into a flat file</summary>
		/// <param name="type">Type of the object to export</param>
		/// <param name="propertyNames">Property names in array to export into a flat file</param>
		public ObjectExporter(Type type, string[] propertyNames) {
			// Every property of the type is indexed here. Requested names are checked only when
			// writing, so a misspelt name fails at the first WriteObject, not here.
			foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(type)) {
				properties[pd.Name] = pd;
			}
			// Column order follows the array. A duplicated name is written twice.
			this.propertyNames.AddRange(propertyNames);
		}


		/// <summary>Writes the values of the specified object's properties on a text writer</summary>
		/// <param name="instance">Any object of the type specified during construction</param>
		/// <param name="writer">writer where to export values</param>
		public void WriteObject(object instance, TextWriter writer) {
			if (instance == null) {
				throw new ArgumentNullException("instance");
			}
			if (writer == null) {
				throw new ArgumentNullException("writer");
			}
			for (int i = 0;i < propertyNames.Count;i++) {
				string propName = propertyNames[i];
				PropertyDescriptor pd;
				if (!properties.TryGetValue(propName, out pd)) {
					// Fields before the missing one are already in the writer, so the output is
					// left with a partial line.
					throw new KeyNotFoundException(string.Format("The property '{0}' does not exist.", propName));
				}
				WritePropertyOf(instance, pd, writer);
				// Separator goes only between fields: three fields give "a;b;c", with no trailing
				// separator.
				if (i < propertyNames.Count - 1 && !string.IsNullOrEmpty(fieldSeparator)) {
					writer.Write(fieldSeparator);
				}
			}
			if (this.WriteCrlf && !string.IsNullOrEmpty(crlf)) {
				writer.Write(crlf);
			}
		}

		/// <summary>Writes the names of the exported properties on a text writer</summary>
		/// <param name="writer">Writer where to write the names</param>
		public void WritePropertyNames(TextWriter writer) {
			for (int i = 0;i < propertyNames.Count;i++) {
				writer.Write(propertyNames[i]);
				if (i < propertyNames.Count - 1 && !string.IsNullOrEmpty(fieldSeparator)) {
					writer.Write(fieldSeparator);
				}
			}
			if (this.WriteCrlf && !string.IsNullOrEmpty(crlf)) {
				writer.Write(crlf);
			}
		}

		/// <summary>Writes a list of objects on a specified text writer</summary>
		/// <param name="instances">Array of objects of the same type</param>
		/// <param name="writePropertyNames">Whether the name of the property must be written first</param>
		/// <param name="writer">Writer where to write objects</param>
		public void WriteObjects(object[] instances, bool writePropertyNames, TextWriter writer) {
			if (writePropertyNames) {
				this.WritePropertyNames(writer);
			}
			// A null element throws midway, and earlier lines stay written.
			foreach (object o in instances) {
				WriteObject(o, writer);
			}
		}

		/// <summary>Writes a list of objects on a specified file path</summary>
		/// <param name="instances">Array of objects of the same type</param>
		/// <param name="writePropertyNames">Whether the name of the property must be written first</param>
		/// <param name="filePath">The path of the file on which the serialization will be saved</param>
		public void WriteObjects(object[] instances, bool writePropertyNames, string filePath) {
			// Overwrites an existing file and writes UTF-8.
			using (StreamWriter sw = new StreamWriter(filePath)) {
				WriteObjects(instances, writePropertyNames, sw);
			}
		}

		/// <summary>Writes a single property value using the specified PropertyDescriptor on the specified text writer</summary>
		/// <param name="instance">Any object that don't implement IBindingList</param>
		/// <param name="pd">The property descriptor for the property of the instance object to be written into the flat file</param>
		/// <param name="writer">Any writer where to write values in text format</param>
		private void WritePropertyOf(object instance, PropertyDescriptor pd, TextWriter writer) {
			object val = pd.GetValue(instance);
			if(val == null){
				// A single null property value aborts the whole export, including null strings.
				throw new Exception("The property value is null.");
			}
			// Types are matched exactly. Nullable, long and short values fall through to the plain
			// Write at the end.
			if (pd.PropertyType == typeof(string)) {
				// Values are not escaped, so a value containing the separator is written as is.
				if (!string.IsNullOrEmpty(this.stringSeparator)) {
					writer.Write(this.stringSeparator);
				}
				// Length limits apply only to string properties. With a limit of 5, "Rossi Mario"
				// becomes "Rossi". A negative limit makes Substring throw.
				if (this.MaxExportLen.ContainsKey(pd.Name)) {
					int tomove = Math.Min(this.MaxExportLen[pd.Name], val.ToString().Length);
					writer.Write(val.ToString().Substring(0, tomove));
				}
				else {
					writer.Write(val.ToString());
				}
				if (!string.IsNullOrEmpty(this.stringSeparator)) {
					writer.Write(this.stringSeparator);
				}
			}
			else if (pd.PropertyType == typeof(DateTime)) {
				string format = "";
				if (!dateFormats.TryGetValue(pd.Name, out format)) {
					format = dateFormat;
				}
				// A key present with an empty format also falls back. 18 March 2007 becomes
				// "2007/03/18" with "/" kept, because the culture is invariant.
				if (string.IsNullOrEmpty(format)) {
					format = "yyyy/MM/dd";
				}
				writer.Write(((DateTime)val).ToString(format, CultureInfo.InvariantCulture));
			}
			else if (pd.PropertyType == typeof(decimal)
				|| pd.PropertyType == typeof(int)
				|| pd.PropertyType == typeof(float)
				|| pd.PropertyType == typeof(double)) {
				string numformat = "";
				if (!numericFormats.TryGetValue(pd.Name, out numformat)) {
					numformat = numericFormat;
				}
				// Unlike dates, an empty format here writes the raw value. The writer's culture
				// applies, so in en-US "N2" turns the int 2007 into "2,007.00".
				if (!string.IsNullOrEmpty(numformat)) {
					writer.Write("{0:" + numformat + "}", val);
				}
				else {
					writer.Write(val);
				}
			}
			else {
				// Other types use their ToString under the writer's culture.
				writer.Write(val);
			}
		}
	}
}
