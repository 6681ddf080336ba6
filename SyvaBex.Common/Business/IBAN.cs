/*
 * Validates and formats account numbers using the mod-97 check. Check normalises the text, moves
 * the first four characters to the end, turns letters into two-digit numbers, and reduces the
 * resulting digit string with strmod. CheckEx adds a prefix test against a second code, and Format
 * regroups the text into blocks of four.
 */
using SyvaBex.Common.Business;
using System;

namespace SyvaBex.Common.Business
{
    public static class IBAN
    {
        /// <summary>
        /// Computes a remainder without parsing the whole number. Leading digits are read until
        /// they exceed the divisor, then each further digit is appended to the running remainder.
        /// Example with 97: "12345" reads 123 (remainder 26), then 264 (70), then 705 (26), which
        /// matches 12345 % 97.
        /// </summary>
        private static int strmod(string strnr, int with)
        {
            int i = 0;
            string part = "";
            bool overflown = false;

            while ((i < strnr.Length) && !overflown)
            {
                part = part + strnr[i++];
                if (Convert.ToInt32(part) > with)
                    overflown = true;
            }

            if (!overflown)
                return with;

            int rez = Convert.ToInt32(part) % with;

            for (int j = i; j < strnr.Length; j++)
            {
                string vnr = rez.ToString() + strnr[j];
                rez = Convert.ToInt32(vnr) % with;
            }
            return rez;
        }

        private static int strmod97(string strnr)
        {
            return strmod(strnr, 97);
        }

        /// <summary>
        /// A null input throws. Spaces are ignored, and letters are compared without regard to
        /// case.
        /// </summary>
        public static bool Check(string iban)
        {
            if (iban == null)
            {
                throw new ArgumentNullException("iban");
            }

            string str = iban.Replace(" ", "").ToUpper();
            if (str.Length < 8 || str.Length > 34)
            {
                return false;
            }

            foreach (char c in str)
            {
                if (!char.IsLetterOrDigit(c))
                    return false;
            }

            str = str.Substring(4) + str.Substring(0, 4);

            string no = "";
            foreach (char c in str)
            {
                // A letter becomes its character code minus 55, so 'A' is 10 and 'Z' is 35.
                if (char.IsLetter(c))
                    no += (c - 55).ToString();
                else
                    no += c;
            }

            return (strmod97(no) == 1);
        }

        public static bool CheckEx(string iban, string bic)
        {
            // A null bic throws only after the account number has passed Check.
            if (!Check(iban)) return false;

            // bic must start with the four characters that follow the first four.
            return bic.ToUpper().StartsWith(iban.Replace(" ", "").ToUpper().Substring(4, 4), StringComparison.Ordinal);
        }

        /// <summary>
        /// Spaces are removed and one is added after every fourth character; the final trim drops a
        /// trailing one. For example, "abcd efgh12" becomes "ABCD EFGH 12".
        /// </summary>
        public static string Format(string iban)
        {
            string x = iban.Replace(" ", "").ToUpper();
            string text = "";
            for (int i = 0; i < x.Length; i++)
            {
                text += x[i];
                if (((i + 1) % 4) == 0)
                    text += " ";
            }
            return text.Trim();
        }
    }
}
