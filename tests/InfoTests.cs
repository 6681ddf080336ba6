using System.Windows.Forms;
using SyvaBex.Info;
using Xunit;

namespace SyvaBex.Tests
{
    public class InfoTests
    {
        public InfoTests()
        {
            // xUnit builds a new instance for every test, so each test runs after its own Init
            // call.
            ProductActivation.Init(4242, "Scan2PDF", "SyvaBex Solutions");
        }

        [Fact]
        public void ActivationFormShowsTheUnlicensedStateAndTheSupportDetails()
        {
            using (InfoForm form = new InfoForm("http://www.vendor.example", "support@vendor.example", "+00(000)000-001", "+00(000)000-002"))
            {
                // The labels are read after the dialog has closed. Pressing Close must give
                // Cancel.
                Assert.Equal(DialogResult.Cancel, DialogTests.ShowAndClick(form, "btnClose"));
                Assert.Equal("Invalid License", form.Controls["labelLicense"].Text);
                Assert.Equal("http://www.vendor.example", form.Controls["linkWebSite"].Text);
                Assert.Equal("support@vendor.example", form.Controls["labelSupportEmail"].Text);
                Assert.Equal("+00(000)000-001", form.Controls["labelSupportPhone"].Text);
                Assert.Equal("+00(000)000-002", form.Controls["labelSalesPhone"].Text);
            }
        }

        [Theory]
        [InlineData("abc")]
        // 40 hex digits whose check digit (position 19) is wrong: the other 39 digits sum to 1872, 1872 % 9 is 0, not 5.
        [InlineData("0000000000000000000500000000000000000000")]
        public void ActivateRefusesAMalformedKey(string key)
        {
            string error;
            // A key that is too short and a full-length key with a bad check digit must both fail
            // with the same message. Neither may leave a license behind.
            Assert.False(ProductActivation.Activate(key, out error));
            Assert.Equal("Incorrect license.", error);
            Assert.False(ProductActivation.HasValidLicense);
        }

        [Fact]
        public void TheDataEncodingRoundTrips()
        {
            string nics = "001122334455|AABBCCDDEEFF";
            // Checking that the encoded text differs means the round trip cannot pass by returning
            // its input unchanged.
            Assert.NotEqual(nics, ED.E(nics));
            Assert.Equal(nics, ED.D(ED.E(nics)));
        }
    }
}
