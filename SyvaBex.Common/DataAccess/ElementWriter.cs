/*
 * Writes typed values as child elements, inside a wrapper element if one is opened, in formats
 * that ElementReader parses back. A non-empty element name makes the constructor write the start
 * tag, and Dispose writes the matching end tag. An instance is therefore meant to live in a using
 * block around its writes.
 */
using System;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;

namespace SyvaBex.Common.DataAccess {
   public class ElementWriter : IDisposable {
      private XmlWriter writer;
      private bool     writeElement;

      public ElementWriter(XmlWriter writer, string elementName) {
         this.writer = writer;
         // Null and "" both mean no wrapper element, and in that case Dispose writes nothing.
         this.writeElement = elementName != null && elementName != string.Empty;
         if (this.writeElement) {
            writer.WriteStartElement(elementName);
         }
      }

      public ElementWriter(XmlWriter writer) : this(writer, null) {
      }

      public void WriteColor(string name, Color value) {
         ColorConverter myConverter = (ColorConverter)TypeDescriptor.GetConverter(typeof(Color));
         writer.WriteElementString(name, myConverter.ConvertToString(value));
      }

      public void WriteFont(string column, Font font) {
         FontConverter myConverter = (FontConverter)TypeDescriptor.GetConverter(typeof(Font));
         writer.WriteElementString(column, myConverter.ConvertToString(font));
      }

      public void WriteValue(string column, object value) {
         writer.WriteElementString(column, value.ToString());
      }

      public void WriteFloat(string column, float value) {
         writer.WriteElementString(column, value.ToString(CultureInfo.InvariantCulture));
      }

      public void WriteFloat(string column, float value, string unit) {
         // The unit is appended with no space, so 12.5 and "pt" give "12.5pt".
         writer.WriteElementString(column, value.ToString(CultureInfo.InvariantCulture) + unit);
      }

      public void WriteString(string column, string value) {
         WriteValue(column, value);
      }

      public void WriteInt32(string column, int value) {
         WriteValue(column, value);
      }

      public void WriteBool(string column, bool value) {
         WriteValue(column, value);
      }

      public void WriteDate(string column, DateTime value) {
         // Uses the same layout as the exact-format fallback in ElementReader.GetDateTime.
         WriteString(column, value.ToString("yyyy/MM/dd"));
      }

      public void WriteDecimal(string column, decimal value) {
         // The invariant culture writes '.' as the point, which ElementReader.GetDecimal leaves
         // unchanged.
         WriteString(column, value.ToString(CultureInfo.InvariantCulture));
      }

      #region IDisposable Members

      public void Dispose() {
         if (this.writeElement) {
            writer.WriteEndElement();
            // Clearing the flag stops a second Dispose from closing an enclosing element.
            writeElement = false;
         }
      }

      #endregion
   }
}
