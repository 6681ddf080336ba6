/*
 * Keeps named sections of properties in memory and stores them as an XML file, either next to the
 * running executable or under the per-user local application data folder, with FormatPath choosing
 * the file. The Get methods store a missing key's default in its section, so the next save writes
 * it. The Put methods update values or add new ones. Reading rebuilds all sections from Section
 * elements with a Name attribute, and writing emits one such element per section, so a save
 * followed by a load gives the same sections back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SyvaBex.Common {
	public class Settings : DataObject {
		Dictionary<string, PropertyDictionary> sections = new Dictionary<string, PropertyDictionary>();
		string settingsFileName = "";
		string applicationName = "";
		string companyName = "SyvaBex Solutions";
		public Settings( string settingsFileName, string applicationName ) {
			this.settingsFileName = settingsFileName;
			this.applicationName = applicationName;
		}

		/// <summary>
		/// An unknown name gets an empty section that is registered at once, so every call returns
		/// a non-null dictionary and later adds land in the stored one.
		/// </summary>
		public PropertyDictionary GetSection( string name ) {
			if( sections.ContainsKey( name ) ) {
				return sections[name];
			}

			PropertyDictionary res = new PropertyDictionary();
			sections.Add( name, res );
			return res;
		}

		public void LoadFromApplicationFolder() {
			string path = FormatPath( true, true );
			try {
				FromFile( path );
			}
			catch {
				// A missing or malformed file, or any other read failure, leaves no sections
				// rather than a partial set, so the Get methods then return their defaults.
				sections.Clear();
			}
		}

		public void LoadFromUserFolder() {
			// createDirectory is true here too, so even loading creates the per-user folder.
			string path = FormatPath( false, true );
			try {
				FromFile( path );
			}
			catch {
				sections.Clear();
			}
		}

		public void SaveToApplicationFolder() {
			try {
				// Write failures are swallowed here.
				ToFile( FormatPath( true, true ), System.Xml.ConformanceLevel.Document, true );
			}
			catch { }
		}

		public void SaveToUserFolder() {
			// Unlike the application-folder save, exceptions from writing reach the caller.
			ToFile( FormatPath( false, true ), System.Xml.ConformanceLevel.Document, true );
		}

		/// <summary>
		/// For example, settingsFileName "main" gives &lt;executable folder&gt;\main.xml or
		/// &lt;per-user folder&gt;\main.xml; createDirectory only matters for the per-user path.
		/// </summary>
		public string FormatPath( bool applicationFolder, bool createDirectory ) {
			string path = "";
			if( applicationFolder ) {
				string d = Utils.GetCurrentProcessDirectory();
				path = System.IO.Path.Combine( d, settingsFileName + ".xml" );
			}
			else {
				string folder = Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData );
				// TrimEnd avoids a doubled separator. For example, applicationName "Inventory"
				// gives <LocalApplicationData>\SyvaBex Solutions\Inventory.
				folder = folder.TrimEnd( '\\' ) + "\\" + companyName + "\\" + applicationName;
				if( createDirectory ) {
					Utils.SafeCreateDirectory( folder );
				}
				path = System.IO.Path.Combine( folder, settingsFileName + ".xml" );
			}
			return path;
		}

		public override void ReadFromXml( System.Xml.XmlElement e ) {
			// Clears first, so sections absent from the XML do not survive a reload.
			sections.Clear();
			foreach( System.Xml.XmlNode c in e.ChildNodes ) {
				if( c.NodeType == System.Xml.XmlNodeType.Element && c.Name == "Section" ) {
					System.Xml.XmlElement section = c as System.Xml.XmlElement;
					if( section.HasAttribute( "Name" ) ) {
						string sectionName = section.Attributes["Name"].Value;

						PropertyDictionary pdict = new PropertyDictionary();
						pdict.ReadFromXml( c as System.Xml.XmlElement );
						// With duplicate names the first Section wins and later ones are dropped.
						if( !sections.ContainsKey( sectionName ) ) {
							sections.Add( sectionName, pdict );
						}
					}
				}
			}
		}

		public override void WriteToXml( System.Xml.XmlWriter writer, bool writeElement ) {
			// The wrapper element is named Sections only when writeElement is true; each section's
			// properties go directly inside its Section element, as ReadFromXml expects.
			using( new SyvaBex.Common.DataAccess.ElementWriter( writer, writeElement ? "Sections" : "" ) ) {
				foreach( KeyValuePair<string, PropertyDictionary> p in sections ) {
					writer.WriteStartElement( "Section" );
					writer.WriteAttributeString( "Name", p.Key );
					p.Value.WriteToXml( writer, false );
					writer.WriteEndElement();
				}
			}
		}

		#region PropertyAccess
		/// <summary>
		/// Like GetString and GetBool, a missing key gets the default stored (here as decimal)
		/// before it is returned; an existing key ignores the default.
		/// </summary>
		public int GetInt32( string section, string name, int defValue ) {
			PropertyDictionary sctn = GetSection( section );
			if( sctn.Contains( name ) ) {
				return (int)sctn[name].NumericValue;
			}
			else {
				sctn.Add( name, (decimal)defValue );
				return defValue;
			}
		}
		public string GetString( string section, string name, string defValue ) {
			PropertyDictionary sctn = GetSection( section );
			if( sctn.Contains( name ) ) {
				return sctn[name].StringValue;
			}
			else {
				sctn.Add( name, defValue );
				return defValue;
			}
		}
		public bool GetBool( string section, string name, bool defValue ) {
			PropertyDictionary sctn = GetSection( section );
			if( sctn.Contains( name ) ) {
				return sctn[name].BoolValue;
			}
			else {
				sctn.Add( name, defValue );
				return defValue;
			}
		}
		public void PutInt32( string section, string name, int val ) {
			PropertyDictionary sctn = GetSection( section );
			if( sctn.Contains( name ) ) {
				sctn[name].NumericValue = val;
			}
			else {
				sctn.Add( name, (decimal)val );
			}
		}
		public void PutString( string section, string name, string val ) {
			PropertyDictionary sctn = GetSection( section );
			if( sctn.Contains( name ) ) {
				sctn[name].StringValue = val;
			}
			else {
				sctn.Add( name, val );
			}
		}
		public void PutBool( string section, string name, bool val ) {
			PropertyDictionary sctn = GetSection( section );
			if( sctn.Contains( name ) ) {
				sctn[name].BoolValue= val;
			}
			else {
				sctn.Add( name, val );
			}
		}
		#endregion
	}

	public class ApplicationSettins : Settings {
		public ApplicationSettins( string settingsFileName, string applicationName )
			: base( settingsFileName, applicationName ) {
		}

		/// <summary>
		/// Unlike the base Get methods, this never stores defVal. Stored "10,20,300,200" gives
		/// Rectangle(10,20,300,200); three parts, a non-string value or a part such as "a" gives
		/// defVal.
		/// </summary>
		public Rectangle GetRect( string section, string name, Rectangle defVal ) {
			try {
				PropertyDictionary s = GetSection( section );
				if( s == null )
					return defVal;

				if( !s.Contains( name ) )
					return defVal;

				object o = s.Get( name );
				string val = o as string;
				if( val == null ) {
					return defVal;
				}

				string[] lst = val.Split( ',' );
				if( lst.Length != 4 ) {
					return defVal;
				}

				// A FormatException or OverflowException from parsing lands in the catch and
				// yields defVal.
				int x = Int32.Parse( lst[0] );
				int y = Int32.Parse( lst[1] );
				int w = Int32.Parse( lst[2] );
				int h = Int32.Parse( lst[3] );

				return new Rectangle( x, y, w, h );
			}
			catch {
				return defVal;
			}
		}

		public void PutRect( string section, string name, Rectangle rect ) {
			// Produces the layout GetRect splits on, e.g. X=10, Y=20, W=300, H=200 becomes
			// "10,20,300,200".
			string val = String.Format( "{0},{1},{2},{3}", rect.X, rect.Y, rect.Width, rect.Height );

			PropertyDictionary sdict = GetSection( section );
			if( sdict.Contains( name ) ) {
				sdict[name].Value = val;
			}
			else {
				sdict.Add( new Property( name , val ) );
			}
		}
	}
}
