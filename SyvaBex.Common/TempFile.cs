using System;
using System.IO;

namespace SyvaBex.Common {

	/// <summary>Manages temp files</summary>
	public class TempFile : IDisposable {
		private string directory;
		private string extension;
		private string path;

		/// <summary>Constructs</summary>
		/// <param name="directory">Folder on which to create temp files</param>
		/// <param name="fileNameTemplOrExt">File name template with extension or directly extension if no filename</param>
		public TempFile(string directory, string fileNameTemplOrExt) {
			this.directory = directory;
			// Only the extension survives; the name part of a template is dropped. "report.txt"
			// gives "txt", and "csv" gives "csv".
			int x = fileNameTemplOrExt.LastIndexOf('.');
			if (x >= 0) {
				extension = fileNameTemplOrExt.Substring(x + 1);
			}
			else {
				extension = fileNameTemplOrExt;
			}
			// A 16-digit timestamp plus a random name, so names stay unique within the same tick.
			// The name is then "<timestamp><random>.<ext>".
			string tempfilename = DateTime.Now.ToString("yyMMddHHmmssffff") + System.IO.Path.GetRandomFileName() + "." + extension.TrimStart('.');
			// Trimming a trailing backslash gives a single separator for both "C:\Temp\" and
			// "C:\Temp". No file is created here.
			path = directory.TrimEnd('\\') + "\\" + tempfilename;
		}

		/// <summary>Costructs</summary>
		public TempFile()
			: this(System.IO.Path.GetTempPath(), "tmp") {
		}

		/// <summary>Constructs</summary>
		/// <param name="fileNameTemplOrExt">File name template with extension or directly extension if no filename</param>
		public TempFile(string fileNameTemplOrExt)
			: this(System.IO.Path.GetTempPath(), fileNameTemplOrExt) {
		}

		/// <summary>Destructor</summary>
		~TempFile() {
			// Runs even after an explicit Dispose, so the delete can be attempted twice.
			this.Dispose();
		}

		/// <summary>Gets the path of the temp file</summary>
		public string Path {
			get {
				return path;
			}
		}

		/// <summary>Opens the file by using a FileStream</summary>
		/// <param name="mode">As FileStream</param>
		/// <param name="access">As FileStream</param>
		/// <returns>The opened FileStream</returns>
		public FileStream Open(FileMode mode, FileAccess access) {
			return new FileStream(this.Path, mode, access);
		}

		/// <summary>Disposes</summary>
		public void Dispose() {
			Utils.SafeDeleteFile(path);
		}
	}
}
