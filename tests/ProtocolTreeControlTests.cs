using System.IO;
using System.Linq;
using System.Windows.Forms;
using DBS;
using filteritemform;
using protocoltree;
using Xunit;

namespace Tests
{
    public class ProtocolTreeControlTests
    {
        // The shipped protocols, written through the decoder's own database API.
        static PacketDecoder Database()
        {
            string[] files = { "protocols.db1", "records.db1", "fields.db1" };
            int[] sizes = { 4000 * 256, 8000 * 256, 4000 * 128 };
            for (int i = 0; i < 3; i++)
                if (!File.Exists(Path.Combine(Application.StartupPath, files[i])))
                    File.WriteAllBytes(Path.Combine(Application.StartupPath, files[i]), new byte[sizes[i]]);
            var decoder = new PacketDecoder();
            decoder.LoadDatabases();
            Protocol("ETHER", "Ethernet II", "", 0);
            Protocol("ARP", "Address Resolution Protocol", "ETHER", 2054);
            Protocol("IPV4", "Internet Protocol version 4", "ETHER", 2048);
            Protocol("UDP", "User Datagram Protocol", "IPV4", 17);
            Protocol("TCP", "Transmission Control Protocol", "IPV4", 6);
            var main = Record("IPV4main", 3990, "VER", "SRC", "OPT");
            main.Fields[1].FieldType = 5;
            main.Fields[1].Display = 1;
            main.Fields[2].FieldType = 4;
            main.SubProtocols[2] = Record("IPV4OPT", 3995, "KIND", "SIZE");
            main.SaveDefinition();
            return decoder;
        }

        static void Protocol(string name, string text, string parent, int code)
        {
            var entry = new PacketDecoder.ProtocolEntry(1);
            entry.Name = name;
            entry.Description = name + "main";
            entry.Extra = PacketDecoder.ByteStrings.ToBytes(text, 35);
            entry.Slots[0].Label = PacketDecoder.ByteStrings.ToBytes(parent, 14);
            entry.Slots[0].Code = code;
            entry.SaveBlock();
            entry.WriteBlock();
        }

        static PacketDecoder.ProtocolDefinition Record(string name, int offset, params string[] fields)
        {
            var record = new PacketDecoder.ProtocolDefinition();
            record.Name = name;
            for (int i = 0; i < fields.Length; i++)
            {
                record.Fields[i].FieldName = fields[i];
                record.FieldOffsets[i] = offset + i;
            }
            return record;
        }

        static StateNode Find(TreeNodeCollection nodes, string label) =>
            nodes.Cast<StateNode>().First(n => n.Label == label);

        static string[] Labels(TreeNodeCollection nodes) =>
            nodes.Cast<StateNode>().Select(n => n.Label).OrderBy(s => s).ToArray();

        static ProtocolTreeControl Tree(PacketDecoder decoder)
        {
            var control = new ProtocolTreeControl();
            control.SetData(decoder);
            control.LoadTree();
            return control;
        }

        [Fact]
        public void LoadTree_NestsProtocolsUnderTheirParents()
        {
            PacketDecoder decoder = Database();
            // entries that sort before their parents: added on the second pass, after the "NOT FOUND" boxes
            Protocol("CCC", "C", "AAA", 1);
            Protocol("AAA", "A", "BBB", 1);
            Protocol("BBB", "B", "ARP", 1);
            var notFound = new Timer { Interval = 100 };
            notFound.Tick += (s, e) => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal)?.Close();
            notFound.Start();
            using (var control = Tree(decoder))
            {
                notFound.Stop();
                Assert.Equal(new[] { "CCC" }, Labels(Find(Find(Find(Find(control.ProtocolTree.Nodes, "ETHER").Nodes, "ARP").Nodes, "BBB").Nodes, "AAA").Nodes));
                var ether = Find(control.ProtocolTree.Nodes, "ETHER");
                Assert.Equal("ETHER Ethernet II", ether.Text);
                Assert.Equal(new[] { "ARP", "IPV4" }, Labels(ether.Nodes));
                var ipv4 = Find(ether.Nodes, "IPV4");
                Assert.Equal(new[] { "TCP", "UDP" }, Labels(ipv4.Nodes));
                Assert.Equal("ETHER", ipv4.Key);
                Assert.Equal(2048, ipv4.Depth);
            }
        }

        [Fact]
        public void Checking_PropagatesToChildren_UncheckingClearsParents()
        {
            using (var control = Tree(Database()))
            {
                var ether = Find(control.ProtocolTree.Nodes, "ETHER");
                var ipv4 = Find(ether.Nodes, "IPV4");
                ether.Checked = true;
                Assert.True(Find(ipv4.Nodes, "UDP").Checked && Find(ipv4.Nodes, "TCP").Checked && Find(ether.Nodes, "ARP").Checked);
                Find(ipv4.Nodes, "UDP").Checked = false;
                Assert.False(ipv4.Checked || ether.Checked);
                Assert.True(Find(ipv4.Nodes, "TCP").Checked && Find(ether.Nodes, "ARP").Checked);
            }
        }

