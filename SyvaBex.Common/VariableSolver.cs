using System;
using System.Collections.Generic;


namespace SyvaBex.Common
{
    /// <summary>
    /// A sample variable solver implementation
    /// </summary>
    public class VariableSolver
    {
        #region fields
        
        /// <summary>
        /// Keys are stored lower-case, so variable names are case-insensitive.
        /// </summary>
        Dictionary<string, string> dict = new Dictionary<string, string>();
        
        char sep = '%';                                 //the variable's separator
        bool replaceNotAllowed;                         //true to replace not-allowed char from file name chars' ranges
        char replaceChar = '_';                         //to this character we will replace not-allowed chars in file name chars' ranges
        bool expandEnvironmentVars;                     //do we expand environment variables? See Environment.ExpandEnvironmentVariable
        bool replaceUnsolvedWithEmpty;                  //unsolved variables are replaced with empty string? default: false
        #endregion
        #region private/internal methods

        
        string ReplaceNotAllowedChars(string v) {
            string result = v;
            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
                result = result.Replace(c, replaceChar);
            return result;
        }
        #endregion

        #region internal properties

        /// <summary>
        /// index that can be used to get or set variables
        /// </summary>
        /// <param name="key">the variable name</param>
        /// <returns></returns>
        public virtual string this[string key] {
            get {
                // An unknown key throws KeyNotFoundException.
                return dict[key.ToLower()];
            }
            set {
                dict[key.ToLower()] = value;
            }
        }
        /// <summary>
        /// Adds a variable to the variables pool of this solver
        /// </summary>
        public virtual void Add(string name,string value) {
            this[name] = value;
        }
        public virtual void Remove(string name) {
            dict.Remove(name.ToLower());
        }
        public virtual void Clear() {
            dict.Clear();
        }
        /// <summary>
        /// adds basic variables: machine name,user name,date 
        /// </summary>
        public virtual void AddStandardVariables() {
            this["wsname"] = Environment.MachineName;
            this["ntuser"] = Environment.UserName;
            // The date uses slashes, so ReplaceNotAllowedFileNameChars is needed to put it in a
            // file name.
            this["date"] = DateTime.Now.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);
            this["time"] = DateTime.Now.ToString("HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            this["username"] = Environment.UserName;
            this["process_dir"] = Utils.GetCurrentProcessDirectory();
        }
        /// <summary>
        /// returns a string which has all variables resolved
        /// </summary>
        /// <param name="template"></param>
        /// <returns></returns>
        public virtual string Solve(string template) {
            // Environment variables use % too, so with the default separator they are expanded
            // first and the remaining %name% tokens go to the dictionary.
            string result = template;
            if (expandEnvironmentVars)
                result = Environment.ExpandEnvironmentVariables(result);
            int start = 0, end = 0;
            do {
                int s = start, e = end;
                if ((s = result.IndexOf(sep, s)) >= 0) {
                    // The closing separator is searched after the opening one, so %% gives an
                    // empty name that never matches.
                    e = result.IndexOf(sep, s + 1);
                    if (e > 0 && s < e) {
                        string var = result.Substring(s + 1, e - s - 1);
                        var = var.Trim('%');
                        //now, check for var name
                        bool found = false;
                        foreach (string k in dict.Keys) {
                            if (var.ToLower() == k) {
                                string value = dict[k];
                                if (replaceNotAllowed)
                                    value = ReplaceNotAllowedChars(value);
                                result = result.Substring(0, s) + value + result.Substring(e + 1);
                                found = true;
                                // Scanning resumes after the inserted value, so separators inside
                                // a value are never expanded again.
                                start = s + value.Length;
                                break;
                            }
                        }
                        if (!found) {                      //not found:
                            if (replaceUnsolvedWithEmpty)
                                result = result.Substring(0, s) + result.Substring(e + 1);
                            // An unresolved token left in place is skipped whole; when it was
                            // removed, scanning resumes where it stood.
                            start = replaceUnsolvedWithEmpty ? s : e + 1;
                        }
                        // Stops once the scan position reaches the end of the string.
                        if (start >= result.Length)
                            break;
                        continue;
                    }
                }
                break;
            } while (true);

            return result;
        }
        #endregion
        #region public properties
        /// <summary>
        /// if true, than environment variables are resolved before other variables
        /// </summary>
        public bool ExpandEnvironmentVars {
            get {
                return expandEnvironmentVars;
            }
            set {
                expandEnvironmentVars = value;
            }
        }
        /// <summary>
        /// If true then not allowed characters within file name are replaced with ReplaceChar character
        /// </summary>
        public bool ReplaceNotAllowedFileNameChars {
            get {
                return replaceNotAllowed;
            }
            set {
                replaceNotAllowed = value;
            }
        }
        /// <summary>
        /// gets or sets the character used to replace not allowed character from file names
        /// </summary>
        public char ReplaceChar {
            get {
                return replaceChar;
            }
            set {
                replaceChar = value;
            }
        }
        /// <summary>
        /// gets or sets the start&amp;end character used to mark a token that must be replace; default is %
        /// </summary>
        public char VariableChar {
            get {
                return sep;
            }
            set {
                sep = value;
            }
        }
        #endregion
        #region construction
        /// <summary>
        /// default constructor
        /// </summary>
        public VariableSolver() { }
        /// <summary>
        /// Variables are added only after the separator and replacement settings are assigned.
        /// </summary>
        public VariableSolver(char varChar, bool addStandardVars,bool replaceNotAllowed,char replaceChar) {
            sep = varChar;
            this.replaceNotAllowed = replaceNotAllowed;
            this.replaceChar = replaceChar;
            if (addStandardVars)
                AddStandardVariables();
        }
        public VariableSolver(bool addStandardVars) : this('%', addStandardVars, false, '_') { }
        /// <summary>
        /// Environment expansion is off unless this overload is used or the property is set.
        /// </summary>
        public VariableSolver(bool addStdVars, bool expandEnv) : this(addStdVars) {
            this.expandEnvironmentVars = expandEnv;
        }
        #endregion
    }
}
