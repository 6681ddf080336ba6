using System.IO;
using System.Windows.Forms;
using iTextSharp.text.pdf;
using SyvaBex.Scan2PDF;
using Xunit;

namespace SyvaBex.Tests
{
    public class MailTests
    {
        /// <summary>
        /// The answer is registered before the click that shows the input box, so it is ready when
        /// the dialog opens.
        /// </summary>
        static void AnswerName(string name, string button)
        {
            Harness.Answer<InputBoxForm>(form =>
            {
                form.Controls["txtInput"].Text = name;
                Harness.Press(form, button);
            });
        }

        [Fact]
        public void EmailHandsThePdfToTheMailClientUnderTheGivenName()
        {
            using (Harness h = new Harness())
            {
                h.Click("btnStartScan");
                AnswerName("invoice", "btnOK");
                h.Click("btnEmail");

                string attachment = Path.Combine(h.Outbox, "1", "invoice.pdf");
                // The mail hand-off finishes after Click returns, so this waits. If it fails, the
                // message lists any boxes that were shown.
                Assert.True(Harness.WaitFor(() => File.Exists(attachment)), string.Join("|", h.Messages));
                Assert.Equal(1, new PdfReader(attachment).NumberOfPages);
                Assert.Equal("invoice", h.Settings.LastAttName);
                Assert.Empty(h.Messages);
            }
        }

        [Fact]
        public void EmptyOrInvalidNamesAreRefusedAndCancelSendsNothing()
        {
            using (Harness h = new Harness())
            {
                h.Click("btnStartScan");
                bool stillOpen = false;
                Harness.Answer<InputBoxForm>(form =>
                {
                    // A blank name counts as empty. A slash is refused as a file-name character.
                    form.Controls["txtInput"].Text = " ";
                    Harness.Press(form, "btnOK");
                    form.Controls["txtInput"].Text = "a/b";
                    Harness.Press(form, "btnOK");
                    // This is read before Cancel, so it proves both refusals kept the input box
                    // open.
                    stillOpen = form.Visible;
                    Harness.Press(form, "btnCancel");
                });
                h.Click("btnEmail");
                // The wait's result is ignored. The asserts below report what actually happened.
                Harness.WaitFor(() => false == Directory.Exists(h.Outbox) && h.Messages.Count == 2);

                Assert.True(stillOpen);
                Assert.Equal(new[] { "Please enter a name.", "The name contains characters that are not allowed in file names." }, h.Messages);
                Assert.False(Directory.Exists(h.Outbox));
            }
        }
    }
}
