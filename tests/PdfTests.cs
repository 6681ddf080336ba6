using System.IO;
using System.Text;
using System.Windows.Forms;
using iTextSharp.text.pdf;
using SyvaBex.Scan2PDF;
using Xunit;

namespace SyvaBex.Tests
{
    public class PdfTests
    {
        /// <summary>
        /// Two scans, Start and then Add Pages, at A4 and 150 dpi. The folder returned is where the
        /// document is saved.
        /// </summary>
        static string SaveTwoA4Pages(Harness h, string fileName)
        {
            string folder = h.AutoSaveOnly(fileName);
            h.Select("cmbPageSize", "A4");
            h.Select("cmbResolution", "150");
            h.Click("btnStartScan");
            h.Click("btnContinueAddPages");
            h.Click("btnSaveAs");
            return folder;
        }

        static int Images(PdfReader reader, int page)
        {
            // Every image placed on the page is one entry in the page's XObject resources.
            return reader.GetPageN(page).GetAsDict(PdfName.Resources).GetAsDict(PdfName.Xobject).Keys.Count;
        }

        [Fact]
        public void SaveMakesOnePagePerScanSizedFromTheImageWithStampAndDemoCreator()
        {
            using (Harness h = new Harness())
            {
                h.Settings.PdfSection.WriteString("Title", "Invoice 7");
                string folder = SaveTwoA4Pages(h, "scan");

                PdfReader reader = new PdfReader(Path.Combine(folder, "scan.pdf"));
                Assert.Equal(2, reader.NumberOfPages);
                for (int page = 1; page <= 2; page++)
                {
                    // Page size in points comes from the image at its dpi: 1240 / 150 * 72 = 595.2
                    // and 1753 / 150 * 72 = 841.44. The precision is 2 decimals.
                    Assert.Equal(595.2f, reader.GetPageSize(page).Width, 2);
                    Assert.Equal(841.44f, reader.GetPageSize(page).Height, 2);
                    // The page image and the stamp.
                    Assert.Equal(2, Images(reader, page));
                }
                Assert.Equal("Invoice 7", reader.Info["Title"]);
                // StartsWith, because more text may follow the creator name.
                Assert.StartsWith("Scan2PDF(DEMO)", reader.Info["Creator"]);
                // Without the PDF/A option, no XMP metadata is written.
                Assert.Null(reader.Metadata);
            }
        }

        [Fact]
        public void PdfA1bAddsItsMetadata()
        {
            using (Harness h = new Harness())
            {
                h.Settings.PdfSection.WriteBool("Pdfa1b", true);
                string folder = SaveTwoA4Pages(h, "pdfa");

                PdfReader reader = new PdfReader(Path.Combine(folder, "pdfa.pdf"));
                string xmp = Encoding.UTF8.GetString(reader.Metadata);
                Assert.Contains("<pdfaid:part>1</pdfaid:part>", xmp);
                Assert.Contains("<pdfaid:conformance>B</pdfaid:conformance>", xmp);
                // PDF/A-1 requires an output intent in the catalog alongside the XMP
                // identification.
                Assert.NotNull(reader.Catalog.GetAsArray(PdfName.Outputintents));
            }
        }

        [Fact]
        public void AutoSaveSolvesTheNameAndKeepsEarlierDocuments()
        {
            using (Harness h = new Harness())
            {
                // %PAPERSIZE% and %USERNAME% are replaced when saving. The second document gets a
                // _0001 suffix and does not overwrite the first.
                string folder = h.AutoSaveOnly("Scan_%PAPERSIZE%_%USERNAME%");
                h.Select("cmbPageSize", "A4");
                h.Click("btnStartScan");
                h.Click("btnSaveAs");
                // A new document: the first save picks a name of its own.
                h.Click("btnStartScan");
                h.Click("btnSaveAs");

                // This uses the whole combo text, which may hold more than "A4".
                string name = "Scan_" + h.Get<ComboBox>("cmbPageSize").Text + "_" + System.Environment.UserName;
                Assert.True(File.Exists(Path.Combine(folder, name + ".pdf")));
                Assert.True(File.Exists(Path.Combine(folder, name + "_0001.pdf")));
                Assert.Empty(h.Messages);
            }
        }

        [Fact]
        public void PreviewOpensTheBuiltPdfInTheViewer()
        {
            using (Harness h = new Harness())
            {
                h.Click("btnStartScan");
                h.Click("btnPreview");

                // h.Opened receives the path the viewer was started with. Waiting for non-empty
                // text avoids reading it before it is written.
                Assert.True(Harness.WaitFor(() => File.Exists(h.Opened) && File.ReadAllText(h.Opened).Trim().Length > 0));
                Assert.Equal(1, new PdfReader(File.ReadAllText(h.Opened).Trim()).NumberOfPages);
                Assert.Empty(h.Messages);
            }
        }

        [Fact]
        public void PdfInfoIsStoredOnOkAndNotOnCancel()
        {
            using (Harness h = new Harness())
            {
                // OK stores the dialog values in the PDF section of the settings.
                Harness.Answer<PdfInfoForm>(form =>
                {
                    form.PdfTitle = "Contract";
                    form.PdfA1b = true;
                    Harness.Press(form, "btnOK");
                });
                h.Click("btnPDFInfo");
                Assert.Equal("Contract", h.Settings.PdfSection.ReadString("Title"));
                Assert.True(h.Settings.PdfSection.ReadBool("Pdfa1b"));

                Harness.Answer<PdfInfoForm>(form =>
                {
                    // The dialog opens filled from the stored settings. Cancel must then discard
                    // the edit.
                    Assert.Equal("Contract", form.PdfTitle);
                    form.PdfTitle = "Other";
                    Harness.Press(form, "btnCancel");
                });
                h.Click("btnPDFInfo");
                Assert.Equal("Contract", h.Settings.PdfSection.ReadString("Title"));
            }
        }

        [Fact]
        public void AskDocumentInfoShowsTheDialogBeforeTheBuild()
        {
            using (Harness h = new Harness())
            {
                // With this checked, the dialog shows before the build. Its answer reaches both
                // the PDF's Info and the settings.
                h.Get<CheckBox>("chkAskDocumentInfo").Checked = true;
                Harness.Answer<PdfInfoForm>(form =>
                {
                    form.PdfAuthor = "Ana";
                    Harness.Press(form, "btnOK");
                });
                string folder = SaveTwoA4Pages(h, "asked");

                Assert.Equal("Ana", new PdfReader(Path.Combine(folder, "asked.pdf")).Info["Author"]);
                Assert.Equal("Ana", h.Settings.PdfSection.ReadString("Author"));
            }
        }
    }
}
