using System.Windows.Forms;
using filteritemform;
using Xunit;

namespace Tests
{
    public class FilterItemControlTests
    {
        static FilterItemControl Shown(Form f)
        {
            var c = new FilterItemControl();
            f.Controls.Add(c);
            f.Show();
            return c;
        }

        [Fact]
        public void FromToCheckBoxEnablesTheToBox()
        {
            using (var f = new Form())
            {
                var c = Shown(f);
                c.FromToCheckBox.Checked = true;
                Assert.True(c.ToTextBox.Enabled);
                c.FromToCheckBox.Checked = false;
                Assert.False(c.ToTextBox.Enabled);
            }
        }

        [Fact]
        public void ModeButtonTogglesDecimalAndHex()
        {
            using (var f = new Form())
            {
                var c = Shown(f);
                c.ModeButton.PerformClick();
                Assert.Equal("H", c.ModeButton.Text);
                c.ModeButton.PerformClick();
                Assert.Equal("D", c.ModeButton.Text);
            }
        }
    }
}
