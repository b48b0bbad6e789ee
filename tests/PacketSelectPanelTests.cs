using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DBS;
using PacketSelect;
using Xunit;

namespace Tests
{
    public class PacketSelectPanelTests : IDisposable
    {
        readonly PacketDecoder decoder = new PacketDecoder();
        readonly PacketSelectPanel panel = new PacketSelectPanel();
        readonly Form form = new Form { ClientSize = new System.Drawing.Size(1256, 656) };
        BinaryReader reader;
        FileStream stream;

        // the program's read of the sample capture, then the tree as the main window builds it
        public PacketSelectPanelTests()
        {
            Setup.LoadShippedDatabase(decoder);
            long position = 0, sinceUpdate = 0, interval = 1;
            Setup.OpenCapture(decoder, ref reader, ref stream, ref position);
            decoder.ReadRecordsWithProgress(Setup.NewStatusBar(), new ProgressBar(), ref reader, 0, 0, ref stream, ref position, ref sinceUpdate, ref interval);
            panel.SetDatabase(decoder);
            form.Controls.Add(panel);
            form.Show();
            panel.BuildTree();
        }

        public void Dispose()
        {
            form.Dispose();
            reader?.Close();
            decoder.RuleCount = decoder.PatternLength = 0;
            decoder.CloseTempFiles();
        }

        T Get<T>(string name) => Setup.Private<T>(panel, name);

        TreeNode Node(string path)
        {
            TreeNode node = null;
            TreeNodeCollection nodes = Get<TreeView>("protocolTree").Nodes;
            foreach (string name in path.Split('/'))
            {
                node = nodes.Cast<TreeNode>().First(n => n.Text.StartsWith(name + " "));
                nodes = node.Nodes;
            }
            return node;
        }

        void Go(string path, int report, int display)
        {
            Get<TreeView>("protocolTree").SelectedNode = Node(path);
            Get<ComboBox>("reportType").SelectedIndex = report;
            Get<ComboBox>("displayData").SelectedIndex = display;
            Get<Button>("goButton").PerformClick();
        }

        string Selected() =>
            string.Join(",", Enumerable.Range(0, 6).Where(i => decoder.LoadRecordIndex(i) && decoder.PassesFilters()));

        [Fact]
        public void TreeShowsEachStackWithItsTotalsAndSelectsItsPackets()
        {
            Assert.Equal("ETHER Bytes:377 Count:6", Node("ETHER").Text);
            Assert.Equal("IPV4 Bytes:317 Count:5", Node("ETHER/IPV4").Text);
            Assert.Equal("UDP Bytes:180 Count:3", Node("ETHER/IPV4/UDP").Text);
            Assert.Equal("TCP Bytes:137 Count:2", Node("ETHER/IPV4/TCP").Text);
            Assert.Equal("ARP Bytes:60 Count:1", Node("ETHER/ARP").Text);
            Get<TreeView>("protocolTree").SelectedNode = Node("ETHER/IPV4/TCP");
            Assert.Equal("3,4", Selected());
        }

        [Theory]
        [InlineData(0, 0, "10.0.0.1:10.0.0.2=1 10.0.0.1:10.0.0.3=1 10.0.0.2:10.0.0.1=1 10.0.0.3:10.0.0.1=1 10.0.0.3:10.0.0.2=1")]
        [InlineData(1, 1, "10.0.0.1:TCP=68 10.0.0.1:UDP=60 10.0.0.2:UDP=60 10.0.0.3:TCP=69 10.0.0.3:UDP=60")]
        [InlineData(2, 0, "10.0.0.1:TCP=1 10.0.0.1:UDP=1 10.0.0.2:UDP=2 10.0.0.3:TCP=1")]
        public void GoShowsTheReport(int report, int display, string expected)
        {
            Go("ETHER/IPV4", report, display);
            DataTable table = Get<DataTable>("protocolsTable");
            Assert.Equal(expected, string.Join(" ",
                from DataRow r in table.Rows
                from DataColumn c in table.Columns
                where c.Ordinal > 0 && (string)r[c] != "0"
                let cell = r[0] + ":" + c.ColumnName + "=" + r[c]
                orderby cell
                select cell));
        }

