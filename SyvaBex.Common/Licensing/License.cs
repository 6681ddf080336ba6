/*
 * Represents a product license decoded from a key string, activates it through a web service, and
 * stores it on disk as encrypted XML backed by a registry marker. Parse reads fixed character
 * ranges of the key as hexadecimal fields. ToFile encrypts the XML with a newly generated Rijndael
 * key kept in a separate binary file, and the first save also plants uniqueID under a randomly
 * chosen CLSID subkey. FromFile decrypts and reads the file, then throws if that registry value no
 * longer matches uniqueID. RegisterLicense and InitAppLicense keep one process-wide license and
 * show the license dialog when none loads or the license has expired.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using SyvaBex.Common.DataAccess;
using System.Windows.Forms;
using System.Net.Mail;
using Microsoft.Win32;
using System.Security.Cryptography;

namespace SyvaBex.Common.Licensing
{
	/// <summary>
	/// Parse throws this for any malformed key.
	/// </summary>
	public class LicenseException: Exception
	{
		public LicenseException()
		{
		}

		public LicenseException(string message)
			: base(message)
		{
		}
	}

	public class License: DataObject
	{
		private ProductFlags product;
		private LicenseFlags flags;
		/// <summary>
		/// Defaults to the construction time. Parse replaces it with the date encoded in the key.
		/// </summary>
		private DateTime creationDate = DateTime.Now;
		/// <summary>
		/// These defaults apply until Parse decodes the key's own values.
		/// </summary>
		private int maxActivation = 3;
		private int durationInMonths = 3;
		private int additional;
		private int uniqueID = 0;
		private string organizationName = "";
		private string emailAddress = "";
		private string phoneNumber = "";
		private string streetAddress = "";
		private string city = "";
		private string stateProvice = "";
		private string zip = "";
		private string country = "";
		private string fax = "";
		private string webPage = "";
		private bool activated;
		private int activationCounter = 0;
		/// <summary>
		/// strRandomGuid is the registry value name and strRegistryGuid is the CLSID subkey that
		/// holds it. Both stay empty until the first ToFile, and both are persisted in the XML.
		/// </summary>
		private string strRandomGuid = "";
		private string strRegistryGuid = "";
		private bool disabled = false;
		string licenseKey = "";
		string hardwareID = "";

		public License()
		{
		}

		public static License FromLicenseKey(string key)
		{
			License license = new License();
			license.Parse(key);

			return license;
		}

		public ProductFlags Product
		{
			get { return product; }
			set { product = value; }
		}

		public LicenseFlags LicenseFlags
		{
			get { return flags; }
			set { flags = value; }
		}

		/// <summary>
		/// The date of the license's creation. Licenses flagged as LicenseFlags.Expires
		/// expire Duration months after this date.
		/// </summary>
		public DateTime CreationDate { get { return creationDate; } }

		/// <summary>
		/// Maximum number of activations for the license key.
		/// </summary>
		public int MaxActivations
		{
			get { return maxActivation; }
			set { maxActivation = value; }
		}

		/// <summary>
		/// Additional information encoded in the license key.
		/// </summary>
		public int AdditionalInfo
		{
			get { return additional; }
			set { additional = value; }
		}

		/// <summary>
		/// Each license contains a uniqueID number. It can be used to keep track of licenses.
		/// </summary>
		public int UniqueID
		{
			get { return uniqueID; }
			set { uniqueID = value; }
		}

		/// <summary>
		/// Duration of the license in months. After this period of time has passed since the
		/// CreationDate the license will expire (only if the license flags
		/// are LicenseFlags.Expires).
		/// </summary>
		public int Duration
		{
			get { return durationInMonths; }
			set { durationInMonths = value; }
		}

		/// <summary>
		/// Name of the organization.
		/// </summary>
		public virtual string OrganizationName { get { return organizationName; } }

		/// <summary>
		/// Contact email.
		/// </summary>
		public virtual string Email
		{
			get { return emailAddress; }
			set { emailAddress = value; }
		}
		/// <summary>
		/// Contact phone.
		/// </summary>
		public virtual string Phone
		{
			get { return phoneNumber; }
			set { phoneNumber = value; }
		}
		/// <summary>
		/// Contact fax.
		/// </summary>
		public virtual string Fax
		{
			get { return fax; }
			set { fax = value; }
		}
		/// <summary>
		/// Contact web page URL.
		/// </summary>
		public virtual string WebPage
		{
			get { return webPage; }
			set { webPage = value; }
		}

		/// <summary>
		/// Street name and number of the customer (contact) billing address.
		/// </summary>
		public virtual string StreetAddress
		{
			get { return streetAddress; }
			set { streetAddress = value; }
		}

		/// <summary>
		/// City of the customer (contact) address.
		/// </summary>
		public virtual string City
		{
			get { return city; }
			set { city = value; }
		}

		/// <summary>
		/// Name of the state or province of the billing address.
		/// </summary>
		public virtual string State
		{
			get { return stateProvice; }
			set { stateProvice = value; }
		}

		/// <summary>
		/// The zip / post code of the billing address.
		/// </summary>
		public virtual string Zip
		{
			get { return zip; }
			set { zip = value; }
		}

		/// <summary>
		/// The country name of the billing address.
		/// </summary>
		public virtual string Country
		{
			get { return country; }
			set { country = value; }
		}

		public bool IsDemoLicense
		{
			// This is an equality test, not a bit test, so a key that has Expires combined with
			// any other flag is not treated as a demo.
			get { return flags == LicenseFlags.Expires; }
		}

		public bool ActivationRequired { get { return flags == LicenseFlags.ActivationRequired; } }

		public virtual string LicenseKey { get { return licenseKey; } }

		public virtual bool Disabled { get { return disabled; } }

		public virtual int ActivationCounter { get { return activationCounter; } }
		public virtual string HardwareID { get { return hardwareID; } }


		public virtual bool IsExpired
		{
			get
			{
				// Expiry is CreationDate plus Duration months, compared against local time.
				// AddMonths clamps to the month's end, so a creation on day 31 with Duration 1
				// expires on the last day of the following month.
				if(IsDemoLicense)
					return DateTime.Now > CreationDate.AddMonths(Duration);
				return false;
			}
		}

		/// <summary>
		/// Before decoding, every character above 'F' except '-' becomes '0', so lower-case letters
		/// are read as zero digits. The hexadecimal fields sit at fixed positions: 0-3 product,
		/// 5-13 date, 15-16 flags, 17-18 max activations, 20-21 duration, 22-23 additional, 25-28
		/// unique ID. A key shorter than 29 characters, or one with a bad digit, ends in a
		/// LicenseException. Fields are assigned as they decode, so a failure partway leaves the
		/// earlier fields already overwritten.
		/// </summary>
		public void Parse(string key)
		{
			string k = "";

			foreach(char ch in key)
			{
				if(ch > 'F' && ch != '-')
					k += '0';
				else
					k += ch;
			}

			try
			{
				int pt = LicenseUtils.DecodeInt(k.Substring(0, 4));
				product = (ProductFlags)pt;

				creationDate = LicenseUtils.DecodeDate(k.Substring(5, 9));

				int lf = LicenseUtils.DecodeInt(k.Substring(15, 2));
				flags = (LicenseFlags)lf;

				maxActivation = LicenseUtils.DecodeInt(k.Substring(17, 2));
				durationInMonths = LicenseUtils.DecodeInt(k.Substring(20, 2));
				additional = LicenseUtils.DecodeInt(k.Substring(22, 2));
				uniqueID = LicenseUtils.DecodeInt(k.Substring(25, 4));
			}
			catch(LicenseException error)
			{
				throw error;
			}
			catch(Exception)
			{
				throw new LicenseException("The license is invalid");
			}
		}

		public virtual string Generate()
		{
			return "";
		}

		#region IBindable Members

		/// <summary>
		/// Returns an empty string on success and a message otherwise. Only on success are
		/// organizationName, uniqueID and licenseKey stored, and no other field is touched.
		/// </summary>
		public string Activate(string licenseKey, int uniqueID, string organizationName)
		{
			try
			{
				ActivationService.SyvaBexActivation client = new SyvaBex.Common.Licensing.ActivationService.SyvaBexActivation();

				// An activation.ini file next to the executable overrides the service URL. A
				// missing, empty or unreadable file falls back to the built-in address.
				string fn = Path.Combine(Utils.GetCurrentProcessDirectory(), "activation.ini");
				if(!File.Exists(fn))
				{
					client.Url = "http://activation.example/licenseactivationservice/service.asmx";
				}
				else
				{
					try
					{
						string u = File.ReadAllText(fn);
						u = u.Trim();
						u = u.Trim(new char[] { '\n', '\r' });
						if(string.IsNullOrEmpty(u))
						{
							client.Url = "http://activation.example/licenseactivationservice/service.asmx";
						}
						else
						{
							client.Url = u;
						}
					}
					catch(Exception)
					{
						client.Url = "http://activation.example/licenseactivationservice/service.asmx";
					}
				}

				// The hardware ID is sent along with the key, and an empty reply means the service
				// accepted the activation.
				string res = client.ActivateLicense(licenseKey, uniqueID, HardwareIdentity.GetHardwareID(true));

				if(string.IsNullOrEmpty(res))
				{
					this.organizationName = organizationName;
					this.uniqueID = uniqueID;
					this.licenseKey = licenseKey;
				}
				return res;
			}
			catch(Exception)
			{
				// Every exception, such as a bad configured URL or a network failure, is reported
				// as this same message instead of propagating.
				return "Activation failed. Check your Internet connection and try again";
			}
		}

		/// <summary>
		/// Stores the activation data without contacting the service.
		/// </summary>
		internal void InternalActivate(string licenseKey, int uniqueID, string organizationData)
		{
			this.organizationName = organizationData;
			this.uniqueID = uniqueID;
			this.licenseKey = licenseKey;
		}

		public override void ReadFromXml(XmlElement e)
		{
			ElementReader er = new ElementReader(e);

			string k = er.GetString("LicenseKey");
			// The key is parsed before it is stored, so a malformed key throws LicenseException
			// and leaves licenseKey unchanged.
			Parse(k);
			licenseKey = k;

			uniqueID = er.GetInt32("UniqueID");
			organizationName = er.GetString("OrganizationName");

			activated = er.GetBool("IsActivated");

			strRandomGuid = er.GetString("RandomGuid");
			strRegistryGuid = er.GetString("RegistryGuid");
		}

		public override void WriteToXml(XmlWriter writer, bool writeElement)
		{
			// Element names must match those read in ReadFromXml. Product, flags and dates are not
			// written; ReadFromXml recovers them by parsing LicenseKey.
			using(ElementWriter er = new ElementWriter(writer, writeElement ? "License" : ""))
			{
				er.WriteString("LicenseKey", licenseKey);
				er.WriteInt32("UniqueID", uniqueID);
				er.WriteString("OrganizationName", organizationName);

				er.WriteBool("IsActivated", activated);

				er.WriteString("RandomGuid", strRandomGuid);
				er.WriteString("RegistryGuid", strRegistryGuid);
			}
		}

		private string GetRegistryGuid()
		{
			RegistryKey classes = null;
			try
			{
				classes = Registry.ClassesRoot.OpenSubKey("CLSID");
				string[] subKeys = classes.GetSubKeyNames();
				classes.Close();

				Random rnd = new Random();
				// Picks an existing CLSID subkey name at random to host the marker value.
				int index = rnd.Next(0, subKeys.Length - 1);

				return subKeys[index];
			}
			finally
			{
				if(classes != null) classes.Close();
			}
		}

		public override void ToFile(string filePath, ConformanceLevel conformanceLevel, bool ommitXmlDeclaration)
		{
			// The registry marker is created only once per license object. Later saves reuse the
			// same names, so FromFile's check keeps passing. Opening the subkey for writing under
			// HKEY_CLASSES_ROOT usually needs administrator rights, and any failure throws before
			// a file is written.
			if(string.IsNullOrEmpty(strRandomGuid))
			{
				strRandomGuid = Guid.NewGuid().ToString();
				strRegistryGuid = GetRegistryGuid();

				RegistryKey key = null;
				try
				{
					key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + strRegistryGuid, true);
					key.SetValue(strRandomGuid, uniqueID);
				}
				finally
				{
					if(key != null) key.Close();
				}
			}

			// The XML is first built in memory as text and loaded into an XmlDocument, because the
			// encryption call takes a document.
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.CloseOutput = true;
			settings.ConformanceLevel = ConformanceLevel.Document;
			settings.Indent = true;
			StringBuilder sb = new StringBuilder();
			XmlWriter writer = XmlWriter.Create(sb, settings);
			writer.WriteStartDocument();
			WriteToXml(writer, true);
			writer.WriteEndDocument();
			writer.Flush();
			writer.Close();

			XmlDocument doc = new XmlDocument();
			doc.LoadXml(sb.ToString());

			RijndaelManaged alg = new RijndaelManaged();
			// A new key is made on every save. FromFile reads it back from license.bin to decrypt,
			// so license.xml and license.bin must stay together.
			alg.GenerateKey();

			Utils.Encrypt(doc, "License", alg);

			File.WriteAllBytes(licenseDataPath, alg.Key);

			doc.Save(licensePath);
		}

		public override void FromFile(string filePath)
		{
			XmlDocument doc = new XmlDocument();
			doc.PreserveWhitespace = true;
			// The file is decrypted with the key from license.bin and read, and then the registry
			// marker is compared with uniqueID. A missing subkey or value throws, and so does a
			// mismatch.
			doc.Load(filePath);

			Utils.Decrypt(doc, File.ReadAllBytes(licenseDataPath));

			ReadFromXml(doc.DocumentElement);


			RegistryKey key = null;
			try
			{
				key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + strRegistryGuid);
				if((int)key.GetValue(strRandomGuid) != uniqueID)
					throw new Exception("Corrupt license was detected.");
			}
			finally
			{
				if(key != null) key.Close();
			}
		}

		public override string ToXml()
		{
			return "";
		}

		public override void FromXml(string xml)
		{
		}

		#endregion

		/// <summary>
		/// Both files live in the process directory, so saving needs write access there.
		/// </summary>
		static string licensePath = Path.Combine(Utils.GetCurrentProcessDirectory(), "license.xml");
		static string licenseDataPath = Path.Combine(Utils.GetCurrentProcessDirectory(), "license.bin");

		/// <summary>
		/// The process-wide license. It is null until InitAppLicense succeeds, and it is null again
		/// after the dialog is cancelled.
		/// </summary>
		private static License appLicense;

		private static void InitAppLicense(int product)
		{
			// Returns early once a license is loaded, so later calls ignore their product
			// argument.
			if(appLicense != null)
				return;
			ProductFlags p = (ProductFlags)product;

			appLicense = new License();

			bool reactivate = false;
        string error = "";

			try
			{
				if(File.Exists(licensePath))
				{
					appLicense.FromFile(licensePath);
					if(appLicense.product == 0)
						throw new Exception("Invalid product license");
					// The stored license must cover every bit of the requested product. For
					// example, a license with bits 1 and 2 satisfies product 2 but not product 4.
					if((appLicense.product & p) != p)
						throw new Exception("Invalid product license");
				}
				else
				{
					reactivate = true;
				}
			}
			catch(Exception ex)
			{
				// Any load failure, such as a corrupt file, a missing key file or a registry
				// mismatch, shows the dialog with the error text and starts again from a blank
				// license.
				error = ex.Message;
				reactivate = true;
				appLicense = new License();
			}

			if(reactivate)
			{
				// The dialog supplies the new license, which is saved at once so the next start
				// loads it from disk. Cancelling leaves appLicense null.
				using(SyvaBex.Common.UI.Forms.LicenseForm form = new SyvaBex.Common.UI.Forms.LicenseForm(error, p))
				{
					if(form.ShowDialog() != DialogResult.OK)
					{
						appLicense = null;
						return;
					}
					appLicense = form.GetLicense();
					appLicense.ToFile(licensePath, ConformanceLevel.Document, false);
				}
			}
			else if(appLicense.IsExpired)
			{
				// An expired demo goes through the same dialog path with a fixed message.
				error = "The license was expired.";
				using(SyvaBex.Common.UI.Forms.LicenseForm form = new SyvaBex.Common.UI.Forms.LicenseForm(error, p))
				{
					if(form.ShowDialog() != DialogResult.OK)
					{
						appLicense = null;
						return;
					}
					appLicense = form.GetLicense();
					appLicense.ToFile(licensePath, ConformanceLevel.Document, false);
				}
			}
		}

		public static License RegisterLicense(int product, bool reactivate)
		{
			// With reactivate true, the cached license and both files are removed first, which
			// forces the dialog. The registry marker stays, and the result is null if the user
			// cancels.
			if(!reactivate)
				InitAppLicense(product);
			else
			{
				appLicense = null;
				Utils.SafeDeleteFile(licensePath);
				Utils.SafeDeleteFile(licenseDataPath);
				InitAppLicense(product);
			}

			return appLicense;
		}

		public static License AppLicense { get { return appLicense; } }
	}


}
