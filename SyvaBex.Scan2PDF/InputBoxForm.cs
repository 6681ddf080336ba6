using System.IO;
using System.Windows.Forms;
using SyvaBex.Common.UI.Forms;
using SyvaBex.Scan2PDF.Properties;

namespace SyvaBex.Scan2PDF
{
    /// <summary>
    /// Asks for a file name; an empty name or one with characters that file names don't allow
    /// keeps the dialog open.
    /// </summary>
    public class InputBoxForm : InputBox
    {
        public InputBoxForm(string prompt, string defaultName)
            : base("Scan2PDF", prompt, defaultName, false)
        {
        }

        protected override void OnOK()
        {
            if (Result.Trim() == "")
            {
                MessageBox.Show(Resources.strNameMissing, this.Text);
                return;
            }
            if (Result.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show(Resources.strInvalidFileNameChars, this.Text);
                return;
            }
            base.OnOK();
        }

        /// <summary>
        /// Returns the name, or null when the dialog was cancelled.
        /// </summary>
        public static string GetFileName(string prompt, string defaultName)
        {
            using (InputBoxForm frm = new InputBoxForm(prompt, defaultName))
            {
                if (frm.ShowDialog() != DialogResult.OK)
                    return null;
                return frm.Result;
            }
        }
    }
}
