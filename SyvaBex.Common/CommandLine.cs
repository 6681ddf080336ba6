using System;
using System.Collections.Generic;

namespace SyvaBex.Common {
    /// <summary>
    /// use this class to check against available parameters on the command line
    /// </summary>
    public class CommandLine {
        /// <summary>
        /// Names are lower-cased; a bare flag maps to null and a later duplicate overrides an
        /// earlier one.
        /// </summary>
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        public CommandLine(string[] args) {
            foreach (string arg in args) {
                // An argument with more than one = produces more than two parts and is ignored
                // entirely.
                string[] parts = arg.Split('=');
                if (parts.Length == 1) {
                    parameters[parts[0].ToLower()] = null;
                    continue;
                }
                if (parts.Length == 2) {
                    // Only the surrounding quotes are trimmed from the value, for example file="a
                    // b" gives a b.
                    parameters[parts[0].ToLower()] = parts[1].Trim('"');
                    continue;
                }
            }
        }
        /// <summary>
        /// gets the value of a parameter
        /// <param name="paramName">the name of the parameter</param>
        /// <returns>the value of the parameter</returns>
        /// </summary>
        public string GetParamValue(string paramName) {
            // Throws KeyNotFoundException for a missing name; the indexer returns null instead.
            return parameters[paramName.ToLower()];
        }
        /// <summary>
        /// gets true/false if a parameter is found in the list
        /// </summary>
        /// <param name="paramName">the name of the parameter</param>
        /// <returns>true/false</returns>
        public bool HasParam(string paramName) {
            return parameters.ContainsKey(paramName.ToLower());
        }
        /// <summary>
        /// gets true/false if a parameter is found in the list and it has a value
        /// </summary>
        /// <param name="paramName">the name of the parameter</param>
        /// <returns>true/false</returns>
        public bool HasParamValue(string paramName) {
            // Tells a flag given as name= (value empty, not null) apart from a bare flag (value
            // null).
            return HasParam(paramName) && parameters[paramName.ToLower()] != null;
        }
        /// <summary>
        /// gets the value of a parameter
        /// <param name="paramName">the name of the parameter</param>
        /// <returns>the value of the parameter</returns>
        /// </summary>
        public string this[string paramName] {
            get {
                if (!HasParam(paramName))
                    return null;
                return parameters[paramName.ToLower()];
            }
        }
    }
}
