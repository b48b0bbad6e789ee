using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using printer;
using Xunit;

namespace Tests
{
    public class TextPrintPreviewDialogTests
    {
        // Needs a print queue (see .ci/run).
        [Fact]
        public void LongTextMakesPagesAndPageSetupLaysThemOutAgain()
        {
            var text = string.Join("\n", Enumerable.Range(1, 150).Select(i => "line " + i));
            var pages = new List<int>(); // pages of each layout pass
            using (var dlg = new TextPrintPreviewDialog())
            using (var answer = new Timer { Interval = 100 })
            {
                // Answers the page setup dialog (landscape, OK), and OKs any error box.
                answer.Tick += (s, e) =>
                {
                    foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f != dlg).ToList())
                    {
                        foreach (var r in f.Controls.Find("radio_landscape", true).OfType<RadioButton>()) r.PerformClick();
                        f.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "OK")?.PerformClick();
                    }
                };
                dlg.Load += (s, e) =>
                {
                    dlg.Document.BeginPrint += (a, b) => pages.Add(0);
                    dlg.Document.PrintPage += (a, b) => pages[pages.Count - 1]++;
                };
                dlg.Shown += (s, e) =>
                {
                    answer.Start(); // runs until the end, so an error box cannot hang the test
                    Application.DoEvents();
                    try { dlg.Controls.OfType<Button>().First(b => b.Text == "Page Setup").PerformClick(); }
                    finally { Application.DoEvents(); dlg.Close(); }
                };
                dlg.ShowText(new MemoryStream(Encoding.ASCII.GetBytes(text)));
            }
            Assert.Equal(2, pages.Count);
            Assert.True(pages[0] > 1, "pages: " + pages[0]);
            Assert.True(pages[1] > pages[0], "landscape pages: " + pages[1]);
        }
    }
}
