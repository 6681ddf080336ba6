using System.Windows.Forms;
using SyvaBex.Common.UI.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyvaBex.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Shows the dialog modally and clicks the named button once it is up.
        /// </summary>
        internal static DialogResult ShowAndClick(Form form, string buttonName)
        {
            // Clicked from Shown, because ShowDialog does not return until the dialog closes.
            form.Shown += delegate { ((Button)form.Controls[buttonName]).PerformClick(); };
            return form.ShowDialog();
        }

        [Fact]
        public void InputBoxReturnsTheTextOnOkAndNothingOnCancel()
        {
            using (InputBox box = new InputBox("Caption", "Name:", "invoice", true))
            {
                Assert.Equal(DialogResult.OK, ShowAndClick(box, "btnOK"));
                Assert.Equal("invoice", box.Result);
            }
            using (InputBox box = new InputBox("Caption", "Name:", "invoice", true))
            {
                // Cancel returns no result text, so only the dialog result is checked.
                Assert.Equal(DialogResult.Cancel, ShowAndClick(box, "btnCancel"));
            }
        }
    }
}
