using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace SyvaBex.Common.Processes{
	/// <summary>
	/// Identity is the process id alone, so two entries with the same id are equal.
	/// </summary>
	public class ProcessEntry{
		public ProcessEntry( Process process ) {
			this.processId = process.Id;
			this.processName = process.ProcessName;

			this.startDate = RealDateTime.TranslateDate( process.StartTime );
			// ExitDate equals StartDate until the process exits.
			this.exitDate = startDate;

			// The start time in text, to the second, so two starts in the same second share a
			// StartID.
			this.startID = startDate.ToString( "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture );
			
			// Exited fires only when EnableRaisingEvents is set, and it is raised on a thread-pool
			// thread.
			process.EnableRaisingEvents = true;
			process.Exited += new EventHandler( process_Exited );
		}

		void process_Exited( object sender, EventArgs e ) {
			// Set first so exitDate has a value even if sender is not a Process or ExitTime
			// throws.
			exitDate = RealDateTime.Now;
			try{
				Process p = sender as Process;
				try{
					exitDate = RealDateTime.TranslateDate( p.ExitTime );
				}
				catch{
					exitDate = RealDateTime.Now;
				}

				try{
					p.Close();
				}
				catch{ }

				p.Dispose();
			}
			catch { }
			finally {
				// The entry is removed from the monitor even if the cleanup above threw.
				ProcessMonitor.Remove( this );
			}
		}

		int processId = 0;
		string processName = "";
		DateTime startDate = DateTime.Now;
		DateTime exitDate = DateTime.Now;
		string startID = "";
		int activeSecs = 0;

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		/// <returns>
		/// A 32-bit signed integer that is the hash code for this instance.
		/// </returns>
		public override int GetHashCode() {
			return processId;
		}

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
		/// </returns>
		public override bool Equals( object obj ) {
			if( null == obj )
				return false;

			ProcessEntry other = obj as ProcessEntry;
			if( null == other )
				return false;

			return other.processId == this.processId;
		}

		public int ProcessId {
			get {
				return processId;
			}
		}

		public string ProcessName {
			get {
				return processName;
			}
		}

		/// <summary>
		/// Measured up to now, even after the process has exited.
		/// </summary>
		public TimeSpan TotalRun {
			get {
				return RealDateTime.Now - this.startDate;
			}
		}

		public int ActiveSeconds {
			get {
				return activeSecs;
			}
			set {
				activeSecs = value;
			}
		}

		public string StartID {
			get {
				return startID;
			}
		}

		public DateTime StartDate {
			get {
				return startDate;
			}
		}

		public DateTime ExitDate {
			get {
				return exitDate;
			}
		}
	}
}
