/*
 * Holds one named, typed value (text, numeric, yes/no, date or an untyped Any), decides how it is
 * shown as a display string, and stores it to and from XML. The type is either given directly,
 * which fills in a default value, or inferred from the first value by Init. After that, the Value
 * setter accepts only values that fit the type and keeps numbers as decimal. ReadFromXml reads
 * back the elements that WriteToXml writes. GenerateDisplayName builds text from Dns, Name, Sep
 * and the value, and IsMatchWith compares two properties value by value.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using SyvaBex.Common.DataAccess;

namespace SyvaBex.Common
{
    /// <summary>
    /// Type and value are kept consistent only by the constructors, Init, InitDefault and the Value
    /// setter; the typed accessors and SetToNull write the field directly.
    /// </summary>
    public class Property : DataObject
    {
        /// <summary>
        /// Kind of the held value; changing it through the Type property discards the value.
        /// </summary>
        private PropertyType type;

        /// <summary>
        /// Null means no value (see HasValue); for Numeric it holds a decimal whenever it was set
        /// through Init or Value.
        /// </summary>
        private object value;

        private string name = "";

        private DisplayNameSpecification dns;

        /// <summary>
        /// Separator placed between name and value by GenerateDisplayName(); it is a space unless
        /// set or read from XML.
        /// </summary>
        private char sep = ' ';

        /// <summary>
        /// Optional caption text; when it is empty, Caption falls back to Name and WriteToXml
        /// leaves it out.
        /// </summary>
        private string displayName = "";

        /// <summary>
        /// Lists of allowed values for callers to fill; neither list is read or written by the XML
        /// methods.
        /// </summary>
        private List<string> possibleValues = new List<string>();

        private List<object> possibleValuesAny = new List<object>();


        public Property()
        {
        }

        /// <summary>
        /// The type is inferred from the runtime type of value, e.g. new Property("Qty", 5) becomes
        /// Numeric holding 5M; a null value throws ArgumentNullException before the name is set.
        /// </summary>
        public Property(string name, object value)
        {
            Init(value);
            this.name = name;
        }

        /// <summary>
        /// Each of the four concrete types gets a default (false, empty string, 0.00M or the
        /// current time); Any leaves the value null.
        /// </summary>
        public Property(string name, PropertyType type)
        {
            this.name = name;
            this.type = type;
            switch (type)
            {
                case PropertyType.YesNo:
                    this.value = false;
                    break;
                case PropertyType.Text:
                    this.value = "";
                    break;
                case PropertyType.Numeric:
                    this.value = 0.00M;
                    break;
                case PropertyType.Date:
                    this.value = DateTime.Now;
                    break;
            }
        }

        /// <summary>
        /// Uses the same defaults as the (name, type) constructor, so it can refill a value that
        /// the Type setter has cleared; Any gets null.
        /// </summary>
        public void InitDefault() {
            switch (this.type)
            {
                case PropertyType.Date:
                    this.value = DateTime.Now;
                    break;
                case PropertyType.Text:
                    this.value = "";
                    break;
                case PropertyType.YesNo:
                    this.value = false;
                    break;
                case PropertyType.Numeric:
                    this.value = 0.00M;
                    break;
                default:
                    this.value = null;
                    break;
            }
        }

        /// <summary>
        /// These helpers call GetType, so callers must rule out null first, as Init and the Value
        /// setter do.
        /// </summary>
        private bool IsText(object value)
        {
            return value.GetType() == typeof(string);
        }

        private bool IsDate(object value)
        {
            return value.GetType() == typeof(DateTime);
        }

        private bool IsNumeric(object value)
        {
            // int, float and double count as Numeric; they are stored as decimal, the type that
            // NumericValue and ClsType use.
            return value.GetType() == typeof(int) || value.GetType() == typeof(decimal) || value.GetType() == typeof(float) || value.GetType() == typeof(double);
        }

        private bool IsYesNo(object value)
        {
            return value.GetType() == typeof(bool);
        }

        /// <summary>
        /// The checks run in the order text, numeric, yes/no, date; anything else becomes Any and
        /// is stored as given.
        /// </summary>
        private void Init(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            else if (IsText(value))
            {
                this.type = PropertyType.Text;
            }
            else if (IsNumeric(value))
            {
                this.type = PropertyType.Numeric;
                // The parameter is reassigned so that the decimal, not the original int or double,
                // is what gets stored below; e.g. 2.5f is kept as 2.5M.
                value = Convert.ToDecimal(value);
            }
            else if (IsYesNo(value))
            {
                this.type = PropertyType.YesNo;
            }
            else if (IsDate(value))
            {
                this.type = PropertyType.Date;
            }
            else
            {
                this.type = PropertyType.Any;
            }
            this.value = value;
        }

        public PropertyType Type
        {
            get { return type; }
            // Setting the type drops the current value, since it may no longer fit; call
            // InitDefault or set Value afterwards to fill it.
            set
            {
                this.type = value;
                this.value = null;
            }
        }
        
        /// <summary>
        /// Gives the CLR type for the four concrete types; Any has no matching type and throws
        /// InvalidOperationException.
        /// </summary>
        public Type ClsType {
            get
            {
                switch (type)
                {
                    case PropertyType.Date:
                        return typeof(DateTime);
                    case PropertyType.Numeric:
                        return typeof(decimal);
                    case PropertyType.Text:
                        return typeof(string);
                    case PropertyType.YesNo:
                        return typeof(bool);
                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public object Value
        {
            get { return this.value; }
            // Null is always accepted; otherwise the value must match the current type, or the
            // type must be Any. E.g. with type Numeric, 7 is stored as 7M, while "7" throws
            // ArgumentOutOfRangeException.
            set {
                
                if (value == null)
                {
                    this.value = null;
                }
                else if (IsText(value) && (this.type == PropertyType.Text ))
                {
                    this.value = value;
                }
                else if (IsNumeric(value) && (this.type == PropertyType.Numeric))
                {
                    this.value = Convert.ToDecimal(value);
                }
                else if (IsDate(value) && (this.type == PropertyType.Date))
                {
                    this.value = value;
                }
                else if (IsYesNo(value) && (this.type == PropertyType.YesNo))
                {
                    this.value = value;
                }
                else if (this.type == PropertyType.Any)
                {
                    this.value = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        public bool HasValue
        {
            get { return this.value != null; }
        }

        public DisplayNameSpecification Dns
        {
            get { return dns; }
            set { dns = value; }
        }

        public char Sep {
            get { return sep; }
            set { sep = value; }
        }

        /// <summary>
        /// The typed getters cast, so reading a value of another type throws, and for the three
        /// value types so does reading null. The setters store the value without the type check
        /// that Value performs.
        /// </summary>
        public bool BoolValue {
            get { return (bool)value; }
            set { this.value = value; }
        }

        public DateTime DateValue {
            get { return (DateTime)value; }
            set { this.value = value; }
        }

        public string StringValue {
            get { return (string)value; }
            set { this.value = value; }
        }

        public decimal NumericValue {
            get { return (decimal)value; }
            set { this.value = value; }
        }

        public string DisplayName {
            get { return this.displayName; }
            set { this.displayName = value; }
        }

        public string Caption
        {
            get
            {
                return (string.IsNullOrEmpty(this.displayName) ? this.name : this.displayName);
            }
        }

        /// <summary>
        /// Returns the live list itself, so callers add and remove items directly.
        /// </summary>
        public IList<string> PossibleValues
        {
            get
            {
                return this.possibleValues;
            }
        }

        public IList<object> PossibleValuesAny
        {
            get
            {
                return this.possibleValuesAny;
            }
        }
   


        public override void ReadFromXml(XmlElement e) {
            ElementReader element = new ElementReader(e);

            // Enum.Parse throws on a Type name that is not a PropertyType member, so a bad element
            // fails the whole read.
            this.type = (PropertyType)Enum.Parse(typeof(PropertyType), element.GetString("Type"));
            this.name = element.GetString("Name");

            // A missing Value element means no value. Any has no case below, and WriteToXml never
            // writes a Value for Any.
            if (e["Value"] == null)
            {
                this.value = null;
            }
            else
            {
                switch (this.type) {
                    case PropertyType.Text:
                        this.value = element.GetString("Value");
                        break;
                    case PropertyType.Numeric:
                        this.value = element.GetDecimal("Value");
                        break;
                    case PropertyType.YesNo:
                        this.value = element.GetBool("Value");
                        break;
                    case PropertyType.Date:
                        this.value = element.GetDateTime("Value");
                        break;
                }
            }
            this.dns = (DisplayNameSpecification)Enum.Parse(typeof(DisplayNameSpecification), element.GetString("Dns", "None"));
            // Only the first character of NameValSep is used; a missing or empty element gives a
            // space.
            if (e["NameValSep"]!=null && e["NameValSep"].InnerText!="")
            {
                this.sep = e["NameValSep"].InnerText[0];
            }
            else
            {
                this.sep = ' ';
            }
            this.displayName = element.GetString("DisplayName", "");
        }

        public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
        {
            // writeElement decides whether ElementWriter is given the name "Property" or an empty
            // name.
            using (ElementWriter element = new ElementWriter(writer, writeElement ? "Property" : ""))
            {
                element.WriteString("Type", this.type.ToString());
                element.WriteString("Name", this.name);
                element.WriteString("Dns", this.dns.ToString());
                element.WriteString("NameValSep", this.sep.ToString());
                if (!string.IsNullOrEmpty(this.displayName))
                {
                    element.WriteString("DisplayName", this.displayName);
                }
                // No Value element is written when the value is null or the type is Any, so both
                // read back as null.
                if (this.value != null)
                {
                    if (this.type != PropertyType.Any)
                    {
                        // A value that cannot be converted to the type is caught here and its
                        // Value element is left out, so it also reads back as null.
                        try
                        {
                            switch (this.type)
                            {
                                case PropertyType.Date:
                                    element.WriteDate("Value", Convert.ToDateTime(this.value));
                                    break;
                                case PropertyType.Numeric:
                                    element.WriteDecimal("Value", Convert.ToDecimal(this.value));
                                    break;
                                case PropertyType.Text:
                                    element.WriteString("Value", Convert.ToString(this.value));
                                    break;
                                case PropertyType.YesNo:
                                    element.WriteBool("Value", Convert.ToBoolean(this.value));
                                    break;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the stored object's own ToString, so decimals and dates follow the current culture;
        /// no value gives an empty string.
        /// </summary>
        public override string ToString()
        {
            if (this.HasValue == false)
            {
                return "";
            }

            return value.ToString();
        }

        #region Przygotowanie danych do wyswietlenia w kolumnie tabeli z uwzglednieniem pola displayname i NameValSep

        /// <summary>
        /// For YesNo, both non-None modes return the name when the value is true, and an empty
        /// string when it is false or null; e.g. a "Paid" flag shows as "Paid" or as nothing.
        /// </summary>
        public virtual string GenerateDisplayName(char sep)
        {

            switch (this.dns)
            {
                case DisplayNameSpecification.None:
                    return "";
                case DisplayNameSpecification.ValueOnly:
                    if (type == PropertyType.YesNo)
                        if (this.HasValue && (bool)(this.value)==true)
                            return name;
                        else
                            return "";
                    else
                        return this.ToString();
                case DisplayNameSpecification.NameValue:
                    if (type == PropertyType.YesNo)
                        if (this.HasValue && (bool)(this.value) == true)
                            return name;
                        else
                            return "";
                    else
                    {
                        // Name, separator and value are joined, then spaces and sep are trimmed
                        // from both ends so a missing part leaves no dangling separator. With name
                        // "Qty", sep ':' and 12M this gives "Qty:12"; with no value it gives
                        // "Qty"; with an empty name it gives "12".
                        string value = string.Format("{0}{1}{2}", this.name, sep, this.ToString()).Trim().Trim(sep).Trim();
                        return value.Trim(sep).Trim(); 
                    }
                default:
                    return "";
            }
        }

        /// <summary>
        /// Uses the separator stored in Sep, which ReadFromXml fills from NameValSep.
        /// </summary>
        public string GenerateDisplayName()
        {
            return GenerateDisplayName(this.sep);
        }
        
        #endregion

        /// <summary>
        /// Clears the value but keeps the type, unlike setting Type.
        /// </summary>
        public void SetToNull() {
            this.value = null;
        }

        /// <summary>
        /// Sprawdza, czy ta wartosc jest identyczna z inną wartoscią.
        /// Uwaga. Porównuje tylko Value, i ewentualnie Name. Nie sprawdza np DisplayName
        /// </summary>
        /// <param name="otherProp"></param>
        /// <param name="compareNames">CZy uwzgledniać nazwe porównywanych wartości</param>
        /// <returns>Jesli ValueType jest różny, lub nazwy rozne(usawione powyzej) lub null wartość null</returns>
        public bool IsMatchWith(Property otherProp, bool compareNames)
        {
            // A property without a value never matches, not even another property without a value.
            if (this.HasValue == false || otherProp.HasValue == false)
            {
                return false;
            }
            if (this.type != otherProp.type)
            {
                return false;
            }
            // Names are compared case-insensitively by lowercasing both sides.
            if (compareNames && this.name.ToLower() != otherProp.name.ToLower())
            {
                return false;
            }
            switch (this.type)
            {
                case PropertyType.YesNo:
                    return this.BoolValue == otherProp.BoolValue;
                case PropertyType.Date:
                    return this.DateValue == otherProp.DateValue;
                case PropertyType.Numeric:
                    return this.NumericValue == otherProp.NumericValue;
                case PropertyType.Text:
                    // Text goes through Wildcard.CheckString, with this value as the first
                    // argument, rather than through plain equality.
                    return Wildcard.CheckString(this.StringValue, otherProp.StringValue);
            }
            // Only Any reaches this line, so two Any properties never match.
            return false;
        }
    }
}
