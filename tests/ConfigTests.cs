using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SyvaBex.Scan2PDF;
using Xunit;

namespace SyvaBex.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void OkStoresTheOptionsAndCancelLeavesThem()
        {
            using (Harness h = new Harness())
            {
                // Start opposite to the expected values, so the asserts only pass if the dialog
                // callback really ran.
                bool enabledBefore = true, enabledAfter = false;
                // Registered before the click, since the modal dialog blocks Click until it
                // closes.
                Harness.Answer<ConfigForm>(form =>
                {
                    CheckBox autoSave = (CheckBox)form.Controls["chkAutoSave"];
                    // The folder box must stay disabled until auto-save is checked.
                    enabledBefore = form.Controls["txtFolder"].Enabled;
                    autoSave.Checked = true;
                    enabledAfter = form.Controls["txtFolder"].Enabled;
                    form.Controls["txtFolder"].Text = "/tmp/scans";
                    form.Controls["txtFileName"].Text = "Doc_%DATE%";
                    ((CheckBox)form.Controls["chkAutoSaveOnly"]).Checked = true;
                    Harness.Press(form, "btnOK");
                });
                h.Click("btnConfig");

                Assert.False(enabledBefore);
                Assert.True(enabledAfter);
                Assert.True(h.Settings.AutoSave);
                Assert.True(h.Settings.AutoSaveOnly);
                Assert.Equal("/tmp/scans", h.Settings.AutoFolder);
                Assert.Equal("Doc_%DATE%", h.Settings.AutoFileName);

                // Cancel must discard these edits; the settings still hold what the first OK
                // stored.
                Harness.Answer<ConfigForm>(form =>
                {
                    ((CheckBox)form.Controls["chkAutoSave"]).Checked = false;
                    form.Controls["txtFolder"].Text = "/elsewhere";
                    Harness.Press(form, "btnCancel");
                });
                h.Click("btnConfig");

                Assert.True(h.Settings.AutoSave);
                Assert.Equal("/tmp/scans", h.Settings.AutoFolder);
                // Without a language change the main window is not marked for reopening.
                Assert.False(h.Form.ChangeLanguage);
            }
        }

        [Fact]
        public void AnotherLanguageReopensTheMainWindowInIt()
        {
            // The UI culture belongs to the test thread, so it is restored in finally for the
            // tests that follow.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                using (Harness h = new Harness())
                {
                    Harness.Answer<ConfigForm>(form =>
                    {
                        ((ComboBox)form.Controls["cmbLang"]).SelectedIndex = 1;
                        Harness.Press(form, "btnOK");
                    });
                    h.Click("btnConfig");

                    // Closed without the close prompt, for Program to open it again.
                    Assert.True(h.Form.ChangeLanguage);
                    Assert.True(h.Form.IsDisposed);
                    Assert.Empty(h.Messages);

                    // As Program does: fresh settings, and the culture that their language names.
                    string[] cultures = (string[])typeof(MainForm).Assembly.GetType("SyvaBex.Scan2PDF.Program")
                        .GetField("Cultures", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                    // A new AppSettings reads the file, so the chosen language must have been
                    // saved on OK.
                    AppSettings settings = new AppSettings();
                    settings.Load();
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(cultures[settings.Lang]);
                    h.Start();

                    Assert.Equal("Scan starten", h.Get<Button>("btnStartScan").Text);
                    Assert.Equal("Farbe", h.Get<ComboBox>("cmbIntent").Text);
                    Assert.StartsWith("Gescannte Seiten: 0", h.Status);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }
    }
}