        [Theory]
        [InlineData(0, "selectRowItem", "10.0.0.1", null, "1,3")]
        [InlineData(2, "selectRowItem", "10.0.0.2", null, "1,5")]
        [InlineData(0, "selectCellItem", "10.0.0.3", "10.0.0.2", "5")]
        [InlineData(1, "selectCellItem", "10.0.0.1", "TCP", "3")]
        [InlineData(2, "selectCellItem", "10.0.0.1", "TCP", "4")]
        public void SelectKeepsJustThosePackets(int report, string item, string row, string column, string expected)
        {
            Go("ETHER/IPV4", report, 0);
            DataTable table = Get<DataTable>("protocolsTable");
            int r = Enumerable.Range(0, table.Rows.Count).First(i => (string)table.Rows[i][0] == row);
            // right click on the cell, then the menu item
            DataGrid grid = Get<DataGrid>("protocolDisplay");
            System.Drawing.Rectangle cell = grid.GetCellBounds(r, column == null ? 0 : table.Columns.IndexOf(column));
            typeof(PacketSelectPanel).GetMethod("protocolDisplay_MouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(panel, new object[] { grid, new MouseEventArgs(MouseButtons.Right, 1, cell.X + 2, cell.Y + 2, 0) });
            Get<MenuItem>(item).PerformClick();
            Assert.Equal(expected, Selected());
        }

        [Fact]
        public void SearchTextAndHexBoxesSetTheDecodersPattern()
        {
            TextBox search = Get<TextBox>("searchText");
            search.Text = "GET";
            Assert.Equal("47 45 54 ", string.Join(" ", Enumerable.Range(0, 4).Select(i => Get<TextBox>("hex" + i).Text)));
            Assert.Equal("3", Selected());

            Type(1, "4F");
            Assert.Equal("GOT", search.Text);
            Assert.Equal("GOT", Encoding.ASCII.GetString(decoder.PatternBytes, 0, decoder.PatternLength));

            search.Text = "OK";
            Assert.Equal("4", Selected());
            search.Text = "";
            Assert.Equal("0,1,2,3,4,5", Selected());
            Type(0, "69");
            Type(1, "6A");
            Assert.Equal("ij", search.Text);
            Assert.Equal("5", Selected());
            Type(2, "ZZ");   // not hex: the box is set again from the text
            Assert.Equal(new[] { "ij", "" }, new[] { search.Text, Get<TextBox>("hex2").Text });
        }

        // Select Row before any report: nothing to select; a report of more than 256 destinations
        [Fact]
        public void SelectBeforeAReportAndAReportOfManyDestinations()
        {
            Get<MenuItem>("selectRowItem").PerformClick();
            Get<MenuItem>("selectCellItem").PerformClick();
            Assert.Equal(0, decoder.ProtocolRules[0].LastField);

            long position = 0, sinceUpdate = 0, interval = 1;
            Setup.OpenCapture(decoder, ref reader, ref stream, ref position, Enumerable.Range(256, 300).Select(d => Setup.Ip(1, d, 17, 1025, 53, "")).ToArray());
            decoder.ReadRecordsWithProgress(Setup.NewStatusBar(), new ProgressBar(), ref reader, 0, 0, ref stream, ref position, ref sinceUpdate, ref interval);
            panel.isPopulated = false;
            panel.BuildTree();
            Go("ETHER/IPV4", 0, 0);
            DataTable table = Get<DataTable>("protocolsTable");
            Assert.Equal(304, table.Columns.Count);
            Assert.Equal("1", table.Rows.Cast<DataRow>().First(r => (string)r[0] == "10.0.0.1")["10.0.2.43"]);
        }

        void Type(int box, string hex)
        {
            Get<TextBox>("hex" + box).Text = hex;
            typeof(PacketSelectPanel).GetMethod("hex" + box + "_Validating", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(panel, new object[] { Get<TextBox>("hex" + box), new CancelEventArgs() });
        }
    }
}
