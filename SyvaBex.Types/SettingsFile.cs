/*
 * Stores named settings sections in an XML file, kept either per user under local application data
 * or in a shared folder at the system drive root. Each path is built from CompanyName, AppName and
 * FileName. GetSection creates sections on demand, and loading reads the file into these in-memory
 * sections while ignoring any failure. Saving rewrites the whole file from every section in
 * memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace SyvaBex.Types
{
	public class SettingsFile
	{
		Dictionary<string, SettingsSection> sections;

		public virtual string AppName { get; set; }
		public virtual string FileName { get; set; }
		public virtual string CompanyName { get; set; }


		SettingsFile()
		{
			sections = new Dictionary<string, SettingsSection>();
			CompanyName = "SyvaBex Solutions";
		}

		public SettingsFile(string appName, string fileName)
			: this()
		{
			this.AppName = appName;
			this.FileName = fileName;
		}

		/// <summary>
		/// Takes the root of the system directory, e.g. "C:\"; where that is empty (Mono), the root of the
		/// common application data folder, e.g. "/".
		/// </summary>
		protected string GetWinDrive()
		{
			string winDir = System.Environment.SystemDirectory;

			return Path.GetPathRoot(string.IsNullOrEmpty(winDir) ? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) : winDir);
		}

		//returns %SYSTEMDRIVE%\<CompanyName>\<AppName>
		protected string CommonAppDataDir()
		{
			// GetWinDrive ends in a separator, so plain concatenation gives a path like "C:\"
			// followed by the company folder; the folder is created if it is missing.
			string dir = GetWinDrive() + CompanyName;
			dir = Path.Combine(dir, AppName);

			if (!Directory.Exists(dir))
				Directory.CreateDirectory(dir);

			return dir;
		}

		//returns %LOCALAPPDATA%\CompanyName\AppName
		protected string UserAppDataDir()
		{
			// The folder is created if it is missing, so both load and save can create
			// directories.
			string dir = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), CompanyName);
			dir = Path.Combine(dir, AppName);
			if (!Directory.Exists(dir))
				Directory.CreateDirectory(dir);

			return dir;
		}

		protected string UserAppData()
		{
			return Path.Combine(UserAppDataDir(), FileName);
		}

		protected string CommonAppData()
		{
			return Path.Combine(CommonAppDataDir(), FileName);
		}

		/// <summary>
		/// A missing name gets a fresh empty section that is stored, so it is also written out on
		/// the next save.
		/// </summary>
		public SettingsSection GetSection(string sectionName)
		{
			if (!sections.ContainsKey(sectionName))
				sections[sectionName] = new SettingsSection();

			return sections[sectionName];
		}

		public void LoadFromCommonAppData()
		{
			LoadSettings(CommonAppData());
		}

		public void SaveToCommonAppData()
		{
			SaveSettings(CommonAppData());
		}

		public void LoadFromUserAppData()
		{
			LoadSettings(UserAppData());
		}

		public void SaveToUserAppData()
		{
			SaveSettings(UserAppData());
		}

		protected virtual void LoadSettings(string filePath)
		{
			
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;

				// A missing or unreadable file throws, the exception is swallowed below, and the
				// sections stay as they were.
				doc.Load(filePath);

				foreach (XmlElement ss in doc.DocumentElement.GetElementsByTagName("Section"))
				{
					// Every Section element under the root is read. One without a Name attribute
					// throws and stops the loading of the remaining sections.
					string secName = ss.Attributes["Name"].Value;
					ObjectReaderWriter rw = ObjectReaderWriter.CreateXmlReader(ss);

					// ReadFrom fills only keys the section already holds, so entries in the file
					// for keys not yet present are not loaded.
					GetSection(secName).ReadFrom(rw);

				}
			}
			catch {}
		}

		/// <summary>
		/// Overwrites the file. The writer is closed even when writing fails.
		/// </summary>
		protected virtual void SaveSettings(string filePath)
		{
			// Writes a Config-root element holding one Section element per in-memory section, each
			// with a Name attribute.
			XmlWriterSettings set = new XmlWriterSettings();
			XmlWriter w = XmlWriter.Create(filePath, set);
			try
			{
				w.WriteStartDocument();
				w.WriteStartElement("Config-root");
				foreach (KeyValuePair<string, SettingsSection> kvp in sections)
				{
					w.WriteStartElement("Section");
					w.WriteAttributeString("Name", kvp.Key);

					ObjectReaderWriter wr = ObjectReaderWriter.CreateXmlWriter(w);
					kvp.Value.WriteTo(wr);
					w.WriteEndElement();
				}
				w.WriteEndElement();
				w.WriteEndDocument();
				w.Flush();
			}
			finally
			{
				w.Close();
			}
		}
	}
}
