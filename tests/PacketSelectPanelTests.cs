using System;
using System.ComponentModel;
using System.Data;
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

        public PacketSelectPanelTests()
        {
            // what a read leaves behind: the record index (ph0) and the statistics table
            Read(100, "Ethernet", 1, 2, "IPv4", 10, 20, "TCP", 80, 1025);
            Read(60, "Ethernet", 1, 2, "IPv4", 10, 20, "UDP", 53, 53);
            Read(40, "Ethernet", 1, 3, "IPv4", 11, 20, "TCP", 80, 1026);
            Read(42, "Ethernet", 5, 2, "ARP", 1, 1);
            Read(50, "Ethernet", 1, 2, "IPv4", 10, 21, "TCP", 80, 1027);
            panel.SetDatabase(decoder);
            form.Controls.Add(panel);
            P("before show");
            form.Show();
            P("after show");
            panel.BuildTree();
        }

        public void Dispose()
        {
            form.Dispose();
            decoder.CloseTempFiles();
        }

        // each protocol: name, source, destination
        void Read(int length, params object[] stack)
        {
            decoder.ActiveFields = stack.Length / 3;
            for (int i = 0; i < 8; i++)
            {
                decoder.Record.Fields[i].Reset(1);
                if (i >= decoder.ActiveFields) continue;
                decoder.Record.Fields[i].Name = (string)stack[3 * i];
                decoder.Record.Fields[i].Size = 1;
                decoder.Record.Fields[i].Parts[0] = Convert.ToUInt16(stack[3 * i + 1]);
                decoder.Record.Fields[i].Extras[0] = Convert.ToUInt16(stack[3 * i + 2]);
                decoder.Record.Fields[i].ValueText.Append(stack[3 * i + 1]);
                decoder.Record.Fields[i].HexText.Append(stack[3 * i + 2]);
            }
            decoder.Record.Header = new byte[16];
            decoder.Record.Header[8] = (byte)length;
            decoder.Record.Info.Length = (uint)length;
            decoder.WriteRecordIndex(0);
            decoder.Counters.Selected++;
            decoder.CacheCurrentRecord();
        }

        T Get<T>(string name) =>
            (T)typeof(PacketSelectPanel).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);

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

        void P(string w) { var g = Get<DataGrid>("protocolDisplay"); Console.WriteLine(w + " scc=" + typeof(DataGrid).GetField("setting_current_cell", BindingFlags.NonPublic|BindingFlags.Instance).GetValue(g) + " " + g.CurrentCell); }
        void Go(string path, int report, int display)
        {
            P("start");
            Get<TreeView>("protocolTree").SelectedNode = Node(path);
            Get<ComboBox>("reportType").SelectedIndex = report;
            Get<ComboBox>("displayData").SelectedIndex = display;
            P("before go");
            Get<Button>("goButton").PerformClick();
            P("after go");
        }

        string Selected() =>
            string.Join(",", Enumerable.Range(0, 5).Where(i => decoder.LoadRecordIndex(i) && decoder.PassesFilters()));

        [Fact]
        public void TreeShowsEachStackWithItsTotalsAndSelectsItsPackets()
        {
            Assert.Equal("Ethernet Bytes:292 Count:5", Node("Ethernet").Text);
            Assert.Equal("IPv4 Bytes:250 Count:4", Node("Ethernet/IPv4").Text);
            Assert.Equal("TCP Bytes:190 Count:3", Node("Ethernet/IPv4/TCP").Text);
            Assert.Equal("ARP Bytes:42 Count:1", Node("Ethernet/ARP").Text);
            Get<TreeView>("protocolTree").SelectedNode = Node("Ethernet/IPv4");
            Assert.Equal("0,1,2,4", Selected());
        }

        [Theory]
        [InlineData("Ethernet/IPv4", 0, 0, "10:20=2 10:21=1 11:20=1")]
        [InlineData("Ethernet/IPv4", 1, 1, "10:TCP=150 10:UDP=60 11:TCP=40")]
        [InlineData("Ethernet/IPv4", 2, 0, "20:TCP=2 20:UDP=1 21:TCP=1")]
        [InlineData("Ethernet/IPv4/TCP", 1, 0, "80:Column1=3")] // nothing above TCP
        public void GoShowsTheReport(string path, int report, int display, string expected)
        {
            Go(path, report, display);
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
        [InlineData(0, "selectRowItem", "10", null, "0,1,4")]
        [InlineData(2, "selectRowItem", "20", null, "0,1,2")]
        [InlineData(0, "selectCellItem", "10", "21", "4")]
        [InlineData(1, "selectCellItem", "10", "UDP", "1")]
        [InlineData(2, "selectCellItem", "20", "TCP", "0,2")]
        public void SelectKeepsJustThosePackets(int report, string item, string row, string column, string expected)
        {
            Go("Ethernet/IPv4", report, 0);
            DataTable table = Get<DataTable>("protocolsTable");
            int r = Enumerable.Range(0, table.Rows.Count).First(i => (string)table.Rows[i][0] == row);
            Get<DataGrid>("protocolDisplay").CurrentCell = new DataGridCell(r, column == null ? 0 : table.Columns.IndexOf(column));
            Application.DoEvents();
            Get<DataGrid>("protocolDisplay").CurrentCell = new DataGridCell(r, column == null ? 0 : table.Columns.IndexOf(column));
            var g = Get<DataGrid>("protocolDisplay");
            foreach (var pi in new[]{"RowsCount","ListManager","CurrentTableStyle"}) { var pp = typeof(DataGrid).GetProperty(pi, BindingFlags.NonPublic|BindingFlags.Public|BindingFlags.Instance); Console.WriteLine(pi + "=" + (pp == null ? "none" : pp.GetValue(g))); }
            Console.WriteLine(((DataGridTableStyle)typeof(DataGrid).GetProperty("CurrentTableStyle", BindingFlags.NonPublic|BindingFlags.Instance).GetValue(g)).GridColumnStyles.Count + " cols");Console.WriteLine("scc=" + typeof(DataGrid).GetField("setting_current_cell", BindingFlags.NonPublic|BindingFlags.Instance).GetValue(g));Console.WriteLine(g.IsHandleCreated + " " + g.Visible + " " + g.Size + " " + g.TableStyles.Count + " " + (g.BindingContext[table] == typeof(DataGrid).GetProperty("ListManager", BindingFlags.NonPublic|BindingFlags.Instance).GetValue(g)));
            Console.WriteLine(Get<DataGrid>("protocolDisplay").BindingContext[table].Count + " " + Get<DataGrid>("protocolDisplay").VisibleRowCount + " " + r + " " + Get<DataGrid>("protocolDisplay").CurrentCell + " " + string.Join("/", table.Rows.Cast<DataRow>().Select(x => x[0])));
            Get<MenuItem>(item).PerformClick();
            Assert.Equal(expected, Selected());
        }

        [Fact]
        public void SearchTextAndHexBoxesSetTheDecodersPattern()
        {
            TextBox search = Get<TextBox>("searchText");
            search.Text = "GET";
            Assert.Equal("47 45 54 ", string.Join(" ", Enumerable.Range(0, 4).Select(i => Get<TextBox>("hex" + i).Text)));
            Assert.Equal("GET", Encoding.ASCII.GetString(decoder.PatternBytes, 0, decoder.PatternLength));

            Get<TextBox>("hex1").Text = "4F";
            typeof(PacketSelectPanel).GetMethod("hex1_Validating", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(panel, new object[] { Get<TextBox>("hex1"), new CancelEventArgs() });
            Assert.Equal("GOT", search.Text);
            Assert.Equal("GOT", Encoding.ASCII.GetString(decoder.PatternBytes, 0, decoder.PatternLength));

            search.Text = "GO";
            Assert.Equal("GO", Encoding.ASCII.GetString(decoder.PatternBytes, 0, decoder.PatternLength));
        }
    }
}
