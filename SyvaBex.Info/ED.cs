using System;
using System.Text;

namespace SyvaBex.Info {
    /// <summary>
    /// The reversible encoding of the activation file's Data field: D(E(x)) == x.
    /// </summary>
    public static class ED {
        /// <summary>
        /// Encodes the text (Base64 of its UTF-8 bytes).
        /// </summary>
        public static string E(string text) {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// Decodes a text encoded with E.
        /// </summary>
        public static string D(string data) {
            return Encoding.UTF8.GetString(Convert.FromBase64String(data));
        }
    }
}
