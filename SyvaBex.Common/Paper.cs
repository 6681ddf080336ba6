using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Xml;

namespace SyvaBex.Common
{
    /// <summary>Storing a predefined paper format.</summary>
    public class Paper : DataObject
    {
        /// <summary>
        /// True when the size came from inches. It selects the unit used by ToString.
        /// </summary>
        private bool isInch;

        private PaperOrientation orientation;

        private PaperFormat format = PaperFormat.A4;

        private int width = 210;

        private int height = 297;

        private string displayName = "A4";

        /// <summary>
        /// These defaults match the A4 millimetre defaults above, because 210 / 25.4 = 8.267716.
        /// </summary>
        private float widthIn = 8.267716f; // 210 / 25.4

        private float heightIn = 11.692914f; // 297 / 25.4

        /// <summary>Creates a default paper object with the A4 format.</summary>
        public Paper() { }

        /// <summary>Creates a paper oject with a predefined format.</summary>
        /// <param name="format">The aspired format.</param>
        public Paper(PaperFormat format)
        {
            InitFromFormat(format);
        }
        private void InitFromFormat(PaperFormat format)
        {
            float w, h;
            // The unit the format is defined in stays exact, and the other unit is derived.
            // Millimetres are truncated, so 8.5 in × 25.4 = 215.9 becomes 215.
            GetPaperSize(format, out w, out h, out isInch, out displayName);

            if (isInch)
            {
                widthIn = w;
                heightIn = h;
                width = (int)(w * 25.4f);
                height = (int)(h * 25.4f);
            }
            else
            {
                width = (int)w;
                height = (int)h;
                widthIn = w / 25.4f;
                heightIn = h / 25.4f;
            }
            this.format = format;

            UpdateOrientation();
        }
        private void UpdateOrientation()
        {
            // A square sheet counts as Landscape.
            orientation = width < height ? PaperOrientation.Portrait : PaperOrientation.Landscape;
        }

        /// <summary>Creates a custom format.</summary>
        /// <param name="width">The width in mm.</param>
        /// <param name="height">The height in mm.</param>
        public Paper(int width, int height)
        {
            this.width = width;
            this.height = height;
            this.widthIn = width / 25.4f;
            this.heightIn = height / 25.4f;
            this.format = PaperFormat.Custom;
        }

