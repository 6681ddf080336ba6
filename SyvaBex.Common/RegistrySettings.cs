using System;


using Microsoft.Win32;


namespace SyvaBex.Common {
    /// <summary>
    /// use this class to quickly wrap registry operations needed to maintain registry entries needed by your application
    /// </summary>
    public class RegistrySettings {
        /// <summary>
        /// gets the company name
        /// </summary>
        public string CompanyName {
            get;private set;
        }
        /// <summary>
        /// gets the application name
        /// </summary>
        public string AppName {
            get;private set;
        }
        /// <summary>
        /// specifies whether to use HKLM or HKCU
        /// </summary>
        public bool LocalMachine {
            get;set;
        }
        /// <summary>
        /// returns registry path based on LocalMachine property
        /// </summary>
        public string RegRoot {
            get;private set;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="appName">what name has the application (to be used under company name)</param>
        /// <param name="localMachine">local machine or current user</param>
        public RegistrySettings(string appName,bool localMachine) {
            // The company name is fixed, so every application shares one vendor key.
            CompanyName = "SyvaBex Solutions";
            AppName = appName;
            LocalMachine = localMachine;
            // Computed once here, so setting LocalMachine later does not move RegRoot.
            RegRoot = (LocalMachine ? "HKEY_LOCAL_MACHINE" : "HKEY_CURRENT_USER") + @"\SOFTWARE\" + CompanyName + @"\" + AppName;
        }
        /// <summary>
        /// writes a string value
        /// </summary>
        /// <param name="name">the name of the value</param>
        /// <param name="value">the value</param>
        public void WriteString(string name,string value) {
            // Registry.SetValue creates the key when it is missing; writing under
            // HKEY_LOCAL_MACHINE normally needs administrator rights.
            Registry.SetValue(RegRoot, name, value);
        }
        /// <summary>
        /// Writes an Int32 value to registry
        /// </summary>
        /// <param name="name">the name of the value</param>
        /// <param name="value">the value</param>
        public void WriteInt32(string name, int value) {
            Registry.SetValue(RegRoot, name, value);
        }
        /// <summary>
        /// reads a string value from registry
        /// </summary>
        /// <param name="name">name of the value</param>
        /// <param name="defValue">default value if the value is not found</param>
        /// <returns>the read string value</returns>
        public string ReadString(string name, string defValue) {
            try {
                // GetValue returns null when the key itself is missing, not defValue.
                return (string)Registry.GetValue(RegRoot, name, defValue) ?? defValue;
            }
            catch {
                return defValue;
            }
        }
        /// <summary>
        /// reads an Int32 value from the registry
        /// </summary>
        /// <param name="name">the name of the value</param>
        /// <param name="defValue">default value if the value is not found</param>
        /// <returns>the read int value</returns>
        public int ReadInt32(string name, int defValue) {
            try {
                // A missing key returns null and a value of another type fails the cast; both fall
                // to the catch and return defValue.
                return (int)Registry.GetValue(RegRoot, name, defValue);
            }
            catch {
                return defValue;
            }
        }
    }
}
