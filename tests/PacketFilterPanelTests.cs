using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DBS;
using PacketFilter;
using filteritemform;
using protocoltree;
using Xunit;

namespace Tests
{
    public class PacketFilterPanelTests : IDisposable
    {
        readonly PacketDecoder decoder = new PacketDecoder();
        readonly PacketFilterPanel panel = new PacketFilterPanel();
        readonly Form form = new Form();
        readonly ProtocolTreeControl tree;
        readonly FilterItemControl[] rows;
        BinaryReader reader;
        FileStream stream;

        public PacketFilterPanelTests()
        {
            Setup.LoadShippedDatabase(decoder);
            form.Controls.Add(panel);
            form.Show();
            panel.SetDocument(decoder);
            panel.SetFiltersEnabled(true);
            tree = Setup.Private<ProtocolTreeControl>(panel, "protocolTree1");
            rows = Setup.Private<FilterItemControl[]>(panel, "filterItems");
        }

        public void Dispose()
        {
            reader?.Close();
            tree.filterForm.Dispose();
            form.Dispose();
            decoder.CloseTempFiles();
        }

        TreeNode Node(string path)
        {
            TreeNode node = null;
            TreeNodeCollection nodes = tree.ProtocolTree.Nodes;
            foreach (string name in path.Split('/'))
                nodes = (node = nodes.Cast<TreeNode>().First(n => ((StateNode)n).Label == name)).Nodes;
            return node;
        }

        // right-click a protocol, ADD FILTER, tick the field in the Field Select window
        void AddFilter(string protocol, string field)
        {
            tree.ProtocolTree.SelectedNode = Node(protocol);
            tree.ProtocolTree.ContextMenu.MenuItems[0].PerformClick();
            TreeNode node = tree.filterForm.FieldTree.Nodes.Cast<FieldTreeNode>().First(n => n.FieldName == field);
            tree.filterForm.FieldTree.SelectedNode = node;
            node.Checked = true;
        }

