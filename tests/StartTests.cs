using System.IO;
using System.Windows.Forms;
using Xunit;

namespace SyvaBex.Tests
{
    public class StartTests
    {
        [Fact]
        public void SettingsStoredAtCloseAreBackAtTheNextStart()
        {
            using (Harness h = new Harness())
            {
                // The default setup offers one device, three intents and several page sizes.
                Assert.Single(h.Get<ComboBox>("cmbDevice").Items);
                Assert.Equal(3, h.Get<ComboBox>("cmbIntent").Items.Count);
                Assert.True(h.Get<ComboBox>("cmbPageSize").Items.Count > 1);

                h.Get<NumericUpDown>("updBrightness").Value = 7;
                h.Get<CheckBox>("chkAskDocumentInfo").Checked = true;
                h.Select("cmbResolution", "300");
                h.Select("cmbIntent", "Grayscale");
                h.Select("cmbPageSize", "A5");
                // Close writes the settings. Start opens a new form that must read them back.
                h.Close();

                h.Start();
                Assert.Equal(7, h.Get<NumericUpDown>("updBrightness").Value);
                Assert.True(h.Get<CheckBox>("chkAskDocumentInfo").Checked);
                Assert.Equal("300", h.Get<ComboBox>("cmbResolution").Text);
                Assert.Equal("Grayscale", h.Get<ComboBox>("cmbIntent").Text);
                // StartsWith, because the page-size text holds more than the name.
                Assert.StartsWith("A5", h.Get<ComboBox>("cmbPageSize").Text);
                // An empty, saved document: only scanning is possible.
                Assert.True(h.Get<Button>("btnStartScan").Enabled);
                Assert.False(h.Get<Button>("btnSaveAs").Enabled);
            }
        }

        [Fact]
        public void CloseAsksFirstThenSavesAndRemovesTheTemporaryFiles()
        {
            using (Harness h = new Harness())
            {
                h.Click("btnStartScan");
                h.Click("btnPreview");
                Assert.True(Harness.WaitFor(() => File.Exists(h.Opened) && File.ReadAllText(h.Opened).Trim().Length > 0));
                string scan = h.ScannedFiles[0];
                string pdf = File.ReadAllText(h.Opened).Trim();

                // "No" keeps the window open.
                h.Form.Close();
                // A refused close must not write the settings.
                Assert.False(h.Form.IsDisposed);
                Assert.False(File.Exists(h.SettingsFile));

                // The same question is answered Yes from here on. Both askings are recorded in the
                // messages.
                h.AcceptMessageBoxes = true;
                h.Form.Close();
                Assert.True(h.Form.IsDisposed);
                Assert.Equal(new[] { "Do you want to close Scan2PDF?", "Do you want to close Scan2PDF?" }, h.Messages);
                Assert.True(File.Exists(h.SettingsFile));
                Assert.False(File.Exists(scan));
                // The PDF built for the preview is removed along with the scans.
                Assert.False(File.Exists(pdf));
            }
        }
    }
}
