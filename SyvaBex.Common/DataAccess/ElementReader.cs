/*
 * Reads typed values from one XmlElement, either from an attribute or from the text of the first
 * child element with that name. The attribute flag passed to the constructor picks the source for
 * the overloads that omit it. Every typed getter goes through GetString, giving its default as
 * text when the value is absent, and then parses that text. A missing value and a present one
 * therefore take the same parse path.
 */
using System;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;

namespace SyvaBex.Common.DataAccess {
   public class ElementReader {
      private XmlElement el;
      /// <summary>
      /// Defaults to false, so the one-argument constructor reads child elements.
      /// </summary>
      private bool attribute;

      public ElementReader(XmlElement el) {
         this.el = el;
      }

      public ElementReader(XmlElement el, bool attribute)
         : this(el)
      {
         this.attribute = attribute;
      }

      public bool HasValue(string column, bool attribute) {
         if (attribute) {
            return el.HasAttribute(column);
         }
         // The indexer returns the first child element with that name, or null when there is none.
         return el[column] != null;
      }

      public bool HasValue(string column) {
         return HasValue(column, attribute);
      }

      public string GetString(string column, bool attribute, string defaultValue) {
         if (attribute) {
            if (!el.HasAttribute(column))
               return defaultValue;
            return el.Attributes[column].Value;
         }
         if (el[column] == null)
            return defaultValue;
         return el[column].InnerText;
      }

      public string GetString(string column, string defaultValue) {
         return GetString(column, this.attribute, defaultValue);
      }

      public string GetString(string column) {
         return GetString(column, "");
      }

      public bool GetBool(string column, bool attribute, bool defaultValue) {
         // A missing value comes back as "True" or "False" from the default, which bool.Parse
         // accepts; other text such as "yes" throws FormatException.
         string s = GetString(column, attribute, defaultValue.ToString());
         return bool.Parse(s);
      }

      public bool GetBool(string column, bool defaultValue) {
         return GetBool(column, this.attribute, defaultValue);
      }

      public bool GetBool(string column) {
         return GetBool(column, false);
      }

      public DateTime GetDateTime(string column, bool attribute, DateTime defaultValue) {
         string s = GetString(column, attribute, defaultValue.ToString("yyyy/MM/dd"));
         // Tries a general invariant parse first, then the exact "yyyy/MM/dd" layout, and returns
         // the default if both throw, so a malformed date never raises.
         try {
            return DateTime.Parse(s, CultureInfo.InvariantCulture);
         }
         catch {
            try {
               return DateTime.ParseExact(s, "yyyy/MM/dd", CultureInfo.InvariantCulture);
            }
            catch {
               return defaultValue;
            }
         }
      }

      public DateTime GetDateTime(string column, DateTime defaultValue) {
         return GetDateTime(column, this.attribute, defaultValue);
      }

      public DateTime GetDateTime(string column) {
         return GetDateTime(column, new DateTime());
      }

      public int GetInt32(string column, bool attribute, int defaultValue) {
         string s = GetString(column, attribute, defaultValue.ToString());
         return int.Parse(s);
      }

      public int GetInt32(string column, int defaultValue) {
         return GetInt32(column, this.attribute, defaultValue);
      }

      public int GetInt32(string column) {
         return GetInt32(column, 0);
      }

      public decimal GetDecimal(string column, bool attribute, decimal defaultValue) {
         string s = GetString(column, attribute, defaultValue.ToString(CultureInfo.InvariantCulture));
         int dotIndex = -1;
         // The last separator is taken as the decimal point. In "1.234,56" the last dot comes
         // before the last comma, so the comma becomes the point and the dots are dropped, giving
         // 1234.56. "12,5" has no dot and becomes 12.5. "1,234.56" is left for the invariant
         // parse, which reads it as 1234.56. A separator at index 0 skips this handling.
         int separatorIndex = s.LastIndexOfAny(new char[] { '.', ',' });
         dotIndex = separatorIndex;
         if (separatorIndex > 0) {
            dotIndex = s.LastIndexOf('.');
            int commaIndex = s.LastIndexOf(',');

            if (dotIndex < commaIndex && commaIndex > 0 && dotIndex > 0) {
               s = s.Replace(',', '|').Replace(",", "").Replace(".", "").Replace("|", ".");
            }
            else if (dotIndex == -1 && commaIndex > 0) {
               s = s.Replace(",", ".");
            }
         }
         return decimal.Parse(s, CultureInfo.InvariantCulture);
      }

      public decimal GetDecimal(string column, decimal defaultValue) {
         return GetDecimal(column, this.attribute, defaultValue);
      }

      public decimal GetDecimal(string column) {
         return GetDecimal(column, 0.00m);
      }

      public float GetFloat(string column, float defaultValue) {
         // Uses the instance's attribute mode, since no overload takes the flag directly.
         string s = GetString(column, defaultValue.ToString(CultureInfo.InvariantCulture));
         return float.Parse(s, CultureInfo.InvariantCulture);
      }

      public float GetFloat(string column) {
         return GetFloat(column, 0.0f);
      }

      public Color GetColor(string column) {
         // The TypeDescriptor converter parses the text, matching ElementWriter.WriteColor, which
         // produces it with the same converter.
         ColorConverter myConverter = (ColorConverter)TypeDescriptor.GetConverter(typeof(Color));
         return (Color)myConverter.ConvertFromString(GetString(column));
      }

      public Font GetFont(string column) {
         FontConverter myConverter = (FontConverter)TypeDescriptor.GetConverter(typeof(Font));
         return (Font)myConverter.ConvertFromString(GetString(column));
      }

   }
}
