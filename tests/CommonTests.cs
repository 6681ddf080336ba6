using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using SyvaBex.Common;
using SyvaBex.Common.Web;
using Xunit;

namespace SyvaBex.Tests
{
    public class CommonTests
    {
        [Fact]
        public void CsvReaderKeepsPlusSignsAndAccentedLetters()
        {
            string path = Path.GetTempFileName();
            try
            {
                // The file is written with Encoding.Default, so the reader must decode with that
                // encoding for 'ë' to survive, and '+' must not turn into a space.
                File.WriteAllBytes(path, Encoding.Default.GetBytes("\"a+b\";\"Zoë\"\n"));
                List<string[]> rows = new List<string[]>();
                using (CSVReader reader = new CSVReader(path, 2, false))
                    reader.Parse((fields, line) => rows.Add(fields));
                Assert.Single(rows);
                Assert.Equal(new[] { "a+b", "Zoë" }, rows[0]);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void CustomLandscapePaperKeepsItsSize()
        {
            // Width 297 over height 210 makes the paper landscape, and the reported size must not
            // be swapped back.
            Paper paper = new Paper();
            paper.Width = 297;
            paper.Height = 210;
            int w, h;
            paper.GetPaperSizeWithOrientation(out w, out h);
            Assert.Equal(PaperOrientation.Landscape, paper.Orientation);
            Assert.Equal(297, w);
            Assert.Equal(210, h);
        }

        [Fact]
        public void NumericPropertyTakesIntegersAndDoubles()
        {
            // Built from an int, yet NumericValue is a decimal; a double assigned later must still
            // match an equal decimal.
            Property count = new Property("count", 5);
            Assert.Equal(5m, count.NumericValue);
            count.Value = 2.5;
            Assert.True(count.IsMatchWith(new Property("other", 2.5m), false));
        }

        [Fact]
        public void AdjustDecimalDropsTrailingZerosUnderACommaCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // de-DE uses a comma as decimal separator; formatting with the invariant culture
                // makes "1.25" the only passing text, whatever AdjustDecimal does with the
                // culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal("1.25", Utils.AdjustDecimal(1.2500m).ToString(CultureInfo.InvariantCulture));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void SiteMapWithCommentsAndMissingPageFolderLoadsAndExports()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                string input = Path.Combine(folder, "sitemap.xml");
                string output = Path.Combine(folder, "google.xml");
                // XML comments sit both under the root and inside ChildNodes, and the page folder
                // does not exist; loading must still give one node.
                File.WriteAllText(input, "<SiteMap CurrentKey=\"2\"><!-- pages --><SiteMapNode><NodeID>1</NodeID>"
                    + "<RawUrl>~/missing/page.htm</RawUrl><Type>Top</Type><ChildNodes><!-- none --></ChildNodes>"
                    + "</SiteMapNode></SiteMap>");
                SiteMapManager manager = new SiteMapManager();
                manager.LoadFromXml(input);
                Assert.Single(manager);
                SiteMapManager.WriteGoogleSiteMap(input, output, "http://site.example");
                // The exported address is built from the base URL and NodeID 1.
                Assert.Contains("http://site.example/?page=1", File.ReadAllText(output));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