        static bool Passes(PacketDecoder decoder, params string[] path)
        {
            for (int i = 0; i < decoder.Record.Fields.Length; i++)
                decoder.Record.Fields[i].Name = i < path.Length ? path[i] : "";
            return decoder.RecordMatches();
        }

        [Fact]
        public void BuildCheckedPaths_KeepsOnlyCheckedProtocolsPackets()
        {
            var decoder = Database();
            using (var control = Tree(decoder))
            {
                var ether = Find(control.ProtocolTree.Nodes, "ETHER");
                var ipv4 = Find(ether.Nodes, "IPV4");
                Assert.False(control.BuildCheckedPaths());
                Assert.Equal(0, decoder.MatchCount);

                Find(ether.Nodes, "ARP").Checked = true;
                Find(ipv4.Nodes, "TCP").Checked = true;
                Assert.True(control.BuildCheckedPaths());
                Assert.Equal(2, decoder.MatchCount);
                Assert.True(Passes(decoder, "ETHER", "IPV4", "TCP"));
                Assert.True(Passes(decoder, "ETHER", "ARP"));
                Assert.False(Passes(decoder, "ETHER", "IPV4", "UDP"));

                // a checked protocol with children keeps all its children's packets
                ipv4.Checked = true;
                control.BuildCheckedPaths();
                Assert.True(decoder.MatchTable[1, 1].IsMatch);
                Assert.True(Passes(decoder, "ETHER", "IPV4", "UDP"));
                Assert.False(Passes(decoder, "ETHER"));

                // selection mode: the selected node's path, all its children
                control.ProtocolTree.CheckBoxes = false;
                control.ProtocolTree.SelectedNode = ipv4;
                Assert.False(control.BuildCheckedPaths());
                Assert.Equal(1, decoder.MatchCount);
                Assert.Equal(new[] { "ETHER", "IPV4" }, new[] { decoder.MatchTable[0, 0].Field.Name, decoder.MatchTable[0, 1].Field.Name });
                Assert.True(decoder.MatchTable[0, 1].IsMatch);
            }
        }

        [Fact]
        public void AddFilter_ListsProtocolFields_TickFillsNextFilterRow()
        {
            using (var control = Tree(Database()))
            {
                var rows = Enumerable.Range(0, 16).Select(i => new FilterItemControl()).ToArray();
                control.filterForm.filterItems = rows;
                control.filterForm.currentItemIndex = 0;
                // right-click on empty space: no node, no fields
                control.ProtocolTree.SelectedNode = null;
                control.ProtocolTree.ContextMenu.MenuItems[0].PerformClick();
                Assert.False(control.filterForm.Visible);
                control.ProtocolTree.SelectedNode = Find(Find(control.ProtocolTree.Nodes, "ETHER").Nodes, "IPV4");
                control.ProtocolTree.ContextMenu.MenuItems[0].PerformClick();

                var fields = control.filterForm.FieldTree.Nodes.Cast<FieldTreeNode>().ToArray();
                Assert.True(control.filterForm.Visible);
                Assert.Equal(new[] { "VER", "SRC", "KIND", "SIZE" }, fields.Select(f => f.FieldName));
                Assert.All(fields, f => Assert.Equal("IPV4", f.Key));

                control.filterForm.FieldTree.SelectedNode = fields[1];
                fields[1].Checked = true;
                Assert.Equal(new[] { "IPV4", "SRC", "H" }, new[] { rows[0].ProtocolNameLabel.Text, rows[0].FieldNameLabel.Text, rows[0].ModeButton.Text });
                Assert.Equal(5, rows[0].FieldType);
                Assert.Equal(0, rows[0].Depth);
                Assert.Equal(1, rows[0].PathIndices[0]);

                // a field of a nested record: depth 1, path through the record's field; its box ticked while another field stays selected
                fields[3].Checked = true;
                Assert.Equal(new[] { "SIZE", "D" }, new[] { rows[1].FieldNameLabel.Text, rows[1].ModeButton.Text });
                Assert.Equal(1, rows[1].Depth);
                Assert.Equal(new[] { 2, 1 }, rows[1].PathIndices.Take(2));

                // unticking fills nothing
                fields[3].Checked = false;
                Assert.Equal(2, (int)control.filterForm.currentItemIndex);
                control.filterForm.Dispose();
            }
        }
    }
}
