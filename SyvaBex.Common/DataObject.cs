using System;

using System.Text;

using System.Xml;

namespace SyvaBex.Common {
    /// <summary>
    /// base class for objects that can be saved to and loaded from xml
    /// </summary>
    public abstract class DataObject : MarshalByRefObject, IDataObject {
        /// <summary>
        /// reads the object from an xml element
        /// </summary>
        public abstract void ReadFromXml(XmlElement e);
        /// <summary>
        /// writes the object to an xml writer
        /// </summary>
        public abstract void WriteToXml(XmlWriter writer, bool writeElement);

        /// <summary>
        /// loads the object from an xml string; does nothing for an empty string
        /// </summary>
        public virtual void FromXml(string xml) {
            // Null or empty input leaves the object unchanged.
            if (!string.IsNullOrEmpty(xml)) {
                XmlDocument doc = new XmlDocument();
                // No resolver, so loaded files cannot reference external entities.
                doc.XmlResolver = null;
                doc.PreserveWhitespace = true;
                doc.LoadXml(xml);
                ReadFromXml(doc.DocumentElement);
            }
        }
        /// <summary>
        /// returns the xml representation of the object
        /// </summary>
        public virtual string ToXml(ConformanceLevel conformanceLevel, bool ommitXmlDeclaration, bool writeElement) {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = ommitXmlDeclaration;
            settings.Indent = true;
            settings.ConformanceLevel = conformanceLevel;
            // The writer owns the output; it must be flushed before reading sb or the text may be
            // incomplete.
            XmlWriter writer = XmlWriter.Create(sb, settings);
            WriteToXml(writer, writeElement);
            writer.Flush();
            writer.Close();
            return sb.ToString();
        }
        /// <summary>
        /// saves the object to an xml file
        /// </summary>
        public virtual void ToFile(string filePath, ConformanceLevel conformanceLevel, bool ommitXmlDeclaration) {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = ommitXmlDeclaration;
            settings.Indent = true;
            settings.ConformanceLevel = conformanceLevel;
            // Overwrites any existing file at that path.
            XmlWriter writer = XmlWriter.Create(filePath, settings);
            try {
                WriteToXml(writer, true);
                writer.Flush();
            }
            finally {
                writer.Close();
            }
        }
        /// <summary>
        /// loads the object from an xml file
        /// </summary>
        public virtual void FromFile(string filePath) {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.PreserveWhitespace = true;
            doc.Load(filePath);
            ReadFromXml(doc.DocumentElement);
        }
        /// <summary>
        /// returns the xml representation of the object, without xml declaration
        /// </summary>
        public virtual string ToXml() {
            return ToXml(ConformanceLevel.Auto, true, true);
        }
        /// <summary>
        /// The base class exposes no properties; subclasses override this.
        /// </summary>
        public virtual PropertyDictionary Properties {
            get {
                return null;
            }
        }
        /// <summary>
        /// Defaults to the hash code, so for XRCurrency it depends only on the currency ID.
        /// </summary>
        public virtual int ObjectID {
            get {
                return this.GetHashCode();
            }
        }
        /// <summary>
        /// gets the text value of a property by its name; null if it cannot be read
        /// </summary>
        public virtual object this[string name] {
            get {
                try {
                    // Reads a public instance property by name through reflection; a missing
                    // property or a null value returns null.
                    return this.GetType().InvokeMember(name, System.Reflection.BindingFlags.GetProperty, null, this, null).ToString();
                } catch {
                    return null;
                }
            }
        }
        public virtual PropertyDictionary InternalProperties {
            get {
                return null;
            }
        }
    }
}
