using System;
using System.Windows.Forms;
using SyvaBex.Common.UI.Forms;

namespace SyvaBex.Common {

	/// <summary>Add call to this class on a using statement so without catching exceptions the wait cursor will be restored</summary>
	public class WaitCursor : IDisposable {
		private Control control;
		private WaitCursorForm frm = null;

		/// <summary>Constructs and immediately changes Cursor.Current to WaitCursor for all application</summary>
		public WaitCursor() {
			Application.UseWaitCursor = true;
			// Pumps messages so the cursor changes before the caller starts blocking work.
			Application.DoEvents();
		}

		/// <summary>Constructs and immediately changes the controls' Cursor to WaitCursor</summary>
		public WaitCursor(Control c) {
			this.control = c;
			control.UseWaitCursor = true;
			Application.DoEvents();
		}

		/// <summary>Constructs and immediately shows the form WaitCursorForm</summary>
		/// <remarks>After calling the contructor you can call Step to update the form's value</remarks>
		public WaitCursor(string title, string status, int max) {
			// This constructor leaves control null, so Dispose also clears the application-wide
			// wait cursor.
			this.frm = new WaitCursorForm();
			this.frm.Setup(title, status, max);
			this.frm.StartPosition = FormStartPosition.CenterScreen;
			this.frm.TopMost = true;
			this.frm.Show();
		}

		/// <summary>When using a WaitCursor constructed by using the constructor with the progress report, call this function to update the progress report's value</summary>
		public void Step(string text) {
			// Progress errors are swallowed so reporting never interrupts the work itself.
			try {
				if (frm != null) {
					frm.Step(text);
				}
			}
			catch {
			}
		}

		/// <summary>Restore the last cursor</summary>
		public void Dispose() {
			// Cursor and form cleanup are in separate try blocks, so a failure in one still lets
			// the other run.
			try {
				if (control != null) {
					control.UseWaitCursor = false;
				}
				else {
					Application.UseWaitCursor = false;
				}
				Application.DoEvents();
			}
			catch {
			}
			try {
				if (frm != null) {
					frm.Close();
				}
				if (frm != null) {
					frm.Dispose();
				}
			}
			catch {
			}
			// Cleared so a repeated Dispose does not close the form again.
			frm = null;
		}
	}
}
