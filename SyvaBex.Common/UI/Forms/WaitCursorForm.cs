using System;
using System.Windows.Forms;


namespace SyvaBex.Common.UI.Forms {
    /// <summary>
    /// A form that can be shown over other forms when a progress needs to be done
    /// </summary>
    public partial class WaitCursorForm : Form {
        public WaitCursorForm() {
            InitializeComponent();
        }
        /// <summary>
        /// Setups the form
        /// </summary>
        /// <param name="title">Title of the form</param>
        /// <param name="initialStatus">Text that is displayed by the progressbar</param>
        /// <param name="max">The maximum value for the progressbar</param>
        public void Setup(string title,string initialStatus,int max) {
            Text = title;
            statusText.Text = initialStatus;
            progress.Minimum= 0;
            // One extra step of headroom, so max calls to Step never reach the maximum.
            progress.Maximum = max + 1;
            progress.Value = 0;
            Application.DoEvents();			// Renders the form gradient
        }
        
		/// <summary>
		/// Specifies a new text to be displayed by the status text. 'Steps' the progress bar
		/// </summary>
		/// <param name="text">The new text; ignored if null or empty.</param>
		public void Step(string text) {
			try {
				// Steps beyond Maximum throw; the exception is swallowed so the bar just stays
				// full.
				progress.Value += 1;
			} catch {
            }
			if (!String.IsNullOrEmpty(text))
				statusText.Text = text;
			// Lets the form repaint while the caller keeps the UI thread busy.
			Application.DoEvents();	        // Repaint window
		}
    }
}
