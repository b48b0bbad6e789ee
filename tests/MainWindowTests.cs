using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ChatView;
using DBS;
using Xunit;

namespace Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void OpenSelectDecodeAndExit()
        {
            var window = new MainWindow();
            window.Show();
            Setup.ReloadShippedDatabase(window.DataTables);

            Setup.AnswerOpenDialog();
            window.Menu.MenuItems[0].MenuItems[0].PerformClick();
            Assert.Equal(new[] { "Read: 6", "Selected: 6", "Complete" }, window.StatusBar.Panels.Cast<StatusBarPanel>().Take(3).Select(p => p.Text));

            window.Pages.SelectedIndex = 1;
            var tree = Setup.Private<TreeView>(window.SelectPanel, "protocolTree");
            Assert.Equal("ETHER Bytes:377 Count:6", tree.Nodes[0].Text);
            tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text.StartsWith("IPV4 "));
            Setup.Private<Button>(window.SelectPanel, "goButton").PerformClick();
            var table = Setup.Private<DataTable>(window.SelectPanel, "protocolsTable");
            var grid = Setup.Private<DataGrid>(window.SelectPanel, "protocolDisplay");
            var cell = new DataGridCell(table.Rows.IndexOf(table.Rows.Cast<DataRow>().First(r => (string)r[0] == "10.0.0.3")), 0);
            grid.CurrentCell = cell;
            Application.DoEvents();
            grid.CurrentCell = cell;
            Setup.Private<MenuItem>(window.SelectPanel, "selectRowItem").PerformClick();

            window.Pages.SelectedIndex = 2;
            Assert.Equal(new[] { "4: ETHER IPV4 TCP ?TCP80", "5: ETHER IPV4 UDP ?UDP53" }, window.PacketList.Items.Cast<string>());
            window.PacketList.SelectedIndex = 0;
            Assert.Equal(new[] { "Header{0,0}", "ETHER{0,13}", "IPV4{14,33}", "TCP{34,53}", "Data:" }, window.PacketTree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(0x0800, window.HexEditor.ReadUInt16(12));
            Assert.Equal(3u, window.HexEditor.ReadByte(29));
            Setup.AnswerOpenDialog();
            window.Menu.MenuItems[0].MenuItems[0].PerformClick();
            Assert.Equal(6, window.PacketList.Items.Count);

            Setup.Answer(form => Setup.ClickButton(form, "No"));
            window.Menu.MenuItems[0].MenuItems[1].PerformClick();
            Assert.False(window.IsDisposed);
            Setup.Answer(form => Setup.ClickButton(form, "YES"));
            window.Close();
            Assert.True(window.IsDisposed);
        }

        // the README's first run: no database, Reload on the Database page, back to the Filter page; then a restart
        [Fact]
        public void FilterPageTreeIsBuiltOnceTheDatabaseIsAndAtStart()
        {
            foreach (string file in Directory.GetFiles(Application.StartupPath, "*.db1")) File.Delete(file);
            PacketDecoder.IsLoaded = false;
            var window = new MainWindow();
            window.Show();
            TreeView tree = Setup.Private<protocoltree.ProtocolTreeControl>(window.FilterPanel, "protocolTree1").ProtocolTree;
            Assert.Empty(tree.Nodes);
            window.Pages.SelectedIndex = 3;
            Setup.ReloadShippedDatabase(window.DataTables);
            window.Pages.SelectedIndex = 0;
            Assert.Equal(new[] { "ARP", "IPV4" }, tree.Nodes.Cast<StateNode>().Single(n => n.Label == "ETHER").Nodes.Cast<StateNode>().Select(n => n.Label));

            var restarted = new MainWindow();
            tree = Setup.Private<protocoltree.ProtocolTreeControl>(restarted.FilterPanel, "protocolTree1").ProtocolTree;
            Assert.Equal("ETHER", ((StateNode)tree.Nodes[0]).Label);
            Setup.Answer(form => Setup.ClickButton(form, "YES"));
            window.Close();
            restarted.Dispose();
        }
    }
}
