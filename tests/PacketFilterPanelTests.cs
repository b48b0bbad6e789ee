using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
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
            // the database screen's reload builds the *.db1 files from the shipped definition file
            var tables = new datatables.DataTablesControl();
            tables.AssignDatabase(decoder, null);
            Get<TextBox>(tables, "pathname").Text = DataFolder();
            Get<TextBox>(tables, "filename").Text = "textdatabase1.txt";
            typeof(datatables.DataTablesControl).GetMethod("reloaddatabase_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(tables, new object[] { null, EventArgs.Empty });
            form.Controls.Add(panel);
            form.Show();
            panel.SetDocument(decoder);
            panel.SetFiltersEnabled(true);
            tree = Get<ProtocolTreeControl>(panel, "protocolTree1");
            rows = Get<FilterItemControl[]>(panel, "filterItems");
        }

        public void Dispose()
        {
            reader?.Close();
            File.Delete(CapturePath);
            tree.filterForm.Dispose();
            form.Dispose();
            decoder.CloseTempFiles();
        }

        static string DataFolder([CallerFilePath] string source = "") =>
            Path.Combine(Path.GetDirectoryName(source), "..", "001_DBS", "data") + Path.DirectorySeparatorChar;

        static T Get<T>(object owner, string name, Type type = null) =>
            (T)(type ?? owner.GetType()).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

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
            string.Join(" ", rows.Take(count).Select(r => r.NameLabel.Text + r.FieldNameLabel.Text + r.FromTextBox.Text));

        [Fact]
        public void StartAndLimitShowTheErrorUntilAValidNumber()
        {
            var errors = Get<ErrorProvider>(panel, "errorProvider");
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
            Assert.Equal(1, rows[1].ScratchValues[0]);
            AddFilter("ETHER/IPV4/TCP", "SPORT");
            Assert.Equal("TCPSPORT", rows[4].NameLabel.Text + rows[4].FieldNameLabel.Text);
        }

        [Fact]
        public void SaveFiltersWritesEachRowIntoTheDecodersConditions()
        {
            AddFilter("ETHER/IPV4/UDP", "DPORT");
            AddFilter("ETHER/IPV4", "DST");
            AddFilter("ETHER/IPV4/UDP", "SPORT");
            Get<TabControl>(panel, "tabControl").SelectedIndex = 1;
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
            rows[0].ItemNumber = 1;
            rows[0].FromTextBox.Text = "-5";
            rows[0].ToTextBox.Text = "7";
            rows[1].ItemNumber = 5;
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
            Get<TabControl>(panel, "tabControl").SelectedIndex = 1;
            Assert.True(rows[9].Visible && rows[9].NameLabel.Visible);
            Assert.False(rows[9].FromTextBox.Visible || rows[9].ToTextBox.Visible || rows[9].ModeButton.Visible);
            Assert.False(rows[10].Visible);
        }

        [Fact]
        public void ReadWithAFieldFilterKeepsOnlyPacketsWhoseFieldMatches()
        {
            string capture = Capture(Udp(53), Udp(53), Udp(80), Tcp(53), Arp(), Udp(53));
            Node("ETHER/IPV4").Checked = true;
            AddFilter("ETHER/IPV4/UDP", "DPORT");
            rows[0].FromTextBox.Text = "53";
            panel.PacketStartBox.Text = "1";
            panel.ValidateChildren();
            panel.SaveFilters();

            Read(capture);
            Assert.Equal(0, decoder.ErrorCount);
            // 0 is before the start, 2 is UDP to port 80, 4 is ARP, not under IPV4
            Assert.Equal("1,3,5", string.Join(",", Enumerable.Range(0, decoder.Counters.Selected)
                .Select(i => decoder.LoadRecordIndex(i) ? decoder.Record.Info.Seconds : 99)));
        }

        // File -> Open as the main window does it: the file dialog answered with the capture, then the read
        void Read(string capture)
        {
            var dialog = new OpenFileDialog();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                Get<ComboBox>(dialog, "fileNameComboBox", typeof(FileDialog)).Text = capture;
                Get<Button>(dialog, "openSaveButton", typeof(FileDialog)).PerformClick();
            };
            timer.Start();
            string fileName = null;
            long position = 0, since = 0, interval = 100000;
            decoder.OpenPacketFile(dialog, ref reader, ref stream, ref fileName, ref position);
            var status = new StatusBar();
            for (int i = 0; i < 4; i++) status.Panels.Add("");
            decoder.ReadRecordsWithProgress(status, new ProgressBar(), ref reader, panel.StartValue, panel.LimitValue,
                ref stream, ref position, ref since, ref interval);
        }

        // libpcap layout, link type 1; each record's seconds field holds its number
        static readonly string CapturePath =
            Path.Combine(Path.GetTempPath(), "packetfilter-" + System.Diagnostics.Process.GetCurrentProcess().Id + ".pkt");

        static string Capture(params byte[][] packets)
        {
            using (var w = new BinaryWriter(File.Create(CapturePath)))
            {
                w.Write(0xa1b2c3d4); w.Write((short)2); w.Write((short)4); w.Write(0); w.Write(0); w.Write(65535); w.Write(1);
                for (int i = 0; i < packets.Length; i++)
                {
                    w.Write(i); w.Write(0); w.Write(packets[i].Length); w.Write(packets[i].Length); w.Write(packets[i]);
                }
            }
            return CapturePath;
        }

        static byte[] Frame(int type, params byte[] body) =>
            new byte[] { 0, 1, 2, 3, 4, 5, 0, 1, 2, 3, 4, 6, (byte)(type >> 8), (byte)type }.Concat(body).ToArray();

        static byte[] Ip(byte protocol, byte[] transport) => Frame(0x0800, new byte[] {
            0x45, 0, 0, (byte)(20 + transport.Length), 0, 1, 0, 0, 64, protocol, 0, 0, 10, 0, 0, 1, 10, 0, 0, 2 }.Concat(transport).ToArray());

        static byte[] Udp(int port) => Ip(17, new byte[] { 0x30, 0x39, (byte)(port >> 8), (byte)port, 0, 8, 0, 0 });

        static byte[] Tcp(int port) => Ip(6, new byte[] {
            0x30, 0x39, (byte)(port >> 8), (byte)port, 0, 0, 0, 1, 0, 0, 0, 0, 0x50, 0x02, 0x20, 0, 0, 0, 0, 0 });

        static byte[] Arp() => Frame(0x0806, 0, 1, 8, 0, 6, 4, 0, 1, 0, 1, 2, 3, 4, 5, 10, 0, 0, 1, 0, 0, 0, 0, 0, 0, 10, 0, 0, 2);
    }
}
