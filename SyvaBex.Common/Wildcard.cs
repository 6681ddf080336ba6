using System;


using System.Text.RegularExpressions;

namespace SyvaBex.Common {
    /// <summary>
    /// a regular expression built from a wildcard pattern
    /// </summary>
    public class Wildcard : Regex {
        /// <summary>
        /// Initializes a new instance of a Wildcard
        /// </summary>
        /// <param name="pattern">Wildcard pattern</param>
        public Wildcard(string pattern)
            : base(WildcardToRegex(pattern)) { }
        /// <summary>
        /// Initializes a new instance of a Wildcard
        /// </summary>
        /// <param name="pattern">Wildcard pattern</param>
        /// <param name="options">Regex options</param>
        public Wildcard(string pattern, RegexOptions options)
            : base(WildcardToRegex(pattern), options) { }


        /// <summary>
        /// Matching using wildcard pattern
        /// * - corresponds to an arbitrary string
        /// ? - corresponds to any character
        /// CheckString works similar to String.Equals
        /// </summary>
        /// <param name="str">A string which must match the wildcard value</param>
        /// <param name="value">A wildcard value that contains one or more * characters</param>
        /// <returns></returns>
        public static bool CheckString(string str, string value) {
            // A lone * matches any non-empty string but not an empty one.
            if (value == "*" && str != "")
                return true;
            // ^* is a special form that matches only the empty string.
            if (value == "^*" && str == "")
                return true;

            if (value.IndexOf('*') >= 0) {
                Wildcard wildValue = new Wildcard(value, RegexOptions.IgnoreCase);
                return wildValue.IsMatch(str);

            } else {
                // Without *, the comparison is case-insensitive equality; a ? on its own is
                // treated literally.
                return str.ToLower() == value.ToLower();
            }

        }
        
        /// <summary>
        /// converts an expression containing * to a regex expression
        /// </summary>
        private static String WildcardToRegex(String pattern) {
            // Anchored at both ends so the whole string must match, for example a*.txt becomes
            // ^a.*\.txt$.
            return "^" + Regex.Escape(pattern).
             Replace("\\*", ".*").
             Replace("\\?", ".") + "$";
        }
    }
}
