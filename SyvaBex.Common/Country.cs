using System;
using System.IO;
using System.Collections.Generic;
using SyvaBex.Common.Properties;

namespace SyvaBex.Common {
	/// <summary>Exposes a pool of countries and their properties</summary>
	public static class Countries {

		private static List<Country> list;
		private static List<Country> listEU;

		/// <summary>Static constructor initializses the internal pool of countries</summary>
		static Countries() {
			// Any exception in this constructor makes the class unusable for the rest of the
			// process.
			list = new List<Country>();
			using (StringReader reader = new StringReader(Resources.countries)){
				string line = "";
				while ((line = reader.ReadLine()) != null) {
					// One country per line. An empty line still adds a country with an empty name.
					list.Add(new Country(line));
				}
			}
			listEU = new List<Country>();
			using (StringReader reader = new StringReader(Resources.EUCountries)) {
				string line = "";
				while ((line = reader.ReadLine()) != null) {
					foreach (Country c in list) {
						// Case-insensitive match by name. EU names missing from the main list are
						// dropped, and a name listed twice in the main list is added twice.
						if (c.Name.ToLower() == line.ToLower()) {
							listEU.Add(c);
						}
					}
				}
			}
		}

		/// <summary>Gets an array of all available countries</summary>
		/// <returns></returns>
		public static Country[] GetCountries() {
			// Returns a copy, so changing the array leaves the pool intact.
			return list.ToArray();
		}

		/// <summary>Gets an array of all EU countries</summary>
		/// <returns></returns>
		public static Country[] GetEUCountries() {
			return listEU.ToArray();
		}

		/// <summary>Determines whether a specified country is an EU country</summary>
		/// <param name="c">The country to check</param>
		/// <returns></returns>
		public static bool IsEU(Country c) {
			if(c == null) {
				throw new ArgumentNullException("c");
			}
			return IsEU(c.Name);
		}

		/// <summary>Determines whether a specified country is an EU country</summary>
		/// <param name="cn">The name of the country to check</param>
		/// <returns></returns>
		public static bool IsEU(string cn) {
			// An empty name also throws, so IsEU on a country with an empty name throws.
			if (string.IsNullOrEmpty(cn)) {
				throw new ArgumentNullException("cn");
			}
			foreach (Country c in listEU) {
				if (c.Name.ToLower() == cn.ToLower()) {
					return true;
				}
			}
			return false;
		}

	}

	/// <summary>Identifies a country</summary>
	public class Country	:	IEquatable<Country>, IEquatable<string>, IComparable<Country>{

		private string name = "";
		private string numericCode = "";
		private string code3 = "";

		///<summary>Construct from the objects pool</summary>
		internal Country(string line) {
			// Fields are name;numeric code;3-letter code. Missing trailing fields stay "".
			string[] part = line.Split(new char[] { ';' });
			if (part.Length > 0) {
				name = part[0];
			}
			if (part.Length > 1) {
				numericCode = part[1];
			}
			if (part.Length > 2) {
				code3 = part[2];
			}
		}


		///<summary>Gets whether the country is an EU country</summary>
		public bool IsEU {
			get {
				return Countries.IsEU(this);
			}
		}

		///<summary>Gets the name of the country</summary>
		public string Name {
			get {
				return name;
			}
		}

		///<summary>Gets the numeric code of the country</summary>
		public string NumericCode {
			get {
				return numericCode;
			}
		}

		///<summary>Gets the 3 chars alphanumeric code</summary>
		public string AlphaNumericCode3 {
			get {
				return code3;
			}
		}

		///<summary>Gets the name of the country</summary>
		public override string ToString() {
			return name;
		}

		/// <summary>Returns whether the current object is equal to the passed one</summary>
		public bool Equals(Country other) {
			// Equality compares names only, ignoring case.
			return other != null && other.name.ToLower() == name.ToLower();
		}

		/// <summary>Returns whether the current object's country name is equal to the passes string</summary>
		public bool Equals(string other) {
			return !string.IsNullOrEmpty(other) && other.ToLower() == name.ToLower();
		}

		/// <summary>Makes possible to order a collection/array of countries by their name</summary>
		public int CompareTo(Country other) {
			if (other == null) {
				// A null other sorts after every country.
				return -1;
			}
			// Orders by lowercased name.
			return this.name.ToLower().CompareTo(other.name.ToLower());
		}
	}
}
