using System;
using System.Drawing;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Web;
using System.Net;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Odbc;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Xml;
using Microsoft.Win32;
using System.Reflection;
using System.Globalization;
using SyvaBex.Common.UI.Forms;
using System.Threading;

namespace SyvaBex.Common {
	/// <summary>
	/// Static helpers for unit conversion, text and file-name cleanup, file and folder dialogs,
	/// message boxes, date limits, paths, XML encryption, gzip, MAPI mail, FTP upload and reading
	/// spreadsheet sheets over ODBC.
	/// </summary>
	public class Utils {
		//- internals ---------------------------------------------
		const uint MAPI_DIALOG = 0x00000008;

		public enum ZoomType {
			Fit,
			FitWidth,
			FitHeight,
			Custom,
		}

		[DllImport("MAPI32.DLL", EntryPoint = "MAPISendDocuments")]
		private static extern int _MAPISendDocuments(
			IntPtr uiParam,
			String delimChar,
			String filePaths,
			String fileNames,
			uint	reserved);

		[DllImport("MAPI32.DLL", EntryPoint = "MAPISendMail")]
		private static extern int _MAPISendMail(
			IntPtr lhSession,
			IntPtr uiParam,
			ref MapiMessage lpMessage,
			uint flags,
			uint reserved);

		/// <summary>
		/// The field order and types must keep matching the native MAPI message layout, because the
		/// struct is marshalled by reference in that order.
		/// </summary>
		private struct MapiMessage {
			uint reserved;
			public string subject;
			public string note;
			string messageType;
			string dateReceived;
			string conversationID;
			uint flags;
			IntPtr originator;
			uint recipientCount;
			IntPtr recipients;
			uint fileCount;
			IntPtr fileDesc;
		}

		static private float xres;
		static private float yres;
		//-------------------------------------------------------------
		static Utils() {
			xres = 96;
			yres = 96;
			using (Graphics g = CreateGraphics()) {
				xres = g.DpiX;
				yres = g.DpiY;
			}
		}

		/// <summary>
		/// Converts millimetres to pixels at the given dpi. For example, 25.4 mm at 96 dpi gives 96
		/// px, and 10 mm gives about 37.8 px.
		/// </summary>
		public static float Mm2Pixel(float mm, float resolution) {
			return (mm / 25.4f) * resolution;
		}
		public static float Mm2PixelH(float mm) {
			return Mm2Pixel(mm, xres);
		}
		public static float Mm2PixelV(float mm) {
			return Mm2Pixel(mm, yres);
		}
		public static float Pixel2Mm(float pixel, float resolution) {
			return (pixel / resolution) * 25.4f;
		}
		public static float Pixel2MmH(float pixel) {
			return Pixel2Mm(pixel, xres);
		}
		public static float Pixel2MmV(float pixel) {
			return Pixel2Mm(pixel, yres);
		}
		/// <summary>
		/// Hundredths of an inch to millimetres: 100 gives 25.4 and 50 gives 12.7.
		/// </summary>
		public static float Hin2Mm(float hin) {
			float inches = hin / 100f;
			return inches * 25.4f;
		}
		public static float Mm2Hin(float mm) {
			float inches = mm / 25.4f;
			return inches * 100;
		}
		public const int MB = 1048576;

		private static Control aControl;

		/// <summary>
		/// One hidden Control is created lazily and kept for the life of the process, so measuring
		/// and DPI reads never create a window per call. Callers must dispose the Graphics they get
		/// back.
		/// </summary>
		private static Graphics CreateGraphics() {
			if (aControl == null) {
				aControl = new Control();
			}
			return aControl.CreateGraphics();
		}

		public static float MeasureText(string text, Font font) {
			float w;
			using (Graphics g = CreateGraphics()) {
				w = g.MeasureString(text, font).Width;
			}
			return w;
		}

		public static Rectangle BestFitRect(RectangleF src, RectangleF dst) {
			double dummy = 0; double dummyY = 0;
			return FitRect(src, dst, ZoomType.Fit, out dummy, out dummyY);
		}

