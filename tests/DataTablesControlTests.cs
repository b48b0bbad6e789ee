using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using datatables;
using DBS;
using Xunit;

namespace Tests
{
    // Needs MONO_IOMAP=all: the screen mixes StartupPath + "\\x.db1" with "x.db1", so the tests run from StartupPath.
    public class DataTablesControlTests : IDisposable
    {
        // two protocols, IPV4 a child of ETHER; ETHER's OPTS field (type 4) has its own record
        const string Text =
            "P,ETHER,Ethernet II,ETHERmain,1,0,14,0,0,0,0,0,0,,0,0,False,,0,0,False,,0,0,False,,0,0,False,\n" +
            "M,ETHERmain,ETHERmain,Ethernet header,DEST,Destination,1,0,1,0,1,6,1,:,0,0,0,0,0,,1,0,0,0,,,M,False,0,0,0,0,\n" +
            "M,ETHERmain,ETHERmain,Ethernet header,OPTS,Options,4,0,0,0,0,2,1,.,0,0,0,0,0,,0,0,0,0,,,M,False,0,0,0,0,\n" +
            "M,ETHERmain,ETHERmain,Ethernet header,TYPE,Type,0,1,1,2,1,2,1,.,1,2,0,0,7,hex,1,0,0,0,aa,zz,A,True,3,4,5,6,\n" +
            "S,ETHERmain,ETHEROPTS,Options,KIND,Kind,0,0,0,0,0,1,1,.,0,0,0,0,0,,0,0,0,0,,,M,False,0,0,0,0,\n" +
            "P,IPV4,Internet Protocol,IPV4main,2,0,20,0,0,0,0,0,0,ETHER,2048,0,False,,0,0,False,,0,0,False,,0,0,False,\n" +
            "M,IPV4main,IPV4main,IP header,VER,Version,0,0,0,0,1,1,1,.,0,0,0,0,0,,0,0,0,0,,,M,False,0,0,0,0,\n";
        static readonly string Ether = Text.Substring(0, Text.IndexOf("P,IPV4")), Ipv4 = Text.Substring(Ether.Length);
        readonly string dir = Application.StartupPath + Path.DirectorySeparatorChar;
        readonly List<string> written = new List<string>();
        readonly PacketDecoder decoder;
        readonly DataTablesControl control = new DataTablesControl();
        readonly Form form = new Form();

        public DataTablesControlTests()
        {
            Directory.SetCurrentDirectory(Application.StartupPath);
            decoder = new PacketDecoder();
            control.AssignDatabase(decoder, null);
            form.Controls.Add(control);
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            decoder.CloseTempFiles();
            written.ForEach(File.Delete);
        }

        static string Shipped([CallerFilePath] string self = "") => Path.Combine(Path.GetDirectoryName(self), "..", "DBS", "data", "textdatabase1.txt");

        T Field<T>(string name) => (T)typeof(DataTablesControl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);

        DataRow[] Rows(string table) => control.AppDataSet.Tables[table].Rows.Cast<DataRow>().ToArray();

        string Write(string file, string text)
        {
            written.Add(dir + file);
            File.WriteAllText(dir + file, text);
            return dir + file;
        }

        void Click(int tab, string button)
        {
            Field<TabControl>("tabControl2").SelectedIndex = tab;
            Field<Button>(button).PerformClick();
        }

        void Reload(string path)
        {
            Field<TextBox>("pathname").Text = Path.GetDirectoryName(path) + Path.DirectorySeparatorChar;
            Field<TextBox>("filename").Text = Path.GetFileName(path);
            Click(5, "reloaddatabase");
        }

        string Unload()
        {
            Field<TextBox>("pathname").Text = dir;
            Field<TextBox>("filename").Text = "unloaded.txt";
            written.Add(dir + "unloaded.txt");
            Click(5, "unloaddatabase");
            return File.ReadAllText(dir + "unloaded.txt");
        }

        [Fact]
        public void ReloadThenUnloadGivesBackTheText()
        {
            Reload(Write("reload.txt", Text));
            var progress = Field<ProgressForm>("m_progressform");
            Assert.Equal("Reloading Database", progress.label1.Text);
            Assert.Equal(Text.Length, progress.progressBar1.Maximum);
            Assert.True(progress.IsDisposed);
            Assert.Equal(Text, Unload());
        }

