/*
 * Typed settings backed by a PropertyDictionary and saved as one XML blob per name through
 * DbConfiguration. Construction loads the blob, which also creates the database row that Save
 * later updates. Getters return the default when a key is missing or has no value, and setters add
 * or overwrite.
 */
using System;

namespace SyvaBex.Common
{
    public class DbConfigurationSettings : PropertyDictionary
    {
        private DbConfiguration dbConfig;
        private string name = "";

        protected DbConfigurationSettings(string name, DbConfiguration dbConfig)
        {
            this.name = name;
            this.dbConfig = dbConfig;

            // For a new name, this also inserts an empty row, which Save relies on.
            string xml = dbConfig.GetConfiguration(name);

            if (xml != "")
            {
                FromXml(xml);
            }
        }

        /// <summary>
        /// Keys match regardless of case, because the dictionary lower-cases property names.
        /// </summary>
        public bool GetBool(string column, bool defaultValue)
        {
            if (!this.Contains(column))
            {
                return defaultValue;
            }
            else
            {
                if (!this[column].HasValue)
                {
                    return defaultValue;
                }
                else
                {
                    // Throws InvalidCastException if the stored value is not a bool, for example
                    // after SetInt32 has stored text under the same key.
                    return (bool)this[column].Value;
                }
            }
        }

        public void SetBool(string column, bool value)
        {
            if (this.Contains(column))
            {
                this[column].Value = value;
            }
            else
            {
                this.Add(column, value);
            }
        }

        public string GetString(string column, string defauleValue)
        {
            if (!this.Contains(column))
            {
                return defauleValue;
            }
            else
            {
                if (!this[column].HasValue)
                {
                    return defauleValue;
                }
                else
                {
                    return (string)this[column].Value;
                }
            }
        }

        public void SetString(string column, string value)
        {
            if (this.Contains(column))
            {
                this[column].Value = value;
            }
            else
            {
                this.Add(column, value);
            }
        }

        /// <summary>
        /// Integers are kept as text. A missing key with default 80 formats to "80" and parses back
        /// to 80, while non-numeric stored text throws FormatException.
        /// </summary>
        public int GetInt32(string column, int defaultValue)
        {
            return Int32.Parse(GetString(column, defaultValue.ToString()));
        }



        public void SetInt32(string column, Int32 value)
        {
            SetString(column, value.ToString());
        }

        /// <summary>
        /// Writes the current properties as XML into the row created during construction.
        /// </summary>
        public void Save()
        {
            dbConfig.PutConfiguration(name, this.ToXml());
        }
    }
}
