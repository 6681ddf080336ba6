/*
 * Keeps the license state of the process in static members. Init records the product identity,
 * collects this machine's MAC addresses, and loads the key saved in activation.xml only when the
 * MAC list saved with it shares an entry with the current machine. RawLicense normalizes a key and
 * checks its check digit, and the other helpers read flags, an expiry date, a product id and
 * feature bits at fixed positions of that normalized string. Activate and the offline path
 * validate a new key, confirm it through the web service or a validation code when the key demands
 * it, then save it and set LicenseKey and features. pcNics is assigned only in Init, so
 * Init(productID, ...) is expected to run before the saving and activation methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Xml;
using System.IO;


namespace SyvaBex.Info {
    /// <summary>
    /// The product activation implementation. Offline/online activation is implemented.
    /// </summary>
    public static class ProductActivation {
        /// <summary>
        /// Upper-case MAC addresses of this machine; null until Init runs.
        /// </summary>
        static List<string> pcNics;
        /// <summary>
        /// Feature bit mask taken from the current key; zero until a key is accepted.
        /// </summary>
        static int features;
        static string GetActivationFilePath() {
            string path=Environment.SystemDirectory;
            // Uses only the drive root of the system directory, for example "C:\", and falls back
            // to the root of the common application data folder when SystemDirectory is empty.
            path=Path.GetPathRoot(string.IsNullOrEmpty(path) ? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) : path);
            path=Path.Combine(path, CompanyName);

            path=Path.Combine(path, ProductName);
            // A failure to create the folder is ignored here, so the later load or save is where
            // an error surfaces.
            try {
                if(!Directory.Exists(path))
                    Directory.CreateDirectory(path);
            } catch {
            }
            string file=Path.Combine(path, "activation.xml");
            // Each call also makes sure the file exists in its stored form, so callers can load it
            // right away.
            CreateActivationFile(file);
            return file;
        }

        /// <summary>
        /// Tunnel, loopback and unknown interfaces are left out; an exception on any interface ends
        /// the whole scan with a wrapped exception.
        /// </summary>
        static List<string> EnumNICs() {
            List<string> nics=new List<string>();
            foreach(NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces()) {
                try {
                    if(ni.NetworkInterfaceType==NetworkInterfaceType.Tunnel ||
                        ni.NetworkInterfaceType==NetworkInterfaceType.Loopback ||
                        ni.NetworkInterfaceType==NetworkInterfaceType.Unknown
                    )continue;
                    System.Net.NetworkInformation.PhysicalAddress pa=ni.GetPhysicalAddress();
                    string s=pa.ToString().Trim();
                    if(!string.IsNullOrEmpty(s))
                        nics.Add(s.ToUpper());
                } catch(Exception e) {
                    throw new Exception("License activation/verification failed(1).", e);
                }
            }

            return nics;
        }
        /// <summary>
        /// Produces the same encoded '|'-joined list that SaveLicense writes into Data.
        /// </summary>
        static string EnumNICsStr() {
            string cmd = "";
            foreach(string s in pcNics) {
                cmd += s+"|";
            }
            cmd = cmd.Trim('|');
            cmd=ED.E(cmd);
            return cmd;
        }
        /// <summary>
        /// Loads the current file, adds any missing LicenseKey or Data element, overwrites both,
        /// and saves. GetActivationFilePath runs again before the save, which re-checks the file.
        /// </summary>
        static void SaveLicense(string licenseKey) {
            string cmd = "";
            foreach(string s in pcNics) {
                cmd += s+"|";
            }
            cmd = cmd.Trim('|');
            cmd=ED.E(cmd);

            XmlDocument doc = new XmlDocument();
            doc.Load(GetActivationFilePath());
            XmlElement root=doc.DocumentElement;
            if(root["LicenseKey"]==null) {
                XmlElement elem=doc.CreateElement("LicenseKey");
                root.AppendChild(elem);
            }
            if(root["Data"]==null) {
                XmlElement elem=doc.CreateElement("Data");
                root.AppendChild(elem);
            }
            root["LicenseKey"].InnerText=licenseKey;
            root["Data"].InnerText=cmd;
            doc.Save(GetActivationFilePath());
        }
        static void CreateDefaultActivationFile(string file) {
            XmlDocument doc = new XmlDocument();
            // Empty skeleton with the two elements that LoadLicense and SaveLicense expect.
            doc.LoadXml("<Activation><LicenseKey /><Data /></Activation>");
            doc.Save(file);
        }
        static void CreateActivationFile(string file) {
            if(!File.Exists(file))
                CreateDefaultActivationFile(file);
            else {
                try {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(file);
                    // A file carrying ProductID or ValidationCode has the shape of an offline
                    // request or response file. It is routed to the catch, like a file that fails
                    // to parse, and replaced with the skeleton.
                    if(doc.DocumentElement["ProductID"]!=null)
                        throw new Exception();
                    if(doc.DocumentElement["ValidationCode"]!=null)
                        throw new Exception();
                } catch {
                    try {
                        File.Delete(file);
                    } catch {

                    } finally {
                        // Runs whether or not the delete succeeded; when the delete fails, Save
                        // overwrites the file in place.
                        CreateDefaultActivationFile(file);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the decoded MAC list saved in Data, so "A|B" becomes ["A","B"]. On any failure
        /// it returns an empty list and an empty key, even if the key had already been read.
        /// </summary>
        static List<string> LoadLicense(out string licenseKey) {
            List<String> list= new List<string>();
            try {
                XmlDocument doc = new XmlDocument();
                doc.Load(GetActivationFilePath());
                licenseKey = doc.DocumentElement["LicenseKey"].InnerText;
                string data =ED.D(doc.DocumentElement["Data"].InnerText);
                foreach(string s in data.Split('|')) {
                    list.Add(s);
                }
            } catch {
                licenseKey="";
            }
            return list;
        }

        static bool OfflineActivation(string fileData, out string error) {
            error="";
            try {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities in the chosen file are not fetched.
                doc.XmlResolver=null;
                doc.Load(fileData);
                string licenseKey=doc.DocumentElement["LicenseKey"].InnerText;
                string data =doc.DocumentElement["Data"].InnerText;
                // Refuses a demo key while a valid demo license is already in use.
                if(IsDemoLicense && IsDemo(licenseKey)) {
                    error="Incorrect license. Activation failed.";
                    return false;
                }
                if(RawLicense(licenseKey)=="") {
                    error="Incorrect license.";
                    return false;
                }
                if(!CheckProductID(ProductID, licenseKey)) {
                    error="This license key is not valid for this product.";
                    LicenseKey="";
                    return false;
                }
                // Keys whose activation flag is off are accepted without the MAC and validation
                // code checks.
                if(!IsActivationRequired(licenseKey)) {
                    SaveLicense(licenseKey);
                    LicenseKey=licenseKey;
                    features=GetFeatures(ProductID, LicenseKey);
                    return true;
                }
                bool ok = false;
                // At least one MAC in the file's decoded Data must belong to this machine.
                foreach(string s in ED.D(data).Split('|')) {
                    if(pcNics.Contains(s)) {
                        ok=true;
                        break;
                    }
                }
                if(!ok) {
                    error="Invalid license";
                    return false;
                }
                // The sum uses the character codes of the key and of the still-encoded Data text.
                // For key "AB" (65+66) and data "C" (67) the sum is 198, and with ProductID 100
                // the expected code is "98". A ProductID of 0 makes the modulo throw, which ends
                // in the generic failure below.
                int sum=0;
                foreach(char c in licenseKey) {
                    sum+=c;
                }
                foreach(char c in data) {
                    sum+=c;
                }
                string s2=(sum%ProductID).ToString();
                // A missing ValidationCode element throws here and is reported through the catch.
                if(doc.DocumentElement["ValidationCode"].InnerText!=s2) {
                    error="Invalid product/validation code";
                    return false;
                }
                SaveLicense(licenseKey);
                LicenseKey=licenseKey;
                features=GetFeatures(ProductID, LicenseKey);
                return true;
            } catch {
                error="Offline activation failed.";
                return false;
            }
        }
        static bool WebActivation(string licenseKey, out string error) {
            error="";
            try {
                string cmd = "";
                foreach(string s in pcNics) {
                    cmd += s+"|";
                }
                // The service receives the MAC list in lower case, whereas the local files store
                // it in upper case.
                cmd = cmd.Trim('|').ToLower();
                SyvaBex.Info.zentetor_product_activation.ProductActivationService svc=new zentetor_product_activation.ProductActivationService();
                // Replaces the URL that the proxy constructor takes from the settings.
                svc.Url=ActivationUrl;
                string result=svc.Activate(licenseKey, cmd);
                // Only a reply equal to "success", ignoring case, counts as activation; any other
                // reply becomes the error text.
                bool ok= result.ToLower()=="success";
                error= (ok?"":result);
                return ok;
            } catch {
                error="Activation failed. Internal error(client).";
                return false;
            }
        }
        static bool IsActivationRequired(string licenseKey) {
            try {
                // Position 16 of the normalized key is the activation flag. A malformed key makes
                // RawLicense return "", the indexing throws, and activation is treated as
                // required.
                return RawLicense(licenseKey)[16]=='1';
            } catch {
                return true;
            }
        }

        static bool IsNoExpiration(string licenseKey) {
            try {
                // Position 17 is the no-expiration flag; a malformed key counts as non-expiring.
                return RawLicense(licenseKey)[17]=='1';
            } catch {
                return true;
            }
        }

        static bool IsDemo(string licenseKey) {
            try {
                // Position 18 is the demo flag; a malformed key counts as a demo.
                return RawLicense(licenseKey)[18]=='1';
            } catch {
                return true;
            }
        }

        static DateTime GetDate(string licenseKey) {
            // Year, month and day are read as three 4-digit hex fields at positions 20, 24 and 28,
            // so "000A" reads as 10. There is no catch here, so a malformed key makes this throw
            // to the caller.
            int offset=20;
            return new DateTime(
                int.Parse(RawLicense(licenseKey).Substring(offset, 4), System.Globalization.NumberStyles.AllowHexSpecifier),
                int.Parse(RawLicense(licenseKey).Substring(offset+4, 4), System.Globalization.NumberStyles.AllowHexSpecifier),
                int.Parse(RawLicense(licenseKey).Substring(offset+8, 4), System.Globalization.NumberStyles.AllowHexSpecifier));
        }
        static bool CheckProductID(int productID, string licenseKey) {
            try {
                // Positions 32 to 35 hold the product id in hex; any parse failure counts as a
                // mismatch.
                return productID==int.Parse(
                    RawLicense(licenseKey).Substring(32, 4), System.Globalization.NumberStyles.AllowHexSpecifier);
            } catch {
                return false;
            }
        }

        /// <summary>
        /// Returns "" for an empty, null, too short or badly checked key; otherwise it returns the
        /// key with dashes removed, upper-cased, and every letter G to Z replaced by '0'.
        /// </summary>
        static string RawLicense(string licenseKey) {
            try {
                licenseKey=licenseKey.Trim();
                if(string.IsNullOrEmpty(licenseKey))
                    return "";
                string s="";
                int z = 0;
                licenseKey=licenseKey.Replace("-", "").ToUpper();
                for(int i = 0;i<licenseKey.Length;i++) {
                    if(licenseKey[i]>='G' && licenseKey[i]<='Z')
                        s+='0';
                    else
                        s+=licenseKey[i];
                    // Index 19 holds the check digit, so it is left out of the sum. If the other
                    // characters sum to 2000, then 2000 % 9 = 2, and character 19 must be '2'.
                    if(i!=19)
                        z+=licenseKey[i];
                }
                // The check digit is read before letters are mapped, so a letter G to Z at index
                // 19 fails to parse and the catch returns "".
                if(z%9!=int.Parse(licenseKey[19].ToString(),System.Globalization.NumberStyles.AllowHexSpecifier))
                    s="";
                return s;
            } catch {
                return "";
            }
        }

        /// <summary>
        /// Provides the license key for the current installation.
        /// </summary>
        public static string LicenseKey {
            get;
            // Set only inside this class, by Init and by the activation paths; null until first
            // set.
            private set;
        }
        /// <summary>
        /// Returns true if the current installation has a license key registered (not neccessary valid).
        /// </summary>
        public static bool HasLicense {
            get {
                return !string.IsNullOrEmpty(LicenseKey);
            }
        }

        public static int ProductID {
            get;
            // ProcessActivation requires a non-zero value, and OfflineActivation also uses it as
            // the modulus.
            set;
        }

        /// <summary>
        /// The online activation URL.
        /// </summary>
        public static string ActivationUrl {
            get;
            set;
        }
        /// <summary>
        /// The URL where the user can request a demo license.
        /// </summary>
        public static string RequestDemoKeyUrl {
            get;
            set;
        }

        /// <summary>
        /// Returns true for valid license
        /// </summary>
        public static bool HasValidLicense {
            get {
                if(!HasLicense)
                    return false;
                if(IsNoExpiration(LicenseKey))
                    return true;
                // GetDate gives midnight at the start of the stored day, so a time-limited key
                // stops being valid once that moment has passed.
                if(DateTime.Now>GetDate(LicenseKey))
                    return false;
                return true;
            }
        }

        public static bool IsDemoLicense {
            get {
                // A key's demo flag only counts while the license is also valid.
                return HasValidLicense && IsDemo(LicenseKey);
            }
        }
        /// <summary>
        /// The expiry date for a limited license
        /// </summary>
        public static DateTime ExpiryDate {
            get {
                if(!HasLicense)
                    return DateTime.Now;
                return GetDate(LicenseKey);
            }
        }
        /// <summary>
        /// Returns true if the license in usage is time limited
        /// </summary>
        public static bool IsTimeLimitedLicense {
            get {
                // With no key, IsNoExpiration falls into its catch and returns true, so this
                // reports false.
                return !IsNoExpiration(LicenseKey);
            }
        }


        /// <summary>
        /// The company name 
        /// </summary>
        public static string CompanyName {
            get;
            set;
        }
        /// <summary>
        /// The product name.
        /// </summary>
        public static string ProductName {
            get;
            set;
        }

        /// <summary>
        /// Default service and contact values; all are public setters, so the host can replace them
        /// after this runs.
        /// </summary>
        static ProductActivation() {
            ActivationUrl= "http://vendor.example/productactivation/activation.asmx";
            RequestDemoKeyUrl= "http://www.vendor.example/demokey";
            
            WebSite = "http://www.vendor.example";
            SupportEmail = "support@vendor.example";
            SupportPhone = "+00(000)000-001";
            SalesPhone = "+00(000)000-002";
        }
        static void Init() {
            // The MAC list must be filled before LoadLicense is compared against it.
            pcNics=EnumNICs();
            string licKey;

            List<string> list = LoadLicense(out licKey);
            // The saved key is taken only if one of its saved MACs matches; otherwise LicenseKey
            // keeps whatever value it held before.
            foreach(string s in list) {
                if(pcNics.Contains(s)) {
                    LicenseKey=licKey;
                    break;
                }
            }
            // A key that no longer passes the RawLicense check is cleared; a null key also ends up
            // as "".
            if(RawLicense(LicenseKey)=="")
                LicenseKey="";
        }

        /// <summary>
        /// Initializes some usefull properties.
        /// </summary>
        public static void Init(int productID, string productName, string companyName) {
            // CompanyName and ProductName must be set before the inner Init, because
            // GetActivationFilePath builds the folder from them.
            ProductID=productID;
            ProductName=productName;
            CompanyName=companyName;
            Init();
            if(!string.IsNullOrEmpty(LicenseKey)) {
                // A key for another product is cleared, and features keeps its previous value.
                if(!CheckProductID(productID, LicenseKey)) {
                    LicenseKey="";
                    return;
                }
                features=GetFeatures(productID, LicenseKey);
            }
        }

        /// <summary>
        /// Tries to download the activation information(if needed) and saves the license key on the system.
        /// </summary>
        /// <param name="licenseKey">The license key to be verified and activated.</param>
        /// <param name="error">Contains the error if activation fails.</param>
        /// <returns>True if the activation was ok.else false</returns>
        public static bool Activate(string licenseKey, out string error) {
            error="";
            // Runs the same checks in the same order as OfflineActivation. LicenseKey is cleared
            // only on a product mismatch or a web failure, not on the first two rejections.
            if(IsDemoLicense && IsDemo(licenseKey)) {
                error="Incorrect license. Activation failed.";
                return false;
            }
            if(RawLicense(licenseKey)=="") {
                error="Incorrect license.";
                return false;
            }
            if(!CheckProductID(ProductID, licenseKey)) {
                error="This license key is not valid for this product.";
                LicenseKey="";
                return false;
            }

            if(!IsActivationRequired(licenseKey)) {
                SaveLicense(licenseKey);
                LicenseKey=licenseKey;
                features=GetFeatures(ProductID, LicenseKey);
                return true;
            }
            // Keys that require activation are saved only after the web service reports success.
            if(!WebActivation(licenseKey, out error)) {
                LicenseKey="";
                return false;
            }
            SaveLicense(licenseKey);
            LicenseKey=licenseKey;
            features=GetFeatures(ProductID, LicenseKey);
            return true;
        }
        /// <summary>
        /// Shows the modal activation form 
        /// </summary>
        public static void ShowActivationForm() {
            InfoForm form = new InfoForm(WebSite, SupportEmail, SupportPhone, SalesPhone);
            // ShowDialog blocks until the form is closed.
            form.ShowDialog();
        }
        /// <summary>
        /// Processes activation.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if the ProductID is not set</exception>
        public static bool ProcessActivation() {
            if(ProductID==0)
                throw new InvalidOperationException("Please set the ProductID");
            if(!HasValidLicense) {
                ShowActivationForm();
            }
            // Checks again after the dialog, so the result reflects any activation done while it
            // was open.
            return HasValidLicense;
        }


        public static string WebSite {get; set;}
        public static string SupportEmail {get; set;}
        public static string SupportPhone {get; set;}
        public static string SalesPhone {get; set;}

        static int GetFeatures(int productID, string licenseKey) {
            try {
                // Positions 36 to 39 hold the feature mask in hex; a malformed key yields 0.
                return int.Parse(
                    RawLicense(licenseKey).Substring(36, 4),System.Globalization.NumberStyles.AllowHexSpecifier);
            } catch {
                return 0;
            }
        }
        /// <summary>
        /// Verifies if the specified 'feature' is licensed 
        /// </summary>
        /// <param name="feature">The flag representing the feature.</param>
        public static bool CheckFeature(int feature) {
            // Every bit of feature must be set: with features 0x5, feature 0x4 passes and 0x6
            // fails; feature 0 always passes.
            return (features&feature)==feature;
        }
        static bool CheckFeatures(int[] ftrs, bool or) {
            int n=0;
            foreach(int ftr in ftrs) {
                if((features&ftr)==ftr)
                    n++;
            }
            // With an empty array the all-features case returns true, because 0 equals the length,
            // while the at-least-one case returns false.
            if(!or)
                return n==ftrs.Length;
            return n>0;
        }

        /// <summary>
        /// Checks if at least ONE feature is licensed.
        /// </summary>
        /// <param name="ftrs">Flag esentially.Used similarly to 'CheckFeatures'.</param>
        public static bool CheckAtLeastOneFeature(params int[] ftrs) {
            return CheckFeatures(ftrs, true);
        }
        /// <summary>
        /// Checks if all features are licensed.
        /// </summary>
        /// <param name="ftrs">Flag esentially.Used similarly to 'CheckFeatures'.</param>
        public static bool CheckAllFeatures(params int[] ftrs) {
            return CheckFeatures(ftrs, false);
        }

        public static bool ProcessActivation(int feature, bool okIfDemo) {
            if(!ProcessActivation())
                return false;
            // A demo license skips the feature check only when okIfDemo is true; otherwise its
            // feature bits are still checked.
            if(IsDemoLicense) //features not used, no need to check...
                if(okIfDemo)
                    return true;
            return CheckFeature(feature);
        }

        public static void SaveOfflineActivationFile(string licenseKey) {
            try {
                string cmd = EnumNICsStr();
                XmlDocument doc = new XmlDocument();
                // Writes a request file holding the key, the encoded MAC list and ProductID.
                // ValidationCode is left empty.
                doc.LoadXml("<Activation><LicenseKey /><Data /><ProductID /><ValidationCode /></Activation>");
                doc.DocumentElement["LicenseKey"].InnerText=licenseKey;
                doc.DocumentElement["Data"].InnerText=cmd;
                doc.DocumentElement["ProductID"].InnerText=ProductID.ToString();
                System.Windows.Forms.SaveFileDialog openFileDialog1 = new System.Windows.Forms.SaveFileDialog();

                openFileDialog1.Filter="Fisiere de activare|*.activation";
                openFileDialog1.FileName=licenseKey;
                // Cancelling the dialog returns without saving anything.
                if(openFileDialog1.ShowDialog()!=System.Windows.Forms.DialogResult.OK)
                    return;
                doc.Save(openFileDialog1.FileNames[0]);
            } catch(Exception) {
                System.Windows.Forms.MessageBox.Show("Failed to save activation file!", "Product Activation",
                    System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
            }

        }

        public static bool LoadOfflineActivationFile() {
            try {
                System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();

                // Expects the *.activated response file, not the *.activation request written by
                // SaveOfflineActivationFile.
                openFileDialog1.Filter="Fisiere de activare|*.activated";
                openFileDialog1.FileName="";
                openFileDialog1.Multiselect=false;
                if(openFileDialog1.ShowDialog()!=System.Windows.Forms.DialogResult.OK)
                    return false;
                string error="";
                // Errors from OfflineActivation are shown to the user in a message box, and the
                // method returns false.
                if(!OfflineActivation(openFileDialog1.FileNames[0], out error)) {
                    System.Windows.Forms.MessageBox.Show(error,"Product Activation",
                        System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }
                return true;
            } catch(Exception) {
                System.Windows.Forms.MessageBox.Show("Failed to load activation file. The license is not valid for this computer!", "Product Activation",
                    System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
