using System;
using System.Windows.Forms;

namespace SyvaBex.Common {
	/// <summary>Execute a function a bit later by usig a timer</summary>
	public class ABitLater {

		/// <summary>Execute a function a bit later by usig a timer</summary>
		/// <param name="handler">Delegate to a function taking as argument the same arguments taken by the classic EventArgs</param>
		/// <param name="millisec">Milliseconds to wait before invoke the delegate</param>
		public static void Execute(EventHandler handler, int millisec) {
			// A Windows Forms timer ticks on the calling thread's message loop, so call this from
			// a UI thread. Interval must be at least 1.
			Timer t = new Timer();
			t.Interval = millisec;
			t.Tick += delegate(object sender, EventArgs e) {
				Timer t1 = sender as Timer;
				try {
					try {
						// Stopped before the handler runs, so it fires only once even if the
						// handler pumps messages.
						t1.Stop();
						handler(t1, e);
					}
					catch {
					}
				}
				finally {
					t1.Dispose();
				}
			};
			t.Start();
		}
	}
}
