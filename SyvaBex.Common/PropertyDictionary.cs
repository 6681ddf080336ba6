using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections;

namespace SyvaBex.Common
{
    /// <summary>
    /// This class interacts with the Property class to create a list of properties.
    /// </summary>
    /// <example>
    /// This example shows how to access a property by writing its name directly.
    /// <code>
    ///     PropertyDictionary pdb = new PropertyDictionary();
    ///     pdb.Add(property);
    ///     Response.Write(pdb["City"].Value);
    /// </code>
    /// </example>
    public class PropertyDictionary : DataObject, IEnumerable<Property>
    {
        /// <summary>
        /// Keys are lower-cased names, so lookups ignore case. A property whose name differs from
        /// an existing one only in case replaces it. The Property keeps its original casing.
        /// </summary>
        private Dictionary<string, Property> props = new Dictionary<string, Property>();
        /// <summary>
        /// Separator placed between properties by GenerateDisplayName. A space means the properties
        /// are joined by a single space.
        /// </summary>
        private char propertySep = ' ';

        /// <summary>
        /// Replaces the whole content. Only child elements named "Property" are read; other
        /// children are ignored.
        /// </summary>
        public override void ReadFromXml(XmlElement e)
        {
            props.Clear();
            foreach (XmlNode n in e.ChildNodes)
            {
                if (n.NodeType == XmlNodeType.Element && n.Name == "Property")
                {
                    Property p = new Property();
                    p.ReadFromXml(n as XmlElement);
                    props[p.Name.ToLower()] = p;
                }
            }

            // Only the first character of PropSep is kept. A missing or empty element resets the
            // separator to a space.
            if (e["PropSep"] != null && e["PropSep"].InnerText != "")
            {
                propertySep = e["PropSep"].InnerText[0];
            }
            else
            {
                propertySep = ' ';
            }
        }

