using System;
using System.Globalization;

namespace SyvaBex.Common.Licensing
{
	static class LicenseUtils
	{
		/// <summary>
		/// Parses dates encoded as a hexadecimal year, a separator, then hexadecimal month and day, like 07D7-020F.
		/// </summary>
		public static DateTime DecodeDate(string s)
		{
			if(s.Length != 9) throw new Exception();

			int yr = Int32.Parse(s.Substring(0, 4), NumberStyles.AllowHexSpecifier);
			int mo = Int32.Parse(s.Substring(5, 2), NumberStyles.AllowHexSpecifier);
			int da = Int32.Parse(s.Substring(7, 2), NumberStyles.AllowHexSpecifier);

			if(yr < 2007) throw new Exception();
			if(mo < 1 || mo > 12) throw new Exception();
			if(da < 1 || da > 31) throw new Exception();

			// Example: 07D7-020F gives 0x07D7 = 2007, month 2, day 15. Day 31 passes the range
			// check, but DateTime throws for shorter months.
			return new DateTime(yr, mo, da);
		}

		public static int DecodeInt(string s)
		{
			return Int32.Parse(s, NumberStyles.AllowHexSpecifier);
		}
	}
}
