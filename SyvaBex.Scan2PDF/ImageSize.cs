using SyvaBex.Common;

namespace SyvaBex.Scan2PDF
{
    /// <summary>
    /// A page size in millimetres, or the automatic size that leaves the scanner's own.
    /// </summary>
    public class ImageSize
    {
        string text;

        public ImageSize(string automaticText)
        {
            text = automaticText;
            IsAutomatic = true;
        }

        public ImageSize(Paper paper)
        {
            text = paper.ToString();
            Width = paper.WidthIn * 25.4f;
            Height = paper.HeightIn * 25.4f;
        }

        public bool IsAutomatic { get; private set; }

        public float Width { get; private set; }

        public float Height { get; private set; }

        public override string ToString()
        {
            return text;
        }
    }
}