        // the row's menu, opened on that row
        void RowMenu(int row, int item)
        {
            ContextMenu menu = rows[row].ContextMenu;
            typeof(ContextMenu).GetField("src_control", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(menu, rows[row]);
            menu.MenuItems[item].PerformClick();
        }

        string Rows(int count) =>
            string.Join(" ", rows.Take(count).Select(r => r.ProtocolNameLabel.Text + r.FieldNameLabel.Text + r.FromTextBox.Text));

        [Fact]
        public void StartAndLimitShowTheErrorUntilAValidNumber()
        {
            var errors = Setup.Private<ErrorProvider>(panel, "errorProvider");
            panel.PacketStartBox.Text = "abc";
            panel.PacketLimitBox.Text = "-1";
            panel.ValidateChildren();
            Assert.Equal("Must be an integer value between 0 and 10000000", errors.GetError(panel.PacketStartBox));
            Assert.Equal("Must be an integer value between 0 and 10000000", errors.GetError(panel.PacketLimitBox));

            panel.PacketStartBox.Text = "2";
            panel.PacketLimitBox.Text = "40";
            panel.ValidateChildren();
            Assert.Equal("", errors.GetError(panel.PacketStartBox));
            Assert.Equal("", errors.GetError(panel.PacketLimitBox));
            Assert.Equal(2, panel.StartValue);
            Assert.Equal(40, panel.LimitValue);
        }

        [Fact]
        public void RowsAddedThroughAddFilterAreDeletedAndRepeatedFromTheirMenu()
        {
            AddFilter("ETHER/IPV4/UDP", "SPORT");
            AddFilter("ETHER/IPV4/UDP", "DPORT");
            AddFilter("ETHER/IPV4/UDP", "LEN");
            rows[1].FromTextBox.Text = "53";
            Assert.Equal("Delete Field Filter", rows[0].ContextMenu.MenuItems[0].Text);

            RowMenu(0, 0);
            Assert.Equal("UDPDPORT53 UDPLEN ", Rows(3));
            AddFilter("ETHER/IPV4/UDP", "CSUM");   // the next tick fills the row after the last one left
            Assert.Equal("UDPDPORT53 UDPLEN UDPCSUM ", Rows(4));

            RowMenu(0, 1);
            Assert.Equal("UDPDPORT53 UDPDPORT53 UDPLEN UDPCSUM ", Rows(5));
            Assert.Equal(1, rows[1].PathIndices[0]);
            AddFilter("ETHER/IPV4/TCP", "SPORT");
            Assert.Equal("TCPSPORT", rows[4].ProtocolNameLabel.Text + rows[4].FieldNameLabel.Text);
        }

        [Fact]
        public void SaveFiltersWritesEachRowIntoTheDecodersConditions()
        {
            AddFilter("ETHER/IPV4/UDP", "DPORT");
            AddFilter("ETHER/IPV4", "DST");
            AddFilter("ETHER/IPV4/UDP", "SPORT");
            Setup.Private<TabControl>(panel, "tabControl").SelectedIndex = 1;
            rows[0].FromTextBox.Text = "80";
            rows[1].FromTextBox.Text = "10.0.0.1";
            rows[1].ModeButton.PerformClick();
            rows[2].FromToCheckBox.Checked = true;
            rows[2].FromTextBox.Text = "1000";
            rows[2].ToTextBox.Text = "2000";
            panel.SaveFilters();

            PacketDecoder.Condition[] conditions = decoder.FieldIndexTable.Entries;
            Assert.Equal(3, decoder.IndexCount);
            Assert.Equal("UDP/DPORT/0/0/1/False/False/1/80", Describe(conditions[0]));
            Assert.Equal("IPV4/DST/0/0/10/True/False/4/10", Describe(conditions[1]));
            Assert.Equal(new uint[] { 10, 0, 0, 1 }, conditions[1].MinLimits.Take(4));
            Assert.Equal("UDP/SPORT/0/0/0/False/True/1/1000", Describe(conditions[2]));
            Assert.Equal(2000u, conditions[2].MaxLimits[0]);
        }

        static string Describe(PacketDecoder.Condition c) => string.Join("/",
            PacketDecoder.ByteStrings.ReadText(c.KeyBytes), PacketDecoder.ByteStrings.ReadText(c.ValueBytes),
            c.Kind, c.StartIndex, c.Path[c.StartIndex], c.Negated, c.IsRange, c.TermCount, c.MinLimits[0]);

        [Fact]
        public void SignedAndTextRowsSaveTheirOwnValues()
        {
            rows[0].FieldType = 1;
            rows[0].FromTextBox.Text = "-5";
            rows[0].ToTextBox.Text = "7";
            rows[1].FieldType = 5;
            rows[1].FromTextBox.Text = "abc";
            rows[1].ToTextBox.Text = "abd";
            tree.filterForm.currentItemIndex = 2;
            panel.SaveFilters();

            PacketDecoder.Condition[] conditions = decoder.FieldIndexTable.Entries;
            Assert.Equal((-5, 7), (conditions[0].MinValues[0], conditions[0].MaxValues[0]));
            Assert.Equal(("abc", "abd"), (conditions[1].MinText, conditions[1].MaxText));
        }

        [Fact]
        public void SelectionModeGivesTheSelectedNodesPath()
        {
            panel.DisableCheckBoxes();
            panel.ValidateChildren();
            Assert.Equal((1, "E802.3"), (panel.SelectedDepth, panel.SelectedLabels[0]));   // nothing selected yet
            tree.ProtocolTree.SelectedNode = Node("ETHER/IPV4/UDP");
            panel.ValidateChildren();
            Assert.True(panel.SelectionDirty);
            Assert.Equal(3, panel.SelectedDepth);
            Assert.Equal(new[] { "ETHER", "IPV4", "UDP" }, panel.SelectedLabels.Take(3));
            Assert.Equal(new[] { 2048, 17 }, panel.SelectedIndices.Take(2));
        }

        [Fact]
        public void SetFiltersEnabledFalseHidesTheLimitsAndTheRowsValues()
        {
            panel.SetFiltersEnabled(false);
            Assert.True(tree.Visible);
            Assert.False(panel.PacketStartBox.Visible || panel.PacketLimitBox.Visible);
            Setup.Private<TabControl>(panel, "tabControl").SelectedIndex = 1;
            Assert.True(rows[9].Visible && rows[9].ProtocolNameLabel.Visible);
            Assert.False(rows[9].FromTextBox.Visible || rows[9].ToTextBox.Visible || rows[9].ModeButton.Visible);
            Assert.False(rows[10].Visible);
        }

        [Fact]
        public void ReadWithAFieldFilterKeepsOnlyPacketsWhoseFieldMatches()
        {
            Node("ETHER/IPV4").Checked = true;
            AddFilter("ETHER/IPV4/UDP", "DPORT");
            rows[0].FromTextBox.Text = "53";
            panel.PacketStartBox.Text = "2";
            panel.ValidateChildren();
            panel.SaveFilters();

            // File -> Open as the main window does it, then the read from the panel's start and limit
            long position = 0, since = 0, interval = 100000;
            Setup.OpenCapture(decoder, ref reader, ref stream, ref position);
            decoder.ReadRecordsWithProgress(Setup.NewStatusBar(), new ProgressBar(), ref reader, panel.StartValue, panel.LimitValue,
                ref stream, ref position, ref since, ref interval);
            Assert.Equal(0, decoder.ErrorCount);
            // 0 and 1 are before the start, 2 is UDP to port 1025; 3 and 4 are TCP, 5 is UDP to port 53
            Assert.Equal("1003,1004,1005", string.Join(",", Enumerable.Range(0, decoder.Counters.Selected)
                .Select(i => decoder.LoadRecordIndex(i) ? decoder.Record.Info.Seconds : 0)));
        }
    }
}
