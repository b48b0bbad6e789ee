using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DBS;
using Xunit;

namespace Tests
{
    public class PacketDecoderTests : IDisposable
    {
        readonly PacketDecoder decoder = new PacketDecoder();
        readonly StatusBar status = Setup.NewStatusBar();
        BinaryReader reader;
        FileStream stream;

        public PacketDecoderTests() => Setup.LoadShippedDatabase(decoder);

        public void Dispose()
        {
            reader?.Close();
            decoder.MatchCount = decoder.IndexCount = decoder.RuleCount = decoder.PatternLength = 0;
            decoder.CloseTempFiles();
        }

        void Read(int start = 0, int end = 0, params byte[][] extra)
        {
            long position = 0, sinceUpdate = 0, interval = 1;
            Setup.OpenCapture(decoder, ref reader, ref stream, ref position, extra);
            Timer errorBox = Setup.Answer(form => form.Close());
            decoder.ReadRecordsWithProgress(status, new ProgressBar(), ref reader, start, end, ref stream, ref position, ref sinceUpdate, ref interval);
            errorBox.Stop();
        }

        string Stack(int record)
        {
            decoder.LoadRecordIndex(record);
            return string.Join(" ", decoder.Record.Fields.Take(decoder.ActiveFields).Select(f => f.Name + (f.Size > 0 ? "[" + f.ValueText + ">" + f.HexText + "]" : "")));
        }

        void Match(int row, params string[] names)
        {
            for (int i = 0; i < PacketDecoder.FieldCount; i++)
            {
                decoder.MatchTable[row, i].Field.Name = i < names.Length ? names[i] : "";
                decoder.MatchTable[row, i].IsMatch = i == names.Length - 1;
            }
            decoder.MatchCount = row + 1;
        }

        [Fact]
        public void ReadIndexesEachPacketWithItsStackAndStatistics()
        {
            Read();
            Assert.Equal(new[] { "Read: 6", "Selected: 6", "Complete", "Errors: 0" }, status.Panels.Cast<StatusBarPanel>().Select(p => p.Text));
            Assert.Equal(new[] { "ETHERARP 1 60", "ETHERIPV4TCP?TCP80 2 137", "ETHERIPV4UDP?UDP53 3 180" },
                decoder.CacheTable.Cast<DictionaryEntry>().Select(e => e.Key + " " + ((PacketDecoder.CacheEntry)e.Value).Hits + " " + ((PacketDecoder.CacheEntry)e.Value).Total).OrderBy(s => s));
            Assert.Equal("ETHER[00:00:00:00:00:01>FF:FF:FF:FF:FF:FF] ARP[10.0.0.1>10.0.0.2]", Stack(0));
            Assert.Equal("ETHER[00:00:00:00:00:02>00:00:00:00:00:01] IPV4[10.0.0.2>10.0.0.1] UDP[53>1025] ?UDP53", Stack(2));
            Assert.Equal("ETHER[00:00:00:00:00:03>00:00:00:00:00:02] IPV4[10.0.0.3>10.0.0.2] UDP[5000>53] ?UDP53", Stack(5));
            Assert.Equal(60u, decoder.Record.Info.Length);
            Assert.Equal("ETHER[00:00:00:00:00:01>00:00:00:00:00:03] IPV4[10.0.0.1>10.0.0.3] TCP[1030>80] ?TCP80", Stack(3));
            Assert.Equal(68u, decoder.Record.Info.Length);
        }

        // ether type 0 ends the stack at its first layer: the entry, with an empty second name, is written and read back whole
        [Fact]
        public void OneLayerPacketIsIndexed()
        {
            Read(0, 0, Setup.Frame(1, 2, 0, new byte[0]));
            Assert.Equal(7, decoder.Counters.Selected);
            Assert.Equal("ETHER[00:00:00:00:00:01>00:00:00:00:00:02]", Stack(6));
        }

