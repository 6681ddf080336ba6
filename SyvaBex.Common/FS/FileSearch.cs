/*
 * Walks a folder tree on a BackgroundWorker and reports, through ReportProgress, each file whose
 * extension is not filtered out, plus any folder whose listing failed. Start resets the running
 * byte total and launches the worker. worker_DoWork rebuilds the extension and folder filters from
 * the comma- or semicolon-separated properties, signals FileSearchStarted, then recurses, visiting
 * every subfolder before the files of its parent. Cancel sets a flag that the walk checks between
 * folders and between files. FileSearchFinished is raised when the worker completes, cancelled or
 * not.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace SyvaBex.Common.FS
{
	public class FileSearchEventArgs : EventArgs
	{
		bool isFolder = false;

		string errorMessage = "";
		string filePath = "";
		string rootFolder = "";


		public FileSearchEventArgs(string rootFolder, string filePath, string errorMessage)
		{
			this.errorMessage = errorMessage;
			this.filePath = filePath;
			this.rootFolder = rootFolder;
		}

		public FileSearchEventArgs(string rootFolder, string filePath)
			: this(rootFolder, filePath, "")
		{
		}

		public string FilePath
		{
			get { return filePath; }
		}

		public string RootFolder
		{
			get { return rootFolder; }
		}

		public string ErrorMessage
		{
			get { return errorMessage; }
		}

		public bool HasError
		{
			// An empty message, as passed by the two-argument constructor, means the item was read
			// without error.
			get { return !string.IsNullOrEmpty(errorMessage); }
		}

		public bool IsFolder
		{
			get { return isFolder; }
			// FileSearch sets this to true only when listing a folder's subfolders or files
			// failed.
			internal set { isFolder = value; }
		}
	}

	public class FileSearch : Component
	{
		string rootFolder = "";
		string exclude = "";
		string excludeFolders = "";

		BackgroundWorker worker;

		bool subfolders = true;

		/// <summary>
		/// Sum of the sizes of reported files whose size could be read; written on the worker
		/// thread and reset by Start.
		/// </summary>
		long totalSize = 0;

		/// <summary>
		/// Both lists are upper-cased and are null until BuildFilter runs at the start of each
		/// search.
		/// </summary>
		List<string> exts;
		List<string> excludedFolders;

		public FileSearch()
		{
			worker = new BackgroundWorker();
			worker.WorkerReportsProgress = true;
			worker.WorkerSupportsCancellation = true;

			worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
			worker.DoWork += new DoWorkEventHandler(worker_DoWork);
			worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
		}

		/// <summary>
		/// Any exception yields false, so one unreadable file becomes an error event instead of
		/// ending the walk.
		/// </summary>
		private bool GetFileSize(string filePath, out long fileSize)
		{
			fileSize = 0;
			try
			{
				FileInfo fi = new FileInfo(filePath);
				fileSize = fi.Length;
				return true;
			}
			catch
			{
				return false;
			}
		}

		void BuildFilter()
		{
			exts = new List<string>();
			string ext;
			if (!string.IsNullOrEmpty(exclude))
			{
				foreach (string s in exclude.Split(new char[] { ',', ';' }, 
					StringSplitOptions.RemoveEmptyEntries))
				{
					// Example: " *.TMP " trims to "*.TMP", then ".TMP", then "TMP". An entry of
					// "*" becomes "", which then matches every file without an extension.
					ext = s.Trim().Trim('*').Trim('.').Trim().ToUpper();
					exts.Add(ext);
				}
			}

			excludedFolders = new List<string>();
			string folderName;
			if (!string.IsNullOrEmpty(excludeFolders))
			{
				foreach (string s in excludeFolders.Split(new char[] { ',', ';' },
					StringSplitOptions.RemoveEmptyEntries))
				{
					folderName = s.Trim().Trim('*').Trim('.').Trim().ToUpper();
					excludedFolders.Add(folderName);
				}
			}

		}

		bool IsExcluded(string filePath)
		{
			// Path.GetExtension gives ".txt" for "a\\b.txt", so this compares "TXT"; a file with
			// no extension compares "".
			string ext = Path.GetExtension(filePath).TrimStart('.').ToUpper();
			return exts.Contains(ext);
		}

		bool IsFolderExcluded(string path)
		{
			// Only the last segment after a backslash is matched, so "C:\\src\\bin" checks "BIN";
			// a root such as "C:\\" checks "".
			int index = path.LastIndexOf('\\');
			string currFolder = index >= 0 ? path.Substring(index + 1) : "";
			return excludedFolders.Contains(currFolder.ToUpper());
		}

		void WorkerGetFilesFromFolder(string folder, bool sub)
		{
			// Cancellation is checked here on entry, after each subfolder and after each reported
			// file.
			if (worker.CancellationPending)
				return;

			if (IsFolderExcluded(folder))
				return;

			if (sub)
			{
				try
				{
					string[] folders = Directory.GetDirectories(folder);
					foreach (string f in folders)
					{
						WorkerGetFilesFromFolder(f, sub);

						if (worker.CancellationPending)
							break;
					}
				}
				catch (Exception ex)
				{
					// A failure listing subfolders is reported, and the files of this folder are
					// still attempted below.
					WorkerFireSearchEvent(folder, true, 
						"Failed to get folders." + ex.Message);
				}
			}

			try
			{
				string[] files = Directory.GetFiles(folder);
				foreach (string s in files)
				{
					if (!IsExcluded(s))
					{
						long fileSize = 0;
						string errorMessage = "";

						// A file whose size cannot be read is still reported, with a message, and
						// adds nothing to the total.
						if (!GetFileSize(s, out fileSize))
							errorMessage = "Failed to get the file size.";
						else
							totalSize += fileSize;

						WorkerFireSearchEvent(s, false, errorMessage);

						if (worker.CancellationPending)
							break;
					}
				}
			}
			catch (Exception ex)
			{
				WorkerFireSearchEvent(folder, true,
					"Failed to get files. " + ex.Message);
			}
		}

		void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			// The filters are rebuilt on every run, so property changes made between searches take
			// effect.
			BuildFilter();
			WorkerFireStarted();
			WorkerGetFilesFromFolder(rootFolder, subfolders);
		}

		void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// FileSearchEventArgs derives from EventArgs, so it must be tested first or every
			// search event would be raised as FileSearchStarted.
			if (e.UserState is FileSearchEventArgs)
			{
				OnSearchEvent(this, (e.UserState as FileSearchEventArgs));
				return;
			}

			if (e.UserState is EventArgs)
				OnFileSearchStarted(this, (e.UserState as EventArgs));
		}

		void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Raised after a cancel too, and e.Error is not looked at.
			WorkerFireFinished();
		}


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), 
		Browsable(true)]
		public string RootFolder
		{
			get { return rootFolder; }
			set { rootFolder = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Browsable(true)]
		public string ExcludeFilter
		{
			get { return exclude; }
			set { exclude = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Browsable(true)]
		public bool Subfolders
		{
			get { return subfolders; }
			set { subfolders = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Browsable(true)]
		public string ExcludeFolders
		{
			get { return excludeFolders; }
			set { excludeFolders = value; }
		}


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		ReadOnly(true), Browsable(false)]
		public long TotalSize
		{
			get { return totalSize; }
		}

		public void Start()
		{
			if (worker.IsBusy)
				throw new InvalidOperationException("The file search already in progress");

			totalSize = 0;
			worker.RunWorkerAsync();
		}

		public bool IsComplete
		{
			get { return !worker.IsBusy; }
		}
		
		public void WaitForComplete()
		{
			while (worker.IsBusy)
			{
				// DoEvents lets Windows Forms messages run while waiting, so progress and
				// completion callbacks posted to this thread can still be handled.
				System.Threading.Thread.Sleep(10);
				System.Windows.Forms.Application.DoEvents();
			}
		}

		public void Cancel()
		{
			// CancelAsync only sets the flag; the walk stops at its next check.
			if (worker.IsBusy)
				worker.CancelAsync();
		}

		public event EventHandler<FileSearchEventArgs> SearchEvent;

		protected virtual void OnSearchEvent(object sender, FileSearchEventArgs e)
		{
			// Exceptions from subscribers are caught and discarded, so a failing handler never
			// escapes the worker's event plumbing.
			try
			{
				if (SearchEvent != null)
					SearchEvent(this, e);
			}
			catch
			{
			}
		}

		private void WorkerFireSearchEvent(string filePath, bool isFolder,
				string errorMessage)
		{
			FileSearchEventArgs e = new FileSearchEventArgs(rootFolder, filePath, errorMessage);
			e.IsFolder = isFolder;
			// The percentage is always 0; worker_ProgressChanged chooses which event to raise by
			// the payload type alone.
			worker.ReportProgress(0, e);
		}

		private void WorkerFireStarted()
		{
			worker.ReportProgress(0, new EventArgs());
		}

		private void WorkerFireFinished()
		{
			OnFileSearchFinished(this, new EventArgs());
		}

		public event EventHandler FileSearchStarted;
		protected virtual void OnFileSearchStarted(object sender, EventArgs e)
		{
			try
			{
				if (FileSearchStarted != null)
					FileSearchStarted(this, e);
			}
			catch
			{
			}
		}

		public event EventHandler FileSearchFinished;
		protected virtual void OnFileSearchFinished(object sender, EventArgs e)
		{
			try
			{
				if (FileSearchFinished != null)
					FileSearchFinished(this, e);
			}
			catch
			{
			}
		}

	}
}