        [Fact]
        public void UpdateFillsTheGridsWithTheShippedFile()
        {
            var lines = File.ReadAllLines(Shipped()).Select(l => l.Split(',')).ToArray();
            var fieldLines = lines.Where(l => l[0] != "P").ToArray();
            Reload(Shipped());
            Field<Button>("updateprotocols").PerformClick();
            Assert.Equal(lines.Where(l => l[0] == "P").Select(l => $"{l[1]}|{l[2]}|{l[3]}|{l[13]}|{l[14]}").OrderBy(s => s),
                Rows("protocols").Select(r => $"{r["protocolname"]}|{r["protocoldescription"]}|{r["mainrecord"]}|{r["parent1"]}|{r["p1pnumber"]}").OrderBy(s => s));
            Assert.Equal(fieldLines.Select((l, i) => (l, i)).GroupBy(x => x.l[2]).Select(g => $"{g.Key}|{g.First().l[3]}|{string.Join(" ", g.Select(x => x.i + 1))}").OrderBy(s => s),
                Rows("records").Select(r => $"{r["recordname"]}|{r["recorddescription"]}|{string.Join(" ", Enumerable.Range(1, 30).Select(y => r["field" + y].ToString()).Where(n => n != "0"))}").OrderBy(s => s));
            Assert.Equal(fieldLines.Select((l, i) => $"{i + 1}|{l[4]}|{l[5]}|{l[6]}|{l[11]}|{l[12]}"),
                Rows("fields").Select(r => $"{r["fieldnumber"]}|{r["fieldname"]}|{r["fielddescription"]}|{r["fieldtype"]}|{r["length"]}|{r["count"]}"));
            Assert.Empty(Rows("codings"));
            Assert.Equal((fieldLines.Length + 1).ToString(), Field<TextBox>("nextfreedisplay").Text);
            Field<TabControl>("tabControl2").SelectedIndex = 2;
            Application.DoEvents();
            Assert.Equal(Rows("records").Length + 1, Field<DataGrid>("dataGrid2").VisibleRowCount); // and the new-row line
        }