        /// <summary>
        /// Expects the first attribute of the enum member to be a DescriptionAttribute shaped "Name
        /// (W x H mm)" or "Name (W x H in)". Each Substring(0, i - 1) drops the character before
        /// '(', 'x' and the unit, so those spaces are required. "A4 (210 x 297 mm)" yields "A4",
        /// 210, 297, mm. The invariant culture makes "8.5" parse the same in every locale.
        /// </summary>
        private static void GetPaperSize(PaperFormat fmt, out float fWidth, out float fHeight, out bool bInch, out string displayName)
        {
            try
            {
                string s = (fmt.GetType().GetField(fmt.ToString()).GetCustomAttributes(false)[0] as DescriptionAttribute).Description;
                int i = s.IndexOf('(');

                displayName = s.Substring(0, i - 1).Trim();
                s = s.Substring(i + 1).TrimStart(new char[] { '(' }).TrimEnd(new char[] { ')' }).Trim();
                i = s.IndexOf('x');
                fWidth = float.Parse(s.Substring(0, i - 1).Trim(), System.Globalization.CultureInfo.InvariantCulture);
                s = s.Substring(i + 1);
                i = s.IndexOfAny(new char[] { 'm', 'i' });
                fHeight = float.Parse(s.Substring(0, i - 1).Trim(), System.Globalization.CultureInfo.InvariantCulture);
                s = s.Substring(i).Trim();
                bInch = (s.ToLower() == "in");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>Returns an array of predefined paper formats.</summary>
        /// <param name="custom">True if the custom format is included otherwise false.</param>
        public static Paper[] GetFormats(bool custom, int width, int height)
        {
            // Entries follow enum declaration order. The Custom entry uses the given millimetre
            // size and appears only when custom is true.
            System.Collections.Generic.List<Paper> papers = new System.Collections.Generic.List<Paper>();
            foreach (PaperFormat fmt in Enum.GetValues(typeof(PaperFormat)))
            {
                if (fmt != PaperFormat.Custom)
                    papers.Add(new Paper(fmt));
                else
                {
                    if (custom)
                        papers.Add(new Paper(width, height));
                }
            }
            return papers.ToArray();
        }

        /// <summary>The paper format</summary>
        [Description("The paper format")]
        public PaperFormat Format
        { 
            get { return this.format; }
            set 
            {
                this.format = value;
                // Setting Custom keeps the current size. Any other format resets the size and the
                // orientation.
                if (this.format != PaperFormat.Custom)
                    this.InitFromFormat(this.format);
            }
        }
        /// <summary>The width of the paper in mm.</summary>
        [Description("The width of the paper in mm")]
        public int Width 
        {
            get { return this.width; }
            set 
            { 
                // Changing a millimetre size makes the paper Custom with millimetres as the source
                // unit, and recomputes the orientation, replacing any value set directly.
                this.width = value;
                widthIn = width / 25.4f;
                this.format = PaperFormat.Custom;
                isInch = false;
                UpdateOrientation();
            }
        }
        /// <summary>The height of the paper in mm.</summary>
        [Description("The height of the paper in mm")]
        public int Height 
        {
            get { return height; }
            set
            {
                height = value;
                heightIn = height / 25.4f;
                this.format = PaperFormat.Custom;
                this.isInch = false;
                UpdateOrientation();
            }
        }
        /// <summary>The width of the paper in inches.</summary>
        [Description("The width of the paper in inches")]
        public float WidthIn
        {
            get { return this.widthIn; }
            set
            {
                this.widthIn = value;
                // The double product is truncated, so 8.5 in gives 215 mm.
                width = (int)(value * 25.4);
                this.format = PaperFormat.Custom;
                this.isInch = true;
                UpdateOrientation();
            }
        }

        /// <summary>The height of the paper in inches.</summary>
        [Description("The height of the paper in inches")]
        public float HeightIn
        {
            get { return heightIn; }
            set 
            { 
                heightIn = value;
                height = (int)(value * 25.4);
                this.format = PaperFormat.Custom;
                this.isInch = true;
                UpdateOrientation();
            }
        }

        /// <summary>The page width in cm.</summary>
        [Description("The page width in cm.")]
        public float WidthCm
        {
            // Centimetres pass through the inch properties, so setting them marks the paper as
            // inch-based and Custom.
            get { return this.WidthIn * 2.54f; }
            set { this.WidthIn = value / 2.54f; }
        }
        /// <summary>The page height in cm.</summary>
        [Description("The page height in cm.")]
        public float HeightCm
        {
            get { return this.HeightIn * 2.54f; }
            set { this.HeightIn = value / 2.54f; }
        }
        /// <summary>The page orientation.</summary>
        public PaperOrientation Orientation 
        { 
            // Only stores the value. Width and height stay as they are, and
            // GetPaperSizeWithOrientation does the swap. Any later size or format change
            // recomputes it.
            get { return orientation; }
            set { orientation = value; }
        }
        public override void ReadFromXml(XmlElement el)
        {
            DataAccess.ElementReader er = new DataAccess.ElementReader(el);

            // The format is parsed case-insensitively and the orientation case-sensitively. The
            // orientation is read last, so the stored value overrides the one InitFromFormat
            // derives.
            this.format = (PaperFormat)Enum.Parse(typeof(PaperFormat), er.GetString("Format"), true);
            if (this.format != PaperFormat.Custom)
                InitFromFormat(this.format);
            else
            {
                width = er.GetInt32("Width");
                height = er.GetInt32("Height");
                widthIn = width / 25.4f;
                heightIn = height / 25.4f;
            }
            this.orientation = (PaperOrientation)Enum.Parse(typeof(PaperOrientation), er.GetString("Orientation"));
        }
        public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
        {
            using (DataAccess.ElementWriter ew = new DataAccess.ElementWriter(writer, writeElement ? "Paper" : ""))
            {
                // Width and Height are always written, but ReadFromXml uses them only for Custom.
                ew.WriteString("Format", this.format.ToString());
                if (this.format != PaperFormat.Custom)
                {
                    ew.WriteInt32("Width", this.width);
                    ew.WriteInt32("Height", this.height);
                }
                else
                {
                    ew.WriteInt32("Width", this.width);
                    ew.WriteInt32("Height", this.height);
                }
                ew.WriteString("Orientation", this.orientation.ToString());
            }
        }
        public override string ToString()
        {
            // A Custom paper shows "Custom" without its size. A4 shows "A4 (210 x 297 mm)".
            if (format != PaperFormat.Custom)
            {
                if (isInch)
                    return string.Format("{0} ({1} x {2} in)", format != PaperFormat.Custom ? displayName : "Custom", widthIn, heightIn);
                else
                    return string.Format("{0} ({1} x {2} mm)", format != PaperFormat.Custom ? displayName : "Custom", width, height);
            }
            else
                return "Custom";
        }
        public override bool Equals(object obj)
        {
            // Equality is by format only, so two Custom papers of different sizes are equal.
            return obj != null && obj is Paper && (obj as Paper).format == this.format;
        }
        public override int GetHashCode()
        {
            return this.format.GetHashCode();
        }

        /// <summary>Gets the width and height, depending on the orientation.</summary>
        public void GetPaperSizeWithOrientation(out int w, out int h)
        {
            // The stored size is returned when its shape matches the orientation. Otherwise the
            // values are swapped, so A4 in Landscape gives 297 × 210.
            if ((this.orientation == PaperOrientation.Portrait) == (this.width < this.height))
            {
                w = this.width;
                h = this.height;
            }
            else
            {
                w = this.height;
                h = this.width;
            }
        }
    }
}