        public override void WriteToXml(XmlWriter writer, bool writeElement)
        {
            if (writeElement)
            {
                writer.WriteStartElement("Properties");
            }

            foreach (Property p in props.Values)
            {
                p.WriteToXml(writer, true);
            }
            writer.WriteElementString("PropSep", propertySep.ToString());

            if (writeElement)
            {
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Gets or sets a Property
        /// </summary>
        /// <value>The Property</value>
        public Property this[string propName]
        {
            // Returns null for an unknown name instead of throwing.
            get
            {
                if (props.ContainsKey(propName.ToLower()))
                {
                    return props[propName.ToLower()];
                }
                return null;
            }
            // The key comes from propName, not from value.Name, so the two can differ when a
            // property is set through this indexer.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                props[propName.ToLower()] = value;
            } 
        }

        /// <summary>
        /// Clears all the properties
        /// </summary>
        public void Clear()
        {
            props.Clear();
        }

        /// <summary>
        /// Adds a property and its list of possible values
        /// </summary>
        public void Add(string propName, string value, string[] possibleValues)
        {
            Property p = new Property(propName, value);
            // possibleValues may not be null here; the loop throws NullReferenceException on null.
            foreach (string s in possibleValues)
            {
                p.PossibleValues.Add(s);
            }
            Add(p);
        }

        /// <summary>
        /// Adds a date-time property
        /// </summary>
        public void Add(string propName, DateTime value)
        {
            Add(propName, (object)value);
        }

        /// <summary>
        /// Adds a decimal property
        /// </summary>
        public void Add(string propName, decimal value)
        {
            Add(propName, (object)value);
        }

        /// <summary>
        /// Adds a bool property
        /// </summary>
        public void Add(string propName, bool value)
        {
            Add(propName, (object)value);
        }


        public void Add(string propName, string displayName, string value)
        {
            Property p = new Property(propName, value);
            p.DisplayName = displayName;
            Add(p);
        }

        public void Add(string propName, string displayName, string value, string[] possibleValues)
        {
            Property p = new Property(propName, value);
            p.DisplayName = displayName;
            foreach (string s in possibleValues)
            {
                p.PossibleValues.Add(s);
            }
            Add(p);
        }

        public void Add(string propName, string displayName, decimal value)
        {
            Property p = new Property(propName, value);
            p.DisplayName = displayName;
            Add(p);
        }

        public void Add(string propName, string displayName, DateTime value)
        {
            Property p = new Property(propName, value);
            p.DisplayName = displayName;
            Add(p);
        }

        public void Add(string propName, string displayName, bool value)
        {
            Property p = new Property(propName, value);
            p.DisplayName = displayName;
            Add(p);
        }

        /// <summary>
        /// Adds a new any property, with the specified name, display name, and 
        /// value and possible values as any
        /// </summary>
        /// <param name="propName"></param>
        /// <param name="displayName"></param>
        /// <param name="any"></param>
        /// <param name="possibleValues"></param>
        public void AddAny(string propName, string displayName, object any, object[] possibleValues)
        {
            Property p = new Property(propName, PropertyType.Any);
            p.DisplayName = displayName;
            p.Value = any;
            // Unlike the typed Add overloads, possibleValues may be null here, and then no
            // possible values are added.
            if (possibleValues != null)
            {
                foreach (object o in possibleValues)
                {
                    p.PossibleValuesAny.Add(o);
                }
            }
            Add(p);
        }

        /// <summary>
        /// Adds a property of any type
        /// </summary>
        /// <param name="p"></param>
        public void Add(Property p)
        {
            // A duplicate name never throws; the new property replaces the old one.
            this[p.Name] = p;
        }

        /// <summary>
        /// Adds a property of any type
        /// </summary>
        /// <param name="p"></param>
        public void Add(string propName, object value)
        {
            this[propName] = new Property(propName, value);
        }

        /// <summary>
        /// Adds a property of <paramref name="type"/> created with <see cref="Property(string, PropertyType)"/>
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        public void Add(string name, PropertyType type)
        {
            Add(new Property(name, type));
        }

        public void InsertFirst(string name, PropertyType type)
        {
            // Rebuilds the dictionary with the new property added before the existing ones. If the
            // name is already present, the old property is re-added afterwards and replaces the
            // new one.
            Property[] arr = ToArray();
            Clear();

            Add(name, type);
            foreach (Property p in arr)
            {
                Add(p);
            }
        }

        /// <summary>
        /// Deletes a property by its name
        /// </summary>
        /// <param name="propName">Property name</param>
        public void Remove(string propName)
        {
            if (props.ContainsKey(propName.ToLower()))
            {
                props.Remove(propName.ToLower());
            }
        }

        /// <summary>
        /// Calls <see cref="Remove(string)"/>
        /// </summary>
        /// <param name="p"></param>
        public void Remove(Property p)
        {
            Remove(p.Name);
        }

        /// <summary>
        /// Determine if a property name is in the dictionary
        /// </summary>
        /// <param name="propName">Property name</param>
        /// <returns>True/False</returns>
        public bool Contains(string propName)
        {
            return props.ContainsKey(propName.ToLower());
        }

        public bool Contains(Property p)
        {
            return Contains(p.Name);
        }

        public Property[] ToArray()
        {
            return new List<Property>(props.Values).ToArray();
        }

        /// <summary>
        /// Copies all the properties from another PropertyDictionary
        /// </summary>
        /// <param name="other"></param>
        /// <param name="copyValues"></param>
        public void CopyFrom(PropertyDictionary other, bool copyValues)
        {
            Clear();
            foreach (Property p in other)
            {
                // Only Name, Type, Dns and Sep are copied, plus Value when copyValues is set.
                // Display names and possible values are not copied.
                Property _p = new Property(p.Name, p.Type);
                _p.Dns = p.Dns;
                _p.Sep = p.Sep;
                if (copyValues)
                {
                    _p.Value = p.Value;
                }
                Add(_p);
            }
            this.propertySep = other.propertySep;
        }

        /// <summary>
        /// Synchronizes two <see cref="PropertyDictionary"/>. Example: deletes properties that do not exist in other, adds properties 
        /// that exist in other but not in this. If two properties have the same name, but different types, the property gets the new new
        /// type and the values is copied fro other or set to its default, depending on whether copyValues is set to true or not.
        /// </summary>
        /// <param name="other"></param>
        /// <param name="copyValues"></param>
        /// <param name="deleteExistingProperties"></param>
        public void SyncWith(PropertyDictionary other, bool copyValues, bool deleteExistingProperties)
        {
            // Changes are collected first and applied after the loop, because changing the
            // dictionary while enumerating it throws.
            List<Property> propsToDelete = new List<Property>();
            List<Property> propsToModify = new List<Property>();

            foreach (Property p in this)
            {
                if (!other.Contains(p))
                {
                    propsToDelete.Add(p);
                    continue;
                }
                else if (other[p.Name].Type != p.Type)
                {
                    propsToModify.Add(p);
                }
            }
            
            // When deleteExistingProperties is false, properties missing from other stay as they
            // are.
            if (deleteExistingProperties)
            {
                for (int i = 0; i < propsToDelete.Count; i++)
                {
                    Remove(propsToDelete[i]);
                }
            }

            // A property whose type changed keeps its instance but takes other's Type, Dns and
            // Sep. Its value is then either copied from other or reset to the default.
            for (int i = 0; i < propsToModify.Count; i++)
            {
                this[propsToModify[i].Name].Type = other[propsToModify[i].Name].Type;
                this[propsToModify[i].Name].Dns = other[propsToModify[i].Name].Dns;
                this[propsToModify[i].Name].Sep = other[propsToModify[i].Name].Sep;

                if (copyValues)
                {
                    this[propsToModify[i].Name].Value = other[propsToModify[i].Name].Value;
                }
                else
                {
                    this[propsToModify[i].Name].InitDefault();
                }
            }

            // Properties found only in other are added as new instances and are never shared with
            // other.
            foreach (Property p in other)
            {
                if (!Contains(p))
                {
                    Property _p = new Property(p.Name, p.Type);
                    _p.Dns = p.Dns;
                    _p.Sep = p.Sep;
                    if (copyValues)
                    {
                        _p.Value = p.Value;
                    }
                    Add(_p);
                }
            }

            this.propertySep = other.propertySep;
        }

        /// <summary>
        /// Creates a string with the DisplayName property of each property chained together
        /// </summary>
        /// <param name="propertySeparator"></param>
        /// <param name="nameValueSeparator"></param>
        /// <returns></returns>
        public virtual string GenerateDisplayName(char propertySeparator, char nameValueSeparator)
        {
            // Properties are joined with PropSep, but the ends are trimmed with propertySeparator,
            // so the trailing separator is removed only when the two match. For example, with
            // PropSep '-' and the parts "a" and "b", "a - b - " becomes "a - b".
            string displayName = "";
            foreach (Property p in ToArray())
            {
                displayName += p.GenerateDisplayName(nameValueSeparator);
                if (propertySep == ' ')
                {
                    displayName += " ";
                }
                else
                {
                    displayName += " " + propertySep + " ";
                }
            }

            string ret = displayName.Trim().Trim(propertySeparator);
            return ret.Trim(new char[] { nameValueSeparator }).Trim();
        }

        /// <summary>
        /// Joins the properties the same way but without name/value text. The parameterless
        /// overload passes PropSep, so the trailing separator is always trimmed.
        /// </summary>
        public virtual string GenerateDisplayName(char propertySeparator)
        {
            string displayName = "";
            foreach (Property p in ToArray())
            {
                displayName += p.GenerateDisplayName();
                if (propertySep == ' ')
                {
                    displayName += " ";
                }
                else
                {
                    displayName += " " + propertySep + " ";
                }
            }

            string ret = displayName.Trim().Trim(propertySeparator).Trim();
            return ret.Trim(propertySeparator);
        }

        public string GenerateDisplayName()
        {
            return GenerateDisplayName(propertySep);
        }

        /// <summary>
        /// Gets or sets the character used to separate two properties
        /// </summary>
        public char PropSep
        {
            get { return propertySep; }
            set { propertySep = value; }
        }

        /// <summary>
        /// Sets all the properties' values to DBNull
        /// </summary>
        public void SetToNull()
        {
            foreach (Property p in props.Values)
            {
                p.SetToNull();
            }
        }

        /// <summary>
        /// Determines if there is at least one property that has the same value in both lists
        /// </summary>
        /// <param name="other"></param>
        /// <param name="and"></param>
        /// <returns></returns>
        public bool IsMatchWith(PropertyDictionary other, bool and)
        {
            // Compares only the names both dictionaries share. When no name is shared, the result
            // is false.
            Property[] intersection = IntersectWith(other);
            if (intersection.Length == 0)
            {
                return false;
            }

            int matches = 0;
            foreach (Property p in intersection)
            {
                // Shared properties that have no value in other are skipped and count neither as a
                // match nor as a mismatch.
                if (p.HasValue)
                {
                    // With "and" set, one mismatch returns false at once; otherwise one match is
                    // enough. In both cases at least one match is needed for true.
                    if (this[p.Name].IsMatchWith(p, false))
                    {
                        matches++;
                    }
                    else if (and)
                    {
                        return false;
                    }
                }
            }

            if(matches > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Returns the properties are contained in both dictionaries
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public Property[] IntersectWith(PropertyDictionary other)
        {
            // The returned instances come from other, not from this dictionary.
            List<Property> ret = new List<Property>();
            foreach (Property p in other)
            {
                if (this.Contains(p))
                {
                    ret.Add(p);
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Determine whether the dictionary has at least one defined property
        /// </summary>
        /// <param name="skipEmptyString">Skip string with empty string value</param>
        /// <returns></returns>
        public bool HasAnyValue(bool skipEmptyString)
        {
            foreach (Property prop in this)
            {
                if (prop.HasValue)
                {
                    // An empty string counts as a value only when skipEmptyString is false. Other
                    // types count whenever HasValue is set.
                    if (prop.Type != PropertyType.Text || prop.StringValue != "" || !skipEmptyString)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Gets the number of properties
        /// </summary>
        public int Count
        {
            get
            {
                return props.Count;
            }
        }

        /// <summary>
        /// Creates an XML string from the properties
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns the XML form, not a display text.
            return ToXml();
        }

        #region IEnumerable<Property> Members

        public IEnumerator<Property> GetEnumerator()
        {
            // Adding or removing properties while enumerating throws; enumerate ToArray() instead.
            return props.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return props.Values.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Gets the value of a property by its name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public object Get(string name)
        {
            // For an unknown name the indexer returns null, so this throws NullReferenceException.
            // The XML overload returns null instead.
            return this[name].Value;
        }

        /// <summary>
        /// Gets the value of a property by its name from a list of properties stored as XML
        /// </summary>
        /// <param name="name"></param>
        /// <param name="xml"></param>
        /// <returns></returns>
        public object Get(string name, string xml)
        {
            // Parses the XML into a new dictionary on every call; this instance is not changed.
            PropertyDictionary pd = new PropertyDictionary();
            pd.FromXml(xml);
            if (pd.Contains(name))
            {
                return pd[name].Value;
            }
            return null;
        }
    }
}