        [Fact]
        public void ReadHonoursStartAndEnd()
        {
            Read(2, 3);
            Assert.Equal(2, decoder.Counters.Selected);
            Assert.StartsWith("ETHER[00:00:00:00:00:02>", Stack(0));
            Assert.StartsWith("ETHER[00:00:00:00:00:01>00:00:00:00:00:03]", Stack(1));
        }

        [Fact]
        public void DecodeTreeShowsThePacketsAddressesAndPorts()
        {
            Read();
            decoder.LoadRecordIndex(3);
            decoder.ReadDataRecord();
            decoder.StartRecordDecode(true);
            TreeView tree = new TreeView();
            decoder.BuildTree(ref tree);
            Assert.Equal(new[] { "Header{0,0}", "ETHER{0,13}", "IPV4{14,33}", "TCP{34,53}", "Data:" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Contains("Length : 68", tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Contains("TYPE Ether Type: 0X800", tree.Nodes[1].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "SRC Source Address: 10.0.0.1", "DST Destination Address: 10.0.0.3" }, tree.Nodes[2].Nodes.Cast<TreeNode>().Skip(9).Select(n => n.Text));
            Assert.Equal(new[] { "SPORT Source Port: 1030", "DPORT Destination Port: 80" }, tree.Nodes[3].Nodes.Cast<TreeNode>().Take(2).Select(n => n.Text));
        }

        // after ARP the protocols known by their signature are tried in turn; the second one's fields: a bit field
        // over two bytes and a list up to its terminator
        [Fact]
        public void SignatureProtocolDecodesItsBitFieldAndList()
        {
            Setup.LoadShippedDatabase(decoder,
                "P,SIGA,Signature A,SIGAmain,6,0,2,65,65,0,0,0,0,ARP,0,0,True,,0,0,False,,0,0,False,,0,0,False,",
                "P,SIGB,Signature B,SIGBmain,7,0,2,66,66,0,0,0,0,ARP,0,0,True,,0,0,False,,0,0,False,,0,0,False,",
                "M,SIGBmain,SIGBmain,SIGB header,MAGIC,Magic,2,0,0,0,0,2,1,.,0,0,0,0,0,,0,0,0,0,,,M,False,0,0,0,0,",
                "M,SIGBmain,SIGBmain,SIGB header,BITS,Bits,0,0,0,0,0,2,1,.,0,0,4,8,0,,0,0,0,0,,,I,False,0,0,0,0,",
                "M,SIGBmain,SIGBmain,SIGB header,LIST,List,0,0,3,0,0,1,1,.,0,0,0,0,0,,0,0,0,0,,,M,False,0,0,0,0,");
            Read(0, 0, Setup.Frame(1, 2, 0x0806, new byte[28].Concat(new byte[] { 66, 66, 0x12, 0x34, 1, 2, 3, 0 }).ToArray()));
            Assert.EndsWith(" SIGB", Stack(6));
            decoder.ReadDataRecord();
            decoder.StartRecordDecode(true);
            TreeView tree = new TreeView();
            decoder.BuildTree(ref tree);
            Assert.Equal(new[] { "MAGIC Magic: BB", "BITS Bits: 35", "LIST List: 52.1.2.3" }, tree.Nodes[3].Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void MatchTableAndFieldConditionKeepOnlyMatchingPackets()
        {
            Match(0, "ETHER", "ARP");
            Match(1, "ETHER", "IPV4", "TCP");
            Read();
            Assert.Equal(3, decoder.Counters.Selected);
            Assert.Equal(new[] { "ARP", "TCP", "TCP" }, Enumerable.Range(0, 3).Select(i => Stack(i).Split(' ').Last(s => s.Contains("[")).Substring(0, 3)));

            Match(0, "ETHER", "IPV4", "UDP");
            decoder.MatchCount = 1;
            var condition = decoder.FieldIndexTable.Entries[0];
            condition.KeyBytes = PacketDecoder.ByteStrings.ToBytes("UDP", 14);
            condition.Path = new[] { 1 };
            condition.MinLimits[0] = 53;
            decoder.FieldIndexTable.Entries[0] = condition;
            decoder.IndexCount = 1;
            Read();
            Assert.Equal(new[] { "UDP[1025>53]", "UDP[5000>53]" }, new[] { Stack(0), Stack(1) }.Select(s => s.Split(' ')[2]));
            Assert.Equal(2, decoder.Counters.Selected);

            // a range checks every part of a dotted value: IPv4 source 10.0.0.2 to 10.0.0.3
            condition.KeyBytes = PacketDecoder.ByteStrings.ToBytes("IPV4", 14);
            condition.Path = new[] { 9 };
            condition.IsRange = true;
            condition.TermCount = 4;
            new uint[] { 10, 0, 0, 2 }.CopyTo(condition.MinLimits, 0);
            new uint[] { 10, 0, 0, 3 }.CopyTo(condition.MaxLimits, 0);
            decoder.FieldIndexTable.Entries[0] = condition;
            Read();
            Assert.Equal(new[] { "IPV4[10.0.0.2>10.0.0.1]", "IPV4[10.0.0.3>10.0.0.2]" }, new[] { Stack(0), Stack(1) }.Select(s => s.Split(' ')[1]));
            Assert.Equal(2, decoder.Counters.Selected);
        }

        [Fact]
        public void ReadQuietlyStopsAtTheNextMatchingRecord()
        {
            long position = 0, sinceUpdate = 0, interval = 1;
            Setup.OpenCapture(decoder, ref reader, ref stream, ref position);
            Match(0, "ETHER", "IPV4", "TCP");
            Assert.False(decoder.ReadRecordsQuietly(status, new ProgressBar(), ref reader, 0, 0, ref stream, ref position, ref sinceUpdate, ref interval));
            Assert.Equal(new[] { 4, 1 }, new[] { decoder.Counters.Read, decoder.Counters.Selected });
            Assert.Contains("TCP[1030>80]", Stack(0));
        }

        [Fact]
        public void PassesFiltersFollowsRuleZeroAndTheSearchPattern()
        {
            Read();
            var all = new IntSequence();
            foreach (int i in Enumerable.Range(0, 6)) all.Append(i);
            PacketDecoder.ProtocolRule rule = decoder.ProtocolRules[0];
            foreach (var (level, name) in new[] { (0, "ETHER"), (1, "IPV4"), (2, "UDP") }) rule.Fields[level].Name = name;
            rule.LastField = 2;
            decoder.ProtocolRules[0] = rule;
            decoder.RuleCount = 1;
            Assert.Equal(3, all.FilterForward(decoder, 0, 3));
            Assert.Equal(new[] { 1, 2, 5 }, all.Values);
            Assert.Equal(1, all.FilterForward(decoder, 3, 5));
            Assert.Equal(5, all.Values[0]);

            rule.Fields[1].Name = "IPV4";
            rule.Fields[1].ValueText = "10.0.0.3";
            rule.LastField = 1;
            rule.PrimaryKind = 's';
            decoder.ProtocolRules[0] = rule;
            Assert.Equal(2, all.FilterBackward(decoder, 6, 2));
            Assert.Equal(new[] { 4, 5 }, all.Values);
            Assert.Equal(new[] { 4, 5 }, all.Positions);

            rule.PrimaryKind = ' ';
            decoder.ProtocolRules[0] = rule;
            "GET".Select(c => (byte)c).ToArray().CopyTo(decoder.PatternBytes, 0);
            decoder.PatternLength = 3;
            Assert.Equal(1, all.FilterForward(decoder, 0, 6));
            Assert.Equal(3, all.Values[0]);
        }

        [Fact]
        public void MergeJoinsTwoSequencesInOrderOnce()
        {
            var first = new IntSequence();
            var second = new IntSequence();
            foreach (int i in new[] { 1, 3, 5 }) first.Append(i);
            foreach (int i in new[] { 2, 3, 6, 8 }) second.Append(i);
            IntSequence merged = first.Merge(second);
            Assert.Equal(6, merged.ReadBlock(0, 9));
            Assert.Equal(new[] { 1, 2, 3, 5, 6, 8 }, merged.Values.Take(6));
        }
    }
}
