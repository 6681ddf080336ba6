using System.IO;
using System.Windows.Forms;
using Xunit;

namespace SyvaBex.Tests
{
    public class ScanTests
    {
        [Fact]
        public void ScanOfA4At150DpiGivesOnePageOfThatSize()
        {
            using (Harness h = new Harness())
            {
                h.Select("cmbPageSize", "A4");
                h.Select("cmbResolution", "150");
                h.Click("btnStartScan");

                Assert.Single(h.ScannedFiles);
                iTextSharp.text.Image page = iTextSharp.text.Image.GetInstance(h.ScannedFiles[0]);
                Assert.Equal(iTextSharp.text.Element.JPEG, page.Type);
                // A4 is 210 x 297 mm. At 150 dpi that is 210 / 25.4 * 150 = 1240.2 and 297 / 25.4
                // * 150 = 1753.9, cut down to whole pixels.
                Assert.Equal(1240f, page.Width);
                Assert.Equal(1753f, page.Height);
                Assert.Equal(150, page.DpiX);
                Assert.Equal(150, page.DpiY);
                // StartsWith, because the status text goes on past the page count.
                Assert.StartsWith("Scanned pages: 1,", h.Status);
                // Saving becomes possible once the document holds a page.
                Assert.True(h.Get<Button>("btnSaveAs").Enabled);
            }
        }

        [Fact]
        public void AddPagesAddsToTheDocument()
        {
            using (Harness h = new Harness())
            {
                h.Click("btnStartScan");
                h.Click("btnContinueAddPages");

                Assert.Equal(2, h.ScannedFiles.Count);
                Assert.StartsWith("Scanned pages: 2,", h.Status);
            }
        }

        [Fact]
        public void CommonDialogScanAddsAPage()
        {
            using (Harness h = new Harness())
            {
                h.Get<CheckBox>("chkUseCommonUI").Checked = true;
                h.Click("btnStartScan");

                Assert.Single(h.ScannedFiles);
            }
        }

        [Fact]
        public void DeviceListAndButtonsFollowConnectAndDisconnect()
        {
            using (Harness h = new Harness())
            {
                ComboBox devices = h.Get<ComboBox>("cmbDevice");
                Button scan = h.Get<Button>("btnStartScan");

                // The device list follows the scanners file after a delay, hence WaitFor. An empty
                // file leaves no devices, and scanning is then disabled.
                File.WriteAllText(h.ScannersFile, "");
                Assert.True(Harness.WaitFor(() => devices.Items.Count == 0));
                Assert.False(scan.Enabled);

                File.WriteAllText(h.ScannersFile, "Scanner B\n");
                Assert.True(Harness.WaitFor(() => devices.Items.Count == 1));
                // The only device that came back is selected on its own.
                Assert.Equal("Scanner B", devices.Text);
                Assert.True(scan.Enabled);

                // The form can still scan and close after the selected device went and came.
                h.Click("btnStartScan");
                Assert.Empty(h.Messages);
                Assert.Single(h.ScannedFiles);

                // Closing after the last device went still saves the settings and removes the scans.
                string scanned = h.ScannedFiles[0];
                File.WriteAllText(h.ScannersFile, "");
                Assert.True(Harness.WaitFor(() => devices.Items.Count == 0));
                h.Close();
                Assert.True(File.Exists(h.SettingsFile));
                Assert.False(File.Exists(scanned));
            }
        }
    }
}
