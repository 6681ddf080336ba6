/*
 * Gives typed read access over a NameValueCollection: a missing key returns the given default, and
 * an unparsable bool or int also falls back to it.
 */
using System;
using System.Collections.Specialized;

namespace SyvaBex.Common {
	public class NameValueMap {
		NameValueCollection values;
		public NameValueMap( NameValueCollection config ) {
			this.values = config;
		}

		public string GetString( string name, string defVal ) {
			return (values[name] == null) ? defVal : values[name];
		}
		public string GetString( string name ) {
			return GetString( name, "" );
		}

		public bool GetBool( string name, bool defaultValue ) {
			try {
				return Boolean.Parse( GetString( name, defaultValue.ToString( System.Globalization.CultureInfo.InvariantCulture ) ) );
			}
			catch {
				return defaultValue;
			}
		}
		public bool GetBool( string name ) {
			return GetBool( name, false );
		}

		public int GetInt32( string name, int defVal ) {
			try {
				// When the key is missing, the default is turned into invariant text and parsed
				// back; "12x" or a value beyond Int32 range returns defVal.
				return Int32.Parse( GetString( name, defVal.ToString( System.Globalization.CultureInfo.InvariantCulture ) ), System.Globalization.CultureInfo.InvariantCulture );
			}
			catch {
				return defVal;
			}
		}
		public int GetInt32( string name ) {
			return GetInt32( name, 0 );
		}

		public bool ContainsValue( string name ) {
			return (null != values[name]);
		}
	}
}
