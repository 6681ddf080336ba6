using WIA;

namespace SyvaBex.Scan2PDF
{
    /// <summary>
    /// A file type in the list: its text and WIA's intent value.
    /// </summary>
    public class WiaIntent
    {
        string text;

        public WiaIntent(string text, WiaImageIntent intent)
        {
            this.text = text;
            Value = (int)intent;
        }

        public int Value { get; private set; }

        public override string ToString()
        {
            return text;
        }
    }
}
