using System.Linq;
using System.Windows.Forms;
using ChatView;
using Xunit;

namespace Tests
{
    public class ExitConfirmDialogTests
    {
        [Theory]
        [InlineData("YES", DialogResult.Yes)]
        [InlineData("No", DialogResult.No)]
        public void ButtonAnswersTheModalDialog(string button, DialogResult expected)
        {
            using (var d = new ExitConfirmDialog())
            {
                d.Shown += (s, e) =>
                {
                    d.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
                    if (d.Visible) d.Close(); // a button that does not close fails, not hangs
                };
                Assert.Equal(expected, d.ShowDialog());
            }
        }
    }
}
