/*
 * Validates digit strings by weighted check-digit rules and puts a fixed prefix on company names.
 * Check and CheckCNP work independently of each other. Each rejects input with the wrong length or
 * characters, weighs the leading digits by a fixed digit string, and reduces the sum modulo 11.
 * Each then compares the result with the final digit, and any exception becomes false. Check uses
 * Reverse so that the weights line up from the right.
 */
using System;
using System.Globalization;

namespace SyvaBex.Common.Business
{
    public static class CIF_RO
    {
        /// <summary>
        /// A null input throws inside the try and so returns false. A single digit passes only when
        /// it is 0, because the weighted sum is then 0.
        /// </summary>
        public static bool Check(string cif)
        {
            try
            {
                cif = cif.ToLower();
                if (cif.StartsWith("ro"))
                {
                    cif = cif.Substring(2);
                }
                if (cif.Length > 10 || cif.Length == 0) return false;
                foreach (char c in cif)
                {
                    if (c < '0' || c > '9')
                    {
                        return false;
                    }
                }
                // Reversing both strings puts the check digit first and pairs the rightmost
                // remaining digit with the last weight. At most ten digits leave nine to weigh,
                // which matches the nine weights.
                string key = Reverse("753217532");
                cif = Reverse(cif);
                char c1 = cif[0];
                int cheie = int.Parse(c1.ToString());
                int suma = 0;
                for (int i = 1; i < cif.Length; i++)
                {
                    suma += int.Parse(cif[i].ToString()) * int.Parse(key[i - 1].ToString());
                }
                // Example: a weighted sum of 9 becomes 90, and 90 % 11 is 2, so the last digit
                // must be 2. A remainder of 10 maps to 0.
                suma *= 10;
                suma %= 11;
                if (suma == 10) suma = 0;
                return suma == cheie;
            }
            catch
            {
                return false;
            }
        }

        public static bool CheckCNP(string cnp)
        {
            try
            {
                if (cnp.Length != 13)
                {
                    return false;
                }
                // Only the first digits 1 to 6 and 9 pass.
                if ((cnp[0] < '1' || cnp[0] > '6') && cnp[0] != '9')
                {
                    return false;
                }

                string datastr = string.Format("{0}/{1}/{2}",
                    cnp.Substring(1, 2),
                    cnp.Substring(3, 2),
                    cnp.Substring(5, 2));

                // The parsed value is discarded. An impossible date, such as month 13, throws and
                // the catch returns false.
                DateTime.ParseExact(datastr, "yy/MM/dd", CultureInfo.InvariantCulture);

                int suma = 0;
                string constant = "279146358279";
                for (int i = 0; i < 12; i++)
                {
                    suma += int.Parse(cnp[i].ToString()) * int.Parse(constant[i].ToString());
                }
                suma %= 11;
                // Here a remainder of 10 maps to check digit 1, not 0 as in Check.
                if (suma == 10) suma = 1;

                return int.Parse(cnp[12].ToString()) == suma;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Each character is inserted at the front, so "abc" gives "cba".
        /// </summary>
        public static string Reverse(string s)
        {
            string x = "";
            foreach (char c in s)
            {
                x = x.Insert(0, c.ToString());
            }
            return x;
        }

        /// <summary>
        /// Prefixes are matched on a lower-case copy, but the cut is taken from the original, so
        /// its casing survives. "SC Foo" and "Foo" both become "S.C. Foo", and only the first
        /// matching prefix is removed.
        /// </summary>
        public static string RO_AdjustCompanyName(string companyName)
        {
            string name = companyName.ToLower();
            string[] prefixes = new string[] { "sc ", "s.c ", "s.c. ", "sc. " };
            foreach (string pref in prefixes)
            {
                if (name.StartsWith(pref))
                {
                    companyName = companyName.Substring(pref.Length).Trim();
                    break;
                }
            }
            companyName = "S.C. " + companyName;
            return companyName;
        }
    }
}
