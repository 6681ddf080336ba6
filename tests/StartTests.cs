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
                Assert.Single(h.Get<ComboBox>("cmbDevice").Items);
                Assert.Equal(3, h.Get<ComboBox>("cmbIntent").Items.Count);
                Assert.True(h.Get<ComboBox>("cmbPageSize").Items.Count > 1);

                h.Get<NumericUpDown>("updBrightness").Value = 7;
                h.Get<CheckBox>("chkAskDocumentInfo").Checked = true;
                h.Select("cmbResolution", "300");
                h.Select("cmbIntent", "Grayscale");
                h.Select("cmbPageSize", "A5");
                h.Close();

                h.Start();
                Assert.Equal(7, h.Get<NumericUpDown>("updBrightness").Value);
                Assert.True(h.Get<CheckBox>("chkAskDocumentInfo").Checked);
                Assert.Equal("300", h.Get<ComboBox>("cmbResolution").Text);
                Assert.Equal("Grayscale", h.Get<ComboBox>("cmbIntent").Text);
                Assert.StartsWith("A5", h.Get<ComboBox>("cmbPageSize").Text);
                // An empty, saved document: only scanning is possible.
                Assert.True(h.Get<Button>("btnStartScan").Enabled);
                Assert.False(h.Get<Button>("btnSaveAs").Enabled);
            }
        }
    }
}
