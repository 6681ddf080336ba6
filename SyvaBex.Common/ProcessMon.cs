using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;


namespace SyvaBex.Common {

	/// <summary>Exposes an event that is automatically fired when the specified process exits</summary>
	public class ProcessMon {
		private int processID;
		private Timer timer;
		private object userData;

		private void Init() {
			timer = new Timer();
			timer.Tick += Tick;
			// Polling means Exit fires up to three seconds after the process ends.
			timer.Interval = 3000; //3 segundos
			timer.Start();
		}

		private void Tick(object sender, EventArgs e) {
			try {
				// GetProcessById throws ArgumentException when no process has that id, and that is
				// the only exit signal. Any other error is ignored and polling continues.
				using (Process p = Process.GetProcessById(processID)) {
					p.Close();
				}
			}
			catch(ArgumentException) {
				//el proceso ya no existe
				try {
					timer.Stop();
				}
				catch {
				}
				// Runs on the UI thread, because the timer is a Windows Forms timer.
				OnExit(new ProcessMonEventArgs(userData));
				try {
					// Monitors created directly with a constructor are not in the list, so this is
					// then a no-op.
					monitors.Remove(this);
				}
				catch {
				}
			}
			catch {
			}
		}

		/// <summary>Constructs and starts monitoring the specified process</summary>
		/// <param name="p">Process to monitor</param>
		public ProcessMon(Process p) {
			if (p == null) {
				throw new ArgumentNullException("p");
			}
			this.processID = p.Id;
			this.Init();
		}

		/// <summary>Constructs and starts monitoring the specified process</summary>
		/// <param name="processID">Process ID of the process to monitor</param>
		public ProcessMon(int processID) {
			this.processID = processID;
			this.Init();
		}

		/// <summary>Constructs and starts monitoring the specified process</summary>
		/// <param name="p">Process to monitor</param>
		/// <param name="userData">User data that will be passed to handlers as the argument e.UserData</param>
		public ProcessMon(Process p, object userData)
			: this(p) {
			// The timer is already running, but its first tick cannot run before this returns on
			// the same thread.
			this.userData = userData;
		}

		/// <summary>Constructs and starts monitoring the specified process</summary>
		/// <param name="processID">Process ID of the process to monitor</param>
		/// <param name="userData">User data that will be passed to handlers as the argument e.UserData</param>
		public ProcessMon(int processID, object userData)
			: this(processID) {
			this.userData = userData;
		}

		/// <summary>Handler method for the process exit event</summary>
		public event EventHandler<ProcessMonEventArgs> Exit;

		/// <summary>Called after the main process exits</summary>
		/// <param name="e"></param>
		protected virtual void OnExit(ProcessMonEventArgs e) {
			try {
				if (Exit != null) {
					// Handler exceptions are swallowed so a failing handler cannot break the
					// monitor.
					Exit(this, e);
				}
			}
			catch {
			}
		}

		/// <summary>
		/// Keeps monitors started through StartMonitor reachable until their process exits.
		/// </summary>
		private static List<ProcessMon> monitors = new List<ProcessMon>();
		/// <summary>Monitors a process and fires the Exit event when it ends</summary>
		/// <param name="p">The process to monitor</param>
		/// <param name="handler">Delegate to function that will be called when the process ends</param>
		/// <param name="data">User data that will be passed to the handler as the argument e.UserData</param>
		public static void StartMonitor(Process p, EventHandler<ProcessMonEventArgs> handler, object data) {
			ProcessMon pm = new ProcessMon(p, data);
			// The handler is attached after the timer starts. This is safe because ticks run on
			// this same thread only after the call returns.
			pm.Exit += handler;
			monitors.Add(pm);
		}

	}

	/// <summary>Arguments for the ProcessMon event Exit</summary>
	public class ProcessMonEventArgs : EventArgs {

		private object userData;

		internal ProcessMonEventArgs(object data) {
			this.userData = data;
		}

		internal ProcessMonEventArgs()
			: this(null) {
		}

		/// <summary>Gets the user data</summary>
		public object UserData {
			get {
				return userData;
			}
		}
	}
}