		/// <summary>
		/// Scales src into dst. prc and prcY return the resulting horizontal and vertical scale as
		/// percentages of the source size, and the returned rectangle is always at the origin. A
		/// zero source width or height makes the percentages infinite or NaN.
		/// </summary>
		public static Rectangle FitRect(RectangleF src, RectangleF dst, ZoomType zt, out double prc, out double prcY) {
			if (zt == ZoomType.FitWidth) {
				prc = (dst.Width * 100f) / src.Width;
				Rectangle res = new Rectangle(0, 0, (int)dst.Width, (int)((src.Height * prc) / 100));
				if (res.Height > dst.Height) {
					// When the height overflows, the width is reduced by a fixed 20 px and the
					// height is not recomputed. prc and prcY are then recalculated from the final
					// size, so they can differ from each other.
					res.Width -= 20;
				}
				// res.Width * 100 is an int, but src.Width is a float, so this division is done in
				// floating point and is not truncated.
				prc = (res.Width * 100) / src.Width;
				prcY = (res.Height * 100) / src.Height;
				return res;
			} else if (zt == ZoomType.FitHeight) {
				prc = (dst.Height * 100f) / src.Height;
				Rectangle res = new Rectangle(0, 0, (int)((src.Width * prc) / 100), (int)dst.Height);
				if (res.Width > dst.Width) {
					res.Height -= 20;
				}
				prc = (res.Width * 100) / src.Width;
				prcY = (res.Height * 100) / src.Height;
				return res;
			} else if (zt == ZoomType.Fit) {
				// Tries fitting to the width first and falls back to fitting the height. With
				// ZoomType.Custom, or when neither fit stays inside dst, the method falls through
				// to the exception below.
				Rectangle res = FitRect(src, dst, ZoomType.FitWidth, out prc, out prcY);
				if (res.Height <= dst.Height) {
					return res;
				}
				res = FitRect(src, dst, ZoomType.FitHeight, out prc, out prcY);
				if (res.Width <= dst.Width) {
					return res;
				}
			}
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Expects "RRGGBB" with or without a leading '#'. Any characters after the first six are
		/// ignored, fewer than six throw ArgumentOutOfRangeException, and alpha is always 255.
		/// </summary>
		public static Color ColorFromHex(string hex) {
			if (hex.StartsWith("#")) {
				hex = hex.Substring(1);
			}
			int r = Int32.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
			int g = Int32.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
			int b = Int32.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
			return Color.FromArgb(r, g, b);
		}

		public static void MAPISendDocument(IntPtr hWndParent, string fileName, string fullPath) {
			MAPISendDocuments(hWndParent, new string[] { fileName }, new string[] { fullPath });
		}

		/// <summary>
		/// Both arrays must be non-null, non-empty and the same length, otherwise
		/// InvalidOperationException is thrown. A ';' inside a name or path would split that entry
		/// in two, because ';' is the list delimiter passed to MAPI.
		/// </summary>
		public static void MAPISendDocuments(IntPtr hWndParent, string[] fileNames, string[] fullPaths) {
			if (fileNames == null || fullPaths == null || fileNames.Length != fullPaths.Length || fileNames.Length == 0 || fullPaths.Length == 0) {
				throw new InvalidOperationException();
			}

			string SEPARATOR = ";";
			string fullFileList = "";
			string fullNameList = "";
			for (int i = 0; i < fileNames.Length; i++) {
				fullNameList = fullNameList + fileNames[i] + SEPARATOR;
				fullFileList = fullFileList + fullPaths[i] + SEPARATOR;
			}

			// The trailing separator is trimmed so MAPI gets exactly one entry per file. The MAPI
			// return code is discarded, so a failure is not reported to the caller.
			_MAPISendDocuments(hWndParent, SEPARATOR, fullFileList.TrimEnd(SEPARATOR[0]), fullNameList.TrimEnd(SEPARATOR[0]), 0);
		}

		public static void MAPIWriteMail(string subject, string notes, IntPtr hWndParent) {
			MapiMessage m = new MapiMessage();
			m.subject = subject;
			m.note = notes;

			// MAPI_DIALOG makes MAPI show its compose window so the user can fill in recipients.
			// Only the subject and note are set, and the other fields stay at their defaults.
			_MAPISendMail(IntPtr.Zero, hWndParent, ref m, MAPI_DIALOG, 0);
		}

		/// <summary>
		/// Replaces invalid file-name characters with `with` and then folds a fixed set of accented
		/// vowels to plain ASCII. Folded letters come out lowercase, while every other character
		/// keeps its original case.
		/// </summary>
		public static string ReplaceNotAllowed(string what, string with) {
			string allowed = what;
			char[] invalidChars = Path.GetInvalidFileNameChars();
			foreach (char c in invalidChars) {
				allowed = allowed.Replace(c.ToString(), with);
			}
			string res = "";
			foreach (char c in allowed) {
				// Lowercasing first lets a single case list cover both upper- and lowercase
				// accented letters.
				string cc = c.ToString().ToLower()[0].ToString();
				switch (cc) {
					case "é":
						res = res + "e";
						break;
					case "á":
						res = res + "a";
						break;
					case "ű":
						res = res + "u";
						break;
					case "ú":
						res = res + "u";
						break;
					case "ő":
						res = res + "o";
						break;
					case "ó":
						res = res + "o";
						break;
					case "ü":
						res = res + "u";
						break;
					case "í":
						res = res + "i";
						break;
					default:
						res = res + c;
						break;
				}
			}
			return res;
		}

		/// <summary>
		/// Only replaces invalid path or file-name characters. It does no accent folding, unlike
		/// the two-argument overload.
		/// </summary>
		public static string ReplaceNotAllowed(string what, string with, bool isPath) {
			string allowed = what;
			char[] invalidChars = isPath ? Path.GetInvalidPathChars() : Path.GetInvalidFileNameChars();
			foreach (char c in invalidChars) {
				allowed = allowed.Replace(c.ToString(), with);
			}
			return allowed;
		}

		public static string ReplaceNotAllowed(string what) {
			return ReplaceNotAllowed(what, "_");
		}

		/// <summary>
		/// `extention` is given without a dot, for example "pdf". The file itself is not created.
		/// </summary>
		public static string GetTempFilePath(string extention) {
			return Path.ChangeExtension(GetTempFilePath(), "." + extention);
		}

		public static string GetTempFilePath() {
			return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		}

		/// <summary>
		/// Returns filePath if it is free. Otherwise it appends or bumps a four-digit "_NNNN"
		/// counter: "a.txt" becomes "a_0001.txt", and "a_0007.txt" becomes "a_0008.txt" or later.
		/// After 9999 it throws InvalidOperationException. Another process can take the returned
		/// name before the caller creates the file.
		/// </summary>
		public static string GetUniquePath(string filePath) {
			string fileName = Path.GetFileNameWithoutExtension(filePath);
			string dirName = Path.GetDirectoryName(filePath);
			string ext = Path.GetExtension(filePath);
			int counterPos = -1;
			int counter = 1;
			string newFilePath = filePath;

			if ((counterPos = fileName.LastIndexOf('_')) > 0) {
				string cp = fileName.Substring(counterPos + 1);
				if (cp.Length == 4) {
					// Zeros are trimmed before parsing, so "_0000" becomes an empty string, fails
					// TryParse, and is treated as an ordinary name with no counter.
					cp = cp.TrimStart('0');
					if (Int32.TryParse(cp, out counter) && counter > 0 && counter < 9999) {
						fileName = fileName.Substring(0, counterPos);
						newFilePath = Path.Combine(dirName, fileName + "_" + String.Format("{0}", ++counter).PadLeft(4, '0') + ext);
					} else {
						counter = 1;
					}
				}
			}

			// A suffix of a name without a counter starts at _0001. The counter only goes up, so
			// gaps in the numbering are skipped over and never reused.
			while (counter <= 9999) {
				if (File.Exists(newFilePath)) {
					newFilePath = Path.Combine(dirName, fileName + "_" + String.Format("{0}", counter++).PadLeft(4, '0') + ext);
				} else {
					return newFilePath;
				}
			}
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Returns null when the dialog is cancelled, so an empty result and a cancel stay
		/// distinguishable.
		/// </summary>
		public static string InputBox(string caption, string userInput) {
			using (InputBox ib = new InputBox(caption, userInput, "", true)) {
				if (ib.ShowDialog() != DialogResult.OK) {
					return null;
				}
				return ib.Result;
			}
		}

		public static string InputBox(string caption, string userInput, string defaultValue, bool req) {
			using (InputBox ib = new InputBox(caption, userInput, defaultValue, req)) {
				if (ib.ShowDialog() != DialogResult.OK) {
					return null;
				}
				return ib.Result;
			}
		}

		/// <summary>
		/// Replaces each run of c with a single c. For example, "a  b   c" with ' ' gives "a b c".
		/// </summary>
		public static string CollapseChars(string input, char c) {
			string res = "";
			for (int i = 0; i < input.Length; i++) {
				if (input[i] != c) {
					res += input[i].ToString();
				} else {
					// Steps past the first c. The inner loop then skips any repeats and copies the
					// first character that differs, which is why the outer i++ lands on the next
					// character that has not been examined.
					i++;
					res += c.ToString();
					while (i < input.Length) {
						if (input[i] == c) {
							i++;
						} else {
							res += input[i].ToString();
							break;
						}
					}
				}
			}
			return res;
		}

		public static string CollapseSpaces(string input) {
			return CollapseChars(input.Replace('\t', ' '), ' ');
		}

		/// <summary>
		/// Keeps only ASCII letters and digits, so "Ab-1 é" gives "Ab1". Null and empty input are
		/// returned unchanged.
		/// </summary>
		public static string AZ01(string input) {
			if (!String.IsNullOrEmpty(input)) {
				string res = "";
				foreach (char c in input) {
					if ((c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || (c >= 'a' && c <= 'z')) {
						res += c;
					}
				}
				return res;
			}
			return input;
		}

		public static string IntArray2String(int[] array) {
			string res = "";
			foreach (int i in array) {
				res = res + i.ToString() + ",";
			}
			// Trim removes only the trailing comma, since int values never contain one. An empty
			// array gives "".
			return res.Trim(',');
		}

		/// <summary>
		/// Empty entries are skipped, so "1,,2," gives [1, 2]. A non-numeric entry throws
		/// FormatException, and null input throws.
		/// </summary>
		public static int[] StringToIntArray(string s) {
			List<int> res = new List<int>();
			foreach (string ss in s.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries)) {
				res.Add(Int32.Parse(ss.Trim()));
			}
			return res.ToArray();
		}

		/// <summary>
		/// Lists the message and stack trace of every exception in the InnerException chain,
		/// outermost first.
		/// </summary>
		public static string GetExceptionMessage(Exception ex) {
			string res = "";
			Exception e = ex;
			while (e != null) {
				res = res + e.Message + "\r\n";
				res = res + e.StackTrace + "\r\n";
				e = e.InnerException;
			}
			return res;
		}

		public static string StringArray2String(string[] array, char sep) {
			string res = "";
			foreach (string s in array) {
				res += s + sep;
			}
			// Trim(sep) also strips sep characters that belong to the first or last element. The
			// string-separator overload below does not do this.
			return res.Trim(sep);
		}

		public static string StringArray2String(string[] array, string sep) {
			string res = "";
			for (int i = 0; i < array.Length; i++) {
				res += array[i];
				if (i < array.Length - 1) {
					res += sep;
				}
			}
			return res;
		}

		/// <summary>
		/// In spite of the name, this removes letters from the whole string, not only on the left.
		/// </summary>
		public static string TrimLeftLetters(string input) {
			string sTemp = "";
			for (int i = 0; i < input.Length; i++) {
				if (!Char.IsLetter(input[i])) {
					sTemp += input[i].ToString();
				}
			}
			return sTemp;
		}

		/// <summary>
		/// An empty string returns true. Char.IsDigit accepts Unicode decimal digits as well as 0
		/// to 9.
		/// </summary>
		public static bool AreDigits(string text) {
			foreach (char c in text) {
				if (!Char.IsDigit(c)) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Drops a trailing numeric suffix after the last `to` if it has at most maxTrimLen digits.
		/// For example, ("Room-12", '-', 3) gives "Room". When `to` is at index 0 the text is
		/// returned unchanged.
		/// </summary>
		public static string TrimRightLettersTo(string text, char to, int maxTrimLen) {
			int pos = text.LastIndexOf(to);
			if (pos <= 0) {
				return text;
			}
			string r = text.Substring(pos + 1);
			if (r.Length > maxTrimLen) {
				return text;
			}
			if (!AreDigits(r)) {
				return text;
			}
			return text.Substring(0, pos).Trim();
		}

		/// <summary>
		/// Returns only the digits, in their original order, so "A1b23" gives "123".
		/// </summary>
		public static string TrimLetters(string text) {
			string temp = "";
			int i;
			for (i = 0; i < text.Length; i++) {
				if (Char.IsDigit(text[i])) {
					temp += text[i].ToString();
				}
			}

			string result = "";
			for (i = temp.Length - 1; i >= 0; i--) {
				if (Char.IsDigit(temp[i])) {
					result = temp[i] + result;
				}
			}
			return result;
		}

		/// <summary>
		/// Maps each source character to the one at the same index in its paired target string, so
		/// each pair must keep the same length and order.
		/// </summary>
		public static string ReplaceDiacritics(string text) {
			string s1 = "éáőúűóüöí";
			string d1 = "eaouuouoi";
			string s2 = "şţâîă";
			string d2 = "staia";
			string S1 = s1.ToUpper();
			string D1 = d1.ToUpper();
			string S2 = s2.ToUpper();
			string D2 = d2.ToUpper();
			string res = "";
			foreach (char c in text) {
				int ix = -1;
				if ((ix = s1.IndexOf(c)) >= 0) {
					res += d1[ix];
				} else if ((ix = S1.IndexOf(c)) >= 0) {
					res += D1[ix];
				} else if ((ix = s2.IndexOf(c)) >= 0) {
					res += d2[ix];
				} else if ((ix = S2.IndexOf(c)) >= 0) {
					res += D2[ix];
				} else {
					res += c;
				}
			}
			return res;
		}

		/// <summary>
		/// The end is 23:59:59 with zero milliseconds, so a time inside the last second of the
		/// month falls outside the range.
		/// </summary>
		public static void GetMonthLimits(int year, int month, out DateTime start, out DateTime end) {
			start = new DateTime(year, month, 1, 00, 00, 00);
			end = new DateTime(year, month, DateTime.DaysInMonth(year, month), 23, 59, 59);
		}

		public static DateTime StartOfMonth(int year, int month) {
			DateTime s, e;
			GetMonthLimits(year, month, out s, out e);
			return s;
		}

		public static DateTime EndOfMonth(int year, int month) {
			DateTime s, e;
			GetMonthLimits(year, month, out s, out e);
			return e;
		}

		public static DateTime StartOfYear(int year) {
			return new DateTime(year, 1, 1, 0, 0, 0);
		}

		public static DateTime EndOfYear(int year) {
			return new DateTime(year, 12, 31, 23, 59, 59);
		}

		public static DateTime StartOfDay(DateTime dt) {
			return new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
		}

		public static DateTime EndOfDay(DateTime dt) {
			return new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59);
		}

		public static DateTime StartOfDate(DateTime dt) {
			return new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
		}

		public static DateTime EndOfDate(DateTime dt) {
			return new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59);
		}

		/// <summary>
		/// Fixed check-in time of 14:00 and check-out time (below) of 12:00 on the given day.
		/// </summary>
		public static DateTime HotelDateStart(DateTime dt) {
			return new DateTime(dt.Year, dt.Month, dt.Day, 14, 0, 0);
		}

		public static DateTime HotelDateEnd(DateTime dt) {
			return new DateTime(dt.Year, dt.Month, dt.Day, 12, 0, 0);
		}

		public static string GetCurrentProcessPath() {
			return Process.GetCurrentProcess().MainModule.FileName;
		}

		public static string GetCurrentProcessDirectory() {
			return Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
		}

		public static string GetEntryAssemblyDirectory() {
			// CodeBase is a file URI, so it is turned back into a local path before the directory
			// is taken.
			return Path.GetDirectoryName(new Uri(Assembly.GetEntryAssembly().GetName().CodeBase).LocalPath);
		}

		public static string GetExecutingAssemblyDirectory() {
			return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
		}

		public static string GetEntryAssemblyPath() {
			return new Uri(Assembly.GetEntryAssembly().GetName().CodeBase).LocalPath;
		}

		/// <summary>
		/// Throws NullReferenceException if the key is missing, because rk is dereferenced without
		/// a null check.
		/// </summary>
		public static string GetFrameworkInstallRootDirectory() {
			RegistryKey rk = null;
			try {
				rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\.NETFramework", false);
				return(string)rk.GetValue("InstallRoot");
			} finally {
				if (rk != null) {
					rk.Close();
				}
			}
		}

		public static string GetFrameworkVersion(int fieldCount) {
			return Environment.Version.ToString(fieldCount);
		}

		public static string GetFrameworkDirectory() {
			// Builds a folder name such as "v4.0.30319" from the runtime version.
			return Path.Combine(GetFrameworkInstallRootDirectory(), "v" + GetFrameworkVersion(3));
		}

		/// <summary>
		/// Opens the file with its associated application (through xdg-open on Unix, where Mono
		/// does not open documents itself). Any failure, including a missing association, returns
		/// false. Disposing the Process does not close the started application.
		/// </summary>
		public static bool SafeOpenFile(string filePath) {
			try {
				using (Process p = Environment.OSVersion.Platform == PlatformID.Unix ? Process.Start("xdg-open", "\"" + filePath + "\"") : Process.Start(filePath)) {
				}
				return true;
			} catch {
				return false;
			}
		}

		/// <summary>
		/// An empty string means the dialog was cancelled. An initial folder that does not exist is
		/// ignored and the dialog's default is used.
		/// </summary>
		public static string SelectFileEx(string filter, string initialFolder, bool checkExists) {
			using (OpenFileDialog dlgOpen = new OpenFileDialog()) {
				dlgOpen.Filter = filter;
				dlgOpen.Multiselect = false;
				dlgOpen.CheckFileExists = checkExists;
				if (!String.IsNullOrEmpty(initialFolder) && Directory.Exists(initialFolder)) {
					dlgOpen.InitialDirectory = initialFolder;
				}
				if (dlgOpen.ShowDialog() != DialogResult.OK) {
					return "";
				}
				return dlgOpen.FileNames[0];
			}
		}

		public static string SelectFile(string filter, string initialFolder) {
			using (OpenFileDialog dlgOpen = new OpenFileDialog()) {
				dlgOpen.Filter = filter;
				dlgOpen.Multiselect = false;
				if (!String.IsNullOrEmpty(initialFolder) && Directory.Exists(initialFolder)) {
					dlgOpen.InitialDirectory = initialFolder;
				}
				if (dlgOpen.ShowDialog() != DialogResult.OK) {
					return "";
				}
				return dlgOpen.FileNames[0];
			}
		}

		public static string SelectFile(string filter) {
			return SelectFile(filter, "");
		}

		public static string SelectSaveFile(string filter, string fileName, string initialFolder) {
			using (SaveFileDialog dlgSave = new SaveFileDialog()) {
				dlgSave.Filter = filter;
				if (!String.IsNullOrEmpty(fileName)) {
					dlgSave.FileName = fileName;
				}
				dlgSave.AddExtension = true;
				if (!String.IsNullOrEmpty(initialFolder) && Directory.Exists(initialFolder)) {
					dlgSave.InitialDirectory = initialFolder;
				}
				if (dlgSave.ShowDialog() != DialogResult.OK) {
					return "";
				}
				return dlgSave.FileNames[0];
			}
		}

		public static string SelectSaveFile(string filter, string fileName) {
			return SelectSaveFile(filter, fileName, "");
		}

		public static string SelectSaveFile(string filter) {
			return SelectSaveFile(filter, null);
		}

		/// <summary>
		/// Returns true only when a file was actually deleted. A missing file and a failed delete
		/// both return false.
		/// </summary>
		public static bool SafeDeleteFile(string fileName) {
			try {
				if (!String.IsNullOrEmpty(fileName) && File.Exists(fileName)) {
					File.Delete(fileName);
					return true;
				}
				return false;
			} catch {
				return false;
			}
		}

		public static string SelectFolder(string initFolder) {
			using (FolderBrowserDialog fb = new FolderBrowserDialog()) {
				fb.SelectedPath = initFolder;
				fb.ShowNewFolderButton = true;
				if (fb.ShowDialog() != DialogResult.OK) {
					return "";
				}
				return fb.SelectedPath;
			}
		}

		public static string SelectFolder() {
			return SelectFolder("");
		}

		/// <summary>
		/// With delDst set, the destination is deleted before the move is tried. If the move then
		/// fails, the old destination is already gone.
		/// </summary>
		public static bool SafeMoveFile(string src, string dst, bool delDst) {
			if (delDst) {
				SafeDeleteFile(dst);
			}
			try {
				if (!String.IsNullOrEmpty(src) && File.Exists(src) && !String.IsNullOrEmpty(dst)) {
					File.Move(src, dst);
					return true;
				}
				return false;
			} catch {
				return false;
			}
		}

		public static bool SafeMoveFile(string src, string dst) {
			return SafeMoveFile(src, dst, false);
		}

		/// <summary>
		/// The copy counts as successful only if the source and copy lengths match. fs is the
		/// copied size, or 0 on failure.
		/// </summary>
		public static bool SafeCopyFileEx(string src, string dst, bool overwrite, out long fs) {
			fs = 0;
			if (!SafeFileExists(src)) {
				return false;
			}
			try {
				FileInfo fi1 = new FileInfo(src);
				FileInfo fi2 = fi1.CopyTo(dst, overwrite);
				if (fi1.Length != fi2.Length) {
					return false;
				}
				fs = fi2.Length;
				return true;
			} catch {
				fs = 0;
				return false;
			}
		}

		/// <summary>
		/// Returns -1 when the file is missing or cannot be read.
		/// </summary>
		public static long SafeGetFileSize(string file) {
			try {
				if (!SafeFileExists(file)) {
					return -1;
				}
				FileInfo fi2 = new FileInfo(file);
				return fi2.Length;
			} catch {
				return -1;
			}
		}

		public static bool SafeFileExists(string file) {
			try {
				return !string.IsNullOrEmpty(file) && File.Exists(file);
			} catch {
				return false;
			}
		}

		public static bool SafeCreateDirectory(string directory) {
			try {
				if (Directory.Exists(directory)) {
					return true;
				}
				Directory.CreateDirectory(directory);
				return true;
			} catch {
				return false;
			}
		}

		public static bool SafeDirectoryExists(string dir) {
			try {
				if (String.IsNullOrEmpty(dir)) {
					return false;
				}
				return Directory.Exists(dir);
			} catch {
				return false;
			}
		}

		/// <summary>
		/// A directory that does not exist counts as success.
		/// </summary>
		public static bool SafeDeleteDirectory(string directoryPath, bool recurse) {
			try {
				if (!Directory.Exists(directoryPath)) {
					return true;
				}
				Directory.Delete(directoryPath, recurse);
				return true;
			} catch {
				return false;
			}
		}

		public static string FindFileInAppDir(string fileName) {
			try {
				// Searches every subfolder of the process directory and returns the first match,
				// or null. The order of matches comes from the file system.
				string[] files = Directory.GetFiles(GetCurrentProcessDirectory(), fileName, SearchOption.AllDirectories);
				if (files.Length > 0) {
					return files[0];
				}
				return null;
			} catch {
				return null;
			}
		}

		public static string GetUserDataFolder(string company, string appName) {
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData).TrimEnd('\\');
			folder += @"\" + company + @"\" + appName;
			SafeCreateDirectory(folder);
			return folder;
		}

		public static string GetCommonDataFolder(string company, string appName) {
			// Uses the root of the drive that holds the Windows system directory, for example
			// "C:\Company\App", rather than a per-user profile folder.
			string folder = Environment.SystemDirectory[0] + @":";
			folder += @"\" + company + @"\" + appName;
			SafeCreateDirectory(folder);
			return folder;
		}

		public static string FITGetUserAppDataFolder(string appName) {
			return GetUserDataFolder("SyvaBex Solutions", appName);
		}

		public static string FITGetUserAppSettings(string appName, string settingsFileName) {
			return Path.Combine(FITGetUserAppDataFolder(appName), settingsFileName);
		}

		public static string FITGetCommonAppDataFolder(string appName) {
			return GetCommonDataFolder("SyvaBex Solutions", appName);
		}

		public static string ExpandPath(string path) {
			return Environment.ExpandEnvironmentVariables(path);
		}

		private static string[] GetFilesFromFolder(string folder, List<string> extensions) {
			try {
				List<string> resultL = new List<string>();
				string[] files = Directory.GetFiles(folder);
				foreach (string s in files) {
					if (extensions == null || extensions.Contains(Path.GetExtension(s).ToLower())) {
						resultL.Add(s);
					}
				}
				return resultL.ToArray();
			} catch {
				return new string[] { };
			}
		}

		/// <summary>
		/// Subfolder errors are swallowed so that one unreadable folder does not stop the files of
		/// the current folder from being collected. Subfolder files are added before the folder's
		/// own files.
		/// </summary>
		private static void GetFilesFromFolder(string folder, bool subfolders, List<string> extensions, List<string> result) {
			try {
				if (subfolders) {
					string[] directories = Directory.GetDirectories(folder);
					foreach (string s in directories) {
						GetFilesFromFolder(s, subfolders, extensions, result);
					}
				}
			} catch {
			}
			result.AddRange(GetFilesFromFolder(folder, extensions));
		}

		/// <summary>
		/// Extensions match without case, with or without the leading dot. A null or empty list
		/// matches every file.
		/// </summary>
		public static string[] GetFilesFromFolder(string folder, bool subfolders, string[] extensions) {
			List<string> result = new List<string>();
			List<string> ext = null;
			if (extensions != null && extensions.Length > 0) {
				ext = new List<string>();
				foreach (string s in extensions) {
					ext.Add("." + s.ToLower().TrimStart('.'));
				}
			}
			GetFilesFromFolder(folder, subfolders, ext, result);
			return result.ToArray();
		}

		private static string messageCaption = "";
		public static string MessageCaption {
			get {
				return messageCaption;
			}
			set {
				messageCaption = value;
			}
		}

		public static void DisplayMessage(string message, string caption) {
			MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static bool AskYesNo(string question, string caption) {
			return(MessageBox.Show(question, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
		}

		public static bool AskYesNo(string question) {
			return AskYesNo(question, messageCaption);
		}

		public static void DisplayMessage(string message) {
			DisplayMessage(message, messageCaption);
		}

		public static void DisplayError(string message) {
			MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}

		public static void DisplayError(string message, Exception ex) {
			string sErr = message;
			if (ex != null) {
				sErr += "\r\n\r\n" + GetExceptionMessage(ex);
			}
			MessageBox.Show(sErr, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}

		public static void DisplayError(Exception ex) {
			MessageBox.Show(GetExceptionMessage(ex), "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}

		public static void ShowAbout(string productName, Image image) {
			using (SyvaBexAboutForm frm = new SyvaBexAboutForm(productName, image)) {
				frm.ShowDialog();
			}
		}

		/// <summary>
		/// Encrypts only the first element with the given tag name, in place, as an XML-Encryption
		/// element. Only TripleDES, DES and Rijndael keys are accepted.
		/// </summary>
		public static void Encrypt(XmlDocument Doc, string ElementName, SymmetricAlgorithm Key) {
			if (Doc == null) {
				throw new ArgumentNullException("Doc");
			}
			if (ElementName == null) {
				throw new ArgumentNullException("ElementToEncrypt");
			}
			if (Key == null) {
				throw new ArgumentNullException("Alg");
			}
			XmlElement elementToEncrypt = Doc.GetElementsByTagName(ElementName)[0] as XmlElement;
			if (elementToEncrypt == null) {
				throw new XmlException("The specified element was not found");
			}
			EncryptedXml eXml = new EncryptedXml();
			byte[] encryptedElement = eXml.EncryptData(elementToEncrypt, Key, false);

			EncryptedData edElement = new EncryptedData();
			edElement.Type = EncryptedXml.XmlEncElementUrl;
			string encryptionMethod = null;
			if (Key is TripleDES) {
				encryptionMethod = EncryptedXml.XmlEncTripleDESUrl;
			} else if (Key is DES) {
				encryptionMethod = EncryptedXml.XmlEncDESUrl;
			} else if (Key is Rijndael) {
				// A Rijndael key size other than 128, 192 or 256 leaves the method null, and
				// EncryptionMethod is then given null.
				switch (Key.KeySize) {
					case 128:
						encryptionMethod = EncryptedXml.XmlEncAES128Url;
						break;
					case 192:
						encryptionMethod = EncryptedXml.XmlEncAES192Url;
						break;
					case 256:
						encryptionMethod = EncryptedXml.XmlEncAES256Url;
						break;
				}
			} else {
				throw new CryptographicException("The specified algorithm is not supported for XML Encryption.");
			}
			edElement.EncryptionMethod = new EncryptionMethod(encryptionMethod);

			edElement.CipherData.CipherValue = encryptedElement;

			EncryptedXml.ReplaceElement(elementToEncrypt, edElement, false);
		}

		public static void Decrypt(XmlDocument Doc, SymmetricAlgorithm Alg) {
			if (Doc == null) {
				throw new ArgumentNullException("Doc");
			}
			if (Alg == null) {
				throw new ArgumentNullException("Alg");
			}
			List<XmlElement> toBeDecrypted = new List<XmlElement>();
			// The elements are copied to a list first because ReplaceData changes the live node
			// list while it is being enumerated.
			foreach (XmlElement elementToDecrypt in Doc.GetElementsByTagName("EncryptedData")) {
				toBeDecrypted.Add(elementToDecrypt);
			}
			foreach (var elementToDecrypt in toBeDecrypted) {
				EncryptedData edElement = new EncryptedData();
				edElement.LoadXml(elementToDecrypt);
				EncryptedXml eXml = new EncryptedXml();
				byte[] val = eXml.DecryptData(edElement, Alg);
				eXml.ReplaceData(elementToDecrypt, val);
			}
		}

		/// <summary>
		/// The key length must be 16, 24 or 32 bytes, or setting Key throws CryptographicException.
		/// </summary>
		public static void Encrypt(XmlDocument Doc, string ElementName, byte[] key) {
			RijndaelManaged SessionKey = new RijndaelManaged();
			SessionKey.Key = key;
			Encrypt(Doc, ElementName, SessionKey);
		}

		public static void Decrypt(XmlDocument Doc, byte[] key) {
			RijndaelManaged SessionKey = new RijndaelManaged();
			SessionKey.Key = key;
			Decrypt(Doc, SessionKey);
		}

		/// <summary>
		/// Overwrites destinationFile if it exists. The nested usings already close every stream,
		/// so the explicit Close calls are redundant but harmless.
		/// </summary>
		public static void GZipFile(string sourceFile, string destinationFile) {
			using (FileStream inFile = File.OpenRead(sourceFile)) {
				try {
					using (FileStream outFile = File.Create(destinationFile)) {
						using (GZipStream zipStream = new GZipStream(outFile, CompressionMode.Compress, false)) {
							CopyStream(inFile, zipStream);
							zipStream.Close();
						}
						outFile.Close();
					}
				} finally {
					inFile.Close();
				}
			}
		}

		public static void GZipFile(string srcFile) {
			// Replaces the extension, so "a.txt" becomes "a.gz". Two sources that differ only in
			// extension would overwrite each other.
			string dstFile = System.IO.Path.ChangeExtension(srcFile, ".gz");
			GZipFile(srcFile, dstFile);
		}

		public static void CopyStream(Stream src, Stream dst, int bufferSize) {
			byte[] buffer = new byte[bufferSize];
			int count = 0;
			while ((count = src.Read(buffer, 0, bufferSize)) > 0) {
				dst.Write(buffer, 0, count);
			}
		}

		public static void CopyStream(Stream src, Stream dst) {
			// The default buffer is 4 MB per copy.
			CopyStream(src, dst, 4 * MB);
		}

		public static byte[] StreamToArray(Stream src, int copyBufferSize) {
			using (MemoryStream dst = new MemoryStream()) {
				// SetLength pre-sizes the stream, but Write still starts at position 0, so the
				// data overwrites that space. The source must support Length, and its remaining
				// bytes must fill it, or the tail stays zero-filled.
				dst.SetLength(src.Length);
				CopyStream(src, dst, copyBufferSize);
				return dst.ToArray();
			}
		}

		public static byte[] StreamToArray(Stream src) {
			return StreamToArray(src, Utils.MB);
		}

		public static bool ParseDecimalInvariantCulture(string input, out decimal value) {
			return ParseDecimal(input, out value, true);
		}

		public static bool ParseDecimal(string input, out decimal value, bool invariantCulture) {
			if (invariantCulture) {
				return decimal.TryParse(input, NumberStyles.Number, CultureInfo.InvariantCulture, out value);
			} else {
				return decimal.TryParse(input, out value);
			}
		}

		public static decimal AdjustDecimal(decimal d) {
			string separator = Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
			if (String.IsNullOrEmpty(separator)) {
				throw new InvalidOperationException("Invalid decimal separator");
			}
			return AdjustDecimal(d, separator[0]);
		}

		//Return (input Decimal) after pruning all extra "0"s (zeros) after decimal point
		public static decimal AdjustDecimal(decimal d, char decimalPointSep) {
			NumberFormatInfo format = new NumberFormatInfo { NumberDecimalSeparator = decimalPointSep.ToString() };
			string temp = d.ToString(format);
			int pos = temp.LastIndexOf(decimalPointSep);
			if (pos > 0) {
				temp = temp.TrimEnd('0');
			}
			return decimal.Parse(temp, format);
		}

		public static void EnableControls(bool enable, params object[] controls) {
			// Every argument must be a Control, or the cast throws InvalidCastException.
			foreach (Control c in controls) {
				c.Enabled = enable;
			}
		}

		public static bool WriteHKLMRunCurrentProcess(string valueName) {
			try {
				string fileName = GetCurrentProcessPath();
				// Writing under HKLM needs administrator rights. Without them the method returns
				// false. The path is quoted so that spaces in it survive at startup.
				Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Run", valueName, "\"" + fileName + "\"");
				return true;
			} catch {
				return false;
			}
		}

		[DllImport("kernel32.dll")]
		private static extern int Beep(UInt32 freq, UInt32 duration);
		/// <summary>
		/// Errors are ignored because a beep is only a cue and must never interrupt the caller.
		/// </summary>
		public static void MessageBeep(UInt32 freq, UInt32 duration) {
			try {
				Beep(freq, duration);
			} catch {
			}
		}

		public static void MessageBeep(UInt32 freq) {
			MessageBeep(freq, 1000);
		}

		public static void MessageBeep() {
			MessageBeep(750);
		}

		/// <summary>
		/// The controls are copied first because Clear empties the collection. They are disposed
		/// afterwards so that disposing does not change a collection while it is being enumerated.
		/// </summary>
		public static void ClearControlsCollection(Control.ControlCollection controls) {
			try {
				List<Control> controlCol = new List<Control>();
				foreach (Control c in controls) {
					controlCol.Add(c);
				}
				controls.Clear();
				foreach (Control c in controlCol) {
					try {
						c.Dispose();
					} catch { }
				}
			} catch { }
		}

		/// <summary>
		/// The whole file is read into memory. Success means the server replied 226 (ClosingData),
		/// and any exception returns false.
		/// </summary>
		public static bool FTPUploadFile(string site, string subfolder, string userName, string password, bool passive, string file) {
			try {
				string uri = site.TrimEnd('/');
				subfolder = subfolder.Trim('/');
				if (!String.IsNullOrEmpty(subfolder)) {
					uri += "/" + subfolder;
				}
				string fn = System.IO.Path.GetFileName(file);
				uri += "/" + fn;

				FtpWebRequest reqFTP = ((FtpWebRequest)WebRequest.Create(uri));
				reqFTP.Method = WebRequestMethods.Ftp.UploadFile;
				reqFTP.UsePassive = passive;
				reqFTP.Credentials = new NetworkCredential(userName, password);

				byte[] fileContents = File.ReadAllBytes(file);
				reqFTP.ContentLength = fileContents.Length;

				Stream requestStream = reqFTP.GetRequestStream();
				requestStream.Write(fileContents, 0, fileContents.Length);
				requestStream.Close();
				FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
				bool r = response.StatusCode == FtpStatusCode.ClosingData;
				response.Close();
				return r;
			} catch {
				return false;
			}
		}

		/// <summary>
		/// Any failure returns false. This overload leaves passive mode at the WebClient default.
		/// </summary>
		public static bool FTPUploadFile(string site, string subfolder, string userName, string password, string file) {
			try {
				string uri = site.TrimEnd('/');
				subfolder = subfolder.Trim('/');
				if (!String.IsNullOrEmpty(subfolder)) {
					uri += "/" + subfolder;
				}

				string fn = System.IO.Path.GetFileName(file);
				uri += "/" + fn;

				using (WebClient client = new WebClient() { Credentials = new NetworkCredential(userName, password) }) {
					client.UploadFile(uri, file);
				}
				return true;
			} catch {
				return false;
			}
		}

		/// <summary>
		/// This ODBC driver handles only the old .xls format.
		/// </summary>
		public const string XLSConnectionStringTemplate = "Driver={Microsoft Excel Driver (*.xls)};DriverId=790;Dbq=%database%;HDR=%hdr%";

		public static string[] GetConnectionSchema(string path, bool firstRowHeader) {
			try {
				// The path is placed into the connection string as it is, so a path containing ';'
				// would corrupt the string.
				string connectionString = XLSConnectionStringTemplate.Replace("%database%", path).Replace("%hdr%", firstRowHeader ? "Yes" : "No");
				using (OdbcConnection c = new OdbcConnection(connectionString)) {
					c.Open();
					return Utils.GetConnectionSchema(c);
				}
			} catch {
				return new string[] { };
			}
		}

		public static string[] GetConnectionSchema(DbConnection connection) {
			List<string> tables = new List<string>();
			try {
				using (DataTable schemaTable = connection.GetSchema("Tables")) {
					foreach (DataRow row in schemaTable.Rows) {
						try {
							// Sheet names are bracketed so they can be used directly in a query.
							tables.Add("[" + row["TABLE_NAME"] + "]");
						} catch {
						}
					}
				}
			} catch {
			}
			return tables.ToArray();
		}

		/// <summary>
		/// With no sheet name, the first sheet the driver reports is used. If there are none, the
		/// query runs against "[]" and throws.
		/// </summary>
		public static DataTable XLSGetTable32(string path, bool firstRowHeader, string sheetName, string destTableName) {
			string connectionString = XLSConnectionStringTemplate.Replace("%database%", path).Replace("%hdr%", firstRowHeader ? "Yes" : "No");
			using (OdbcConnection c = new OdbcConnection(connectionString)) {
				c.Open();
				if (String.IsNullOrEmpty(sheetName)) {
					string[] schema = Utils.GetConnectionSchema(c);
					if (schema.Length > 0) {
						sheetName = schema[0];
					}
				}
				// The brackets are removed and any remaining ']' is dropped, so the name cannot
				// close the bracket and change the SQL.
				string table = (sheetName ?? "").Trim().TrimStart('[').TrimEnd(']').Replace("]", "");
				string command = "select * from [" + table + "]";
				using (OdbcCommand cmd = c.CreateCommand()) {
					cmd.CommandText = command;
					using (OdbcDataReader reader = cmd.ExecuteReader()) {
						DataTable dt = new DataTable(destTableName);
						dt.Load(reader);
						return dt;
					}
				}
			}
		}
	}
}