        [Fact]
        public void LoadAddsAProtocolFileAfterTheLastField()
        {
            Reload(Write("reload.txt", Ether));
            Write("ipv4.pro", Ipv4);
            Field<OpenFileDialog>("openFileDialog1").InitialDirectory = dir;
            int tries = 0;
            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) => // types the file name into the dialog and presses Open
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text.StartsWith("Protocol File"));
                if (dialog == null) return;
                if (++tries > 5) { dialog.Close(); return; }
                var box = dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                box.Focus();
                box.Text = "ipv4.pro";
                dialog.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
            };
            timer.Start();
            Click(5, "Loadbutton");
            timer.Dispose();
            Assert.Equal(Text, Unload());
        }

        [Fact]
        public void ClearMakesEmptyFilesOfTheBoxSizesAndClearCodesEmptiesTheCodings()
        {
            var boxes = new[] { ("protocols", "protocollength", 256), ("records", "recordslength", 256), ("fields", "fieldslength", 128), ("codings", "codingslength", 1024) };
            var defaults = boxes.Select(b => Field<TextBox>(b.Item2).Text).ToArray();
            foreach (var f in Directory.GetFiles(dir, "*.db1")) File.Delete(f);
            try
            {
                foreach (var (_, box, _) in boxes) Field<TextBox>(box).Text = "3";
                Assert.False(Field<Button>("cleardatabase").Enabled);
                Click(5, "c_activate");
                Click(5, "cleardatabase");
                foreach (var (file, _, size) in boxes)
                    Assert.Equal(new byte[3 * size], File.ReadAllBytes(dir + file + ".db1"));
                File.WriteAllBytes(dir + "codings.db1", Enumerable.Repeat((byte)7, 3 * 1024).ToArray());
                Click(5, "clearcodes");
                Assert.Equal(new byte[3 * 1024], File.ReadAllBytes(dir + "codings.db1"));
            }
            finally // leaves the shipped database for the tests that follow
            {
                for (int i = 0; i < boxes.Length; i++) Field<TextBox>(boxes[i].Item2).Text = defaults[i];
                Reload(Shipped());
            }
        }

        [Fact]
        public void BackupThenRestoreBringsTheFilesBack()
        {
            Reload(Write("reload.txt", Text));
            var before = File.ReadAllBytes(dir + "protocols.db1");
            Click(5, "backup");
            var backup = Directory.GetDirectories(dir, "dbu*").Single();
            try
            {
                Assert.Equal(before, File.ReadAllBytes(Path.Combine(backup, "protocols.db1")));
                Assert.Equal(4, Directory.GetFiles(backup, "*.db1").Length);
                Reload(Write("other.txt", Ether));
                Assert.NotEqual(before, File.ReadAllBytes(dir + "protocols.db1"));
                Field<TabControl>("tabControl2").SelectedIndex = 0;
                Field<TabControl>("tabControl2").SelectedIndex = 5;
                Field<ListBox>("backups").SelectedIndex = 0;
                Click(5, "restore");
                Assert.Equal(before, File.ReadAllBytes(dir + "protocols.db1"));
                Assert.Equal(Text, Unload());
            }
            finally
            {
                Directory.Delete(backup, true);
            }
        }

        [Fact]
        public void GetMatchesListsTheCheckedProtocols()
        {
            Reload(Write("reload.txt", Text));
            Field<Button>("updateprotocols").PerformClick();
            Field<protocoltree.ProtocolTreeControl>("packetFilter1").ProtocolTree.Nodes[0].Nodes[0].Checked = true;
            Click(4, "get_matches");
            Assert.Equal("ETHER IPV4 matches all child protocols\n", Field<RichTextBox>("match_list_box").Text);
        }

        // Font on the Fields grid: Cancel keeps its font, a size chosen in the dialog becomes that grid's alone
        [Fact]
        public void FontItemSetsTheFontOfTheGridItWasOpenedOn()
        {
            DataGrid fields = Field<DataGrid>("dataGrid3");
            ContextMenu menu = Field<ContextMenu>("contextMenu2");
            typeof(ContextMenu).GetField("src_control", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(menu, fields);
            float size = fields.Font.Size, protocolsSize = Field<DataGrid>("dataGrid1").Font.Size;
            Setup.Answer(f => Setup.ClickButton(f, "Cancel"));
            menu.MenuItems[1].PerformClick();
            Assert.Equal(size, fields.Font.Size);

            Setup.Answer(f =>
            {
                ListBox sizes = Setup.All(f).OfType<ListBox>().OrderBy(c => c.Left).Last();
                sizes.SelectedIndex = sizes.FindStringExact("20");
                Setup.ClickButton(f, "OK");
            });
            menu.MenuItems[1].PerformClick();
            Assert.Equal(20, fields.Font.Size);
            Assert.Equal(protocolsSize, Field<DataGrid>("dataGrid1").Font.Size);
        }

        [Fact]
        public void PrintPreviewShowsTheProtocolList()
        {
            Reload(Write("reload.txt", Text));
            Field<Button>("updateprotocols").PerformClick();
            var preview = Field<printer.TextPrintPreviewDialog>("printer1");
            var document = (System.Drawing.Printing.PrintDocument)typeof(printer.TextPrintPreviewDialog).GetField("printDocument1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(preview);
            int pages = 0;
            document.PrintPage += (s, e) => pages++;
            document.EndPrint += (s, e) => preview.BeginInvoke((Action)preview.Close);
            Field<ContextMenu>("contextMenu2").MenuItems[0].PerformClick();
            Assert.Equal(1, pages);
            var lines = new StreamReader(new MemoryStream(Field<MemoryStream>("m_memorystream").ToArray())).ReadToEnd().Split('\n');
            Assert.Equal("PROTOCOLS", lines[0]);
            Assert.StartsWith("2293   ETHER          Ethernet II", lines[2]);
            Assert.StartsWith("2683   IPV4           Internet Protocol                  ETHER", lines[3]);
        }
    }
}
