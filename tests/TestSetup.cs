using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DBS;
using Xunit;

// the decoder's database and index files are one set per process
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Helpers shared by the tests: a capture file, the shipped database, and answers to modal windows.
    public static class Setup
    {
        // six frames between 10.0.0.1, 10.0.0.2 and 10.0.0.3 (MAC 00:00:00:00:00:0n):
        // 0 ARP 1 asks for 2; 1 UDP 1:1025 -> 2:53; 2 UDP 2:53 -> 1:1025; 3 TCP 1:1030 -> 3:80 "GET / HTTP/1.0";
        // 4 TCP 3:80 -> 1:1030; 5 UDP 3:5000 -> 2:53. Frames are padded to 60 bytes; 3 and 4 are 68 and 69.
        // further frames follow the six
        public static string WriteCapture(params byte[][] extra)
        {
            string path = Path.Combine(Path.GetTempPath(), "sample" + Guid.NewGuid().ToString("N") + ".pkt");
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                foreach (int v in new[] { unchecked((int)0xa1b2c3d4), 0x00040002, 0, 0, 65535, 1 }) w.Write(v);
                byte[][] frames = new[] {
                    Frame(1, 0, 0x0806, new byte[] { 0, 1, 8, 0, 6, 4, 0, 1, 0, 0, 0, 0, 0, 1, 10, 0, 0, 1, 0, 0, 0, 0, 0, 0, 10, 0, 0, 2 }),
                    Ip(1, 2, 17, 1025, 53, "abcd"), Ip(2, 1, 17, 53, 1025, "efgh"),
                    Ip(1, 3, 6, 1030, 80, "GET / HTTP/1.0"), Ip(3, 1, 6, 80, 1030, "HTTP/1.0 200 OK"),
                    Ip(3, 2, 17, 5000, 53, "ijklmnop") }.Concat(extra).ToArray();
                for (int i = 0; i < frames.Length; i++)
                {
                    foreach (int v in new[] { 1000 + i, i * 10, frames[i].Length, frames[i].Length }) w.Write(v);
                    w.Write(frames[i]);
                }
            }
            return path;
        }

        public static byte[] Frame(int source, int destination, int type, byte[] payload)
        {
            byte[] frame = new byte[Math.Max(60, 14 + payload.Length)];
            for (int i = 0; i < 6; i++) frame[i] = destination == 0 ? (byte)255 : (byte)0;
            frame[5] = destination == 0 ? (byte)255 : (byte)destination;
            frame[11] = (byte)source;
            frame[12] = (byte)(type >> 8);
            frame[13] = (byte)type;
            payload.CopyTo(frame, 14);
            return frame;
        }

        public static byte[] Ip(int source, int destination, int protocol, int sourcePort, int destinationPort, string data)
        {
            int header = protocol == 17 ? 8 : 20;
            byte[] ip = new byte[20 + header + data.Length];
            ip[0] = 0x45; ip[2] = (byte)(ip.Length >> 8); ip[3] = (byte)ip.Length; ip[8] = 64; ip[9] = (byte)protocol;
            ip[12] = 10; ip[15] = (byte)source; ip[16] = 10; ip[18] = (byte)(destination >> 8); ip[19] = (byte)destination;
            ip[20] = (byte)(sourcePort >> 8); ip[21] = (byte)sourcePort; ip[22] = (byte)(destinationPort >> 8); ip[23] = (byte)destinationPort;
            if (protocol == 17) ip[25] = (byte)(header + data.Length);
            else { ip[32] = 0x50; ip[33] = 0x18; ip[34] = 0x20; }
            Encoding.ASCII.GetBytes(data).CopyTo(ip, 20 + header);
            return Frame(source, destination, 0x0800, ip);
        }

        // builds the *.db1 files from the shipped definition file, and any further lines, with the database screen's Reload, as a user does
        public static void LoadShippedDatabase(PacketDecoder decoder, params string[] extra)
        {
            using (var control = new datatables.DataTablesControl())
            {
                control.AssignDatabase(decoder, null);
                ReloadShippedDatabase(control, extra);
            }
        }

        public static void ReloadShippedDatabase(datatables.DataTablesControl control, params string[] extra)
        {
            Directory.SetCurrentDirectory(Application.StartupPath);
            string folder = AppDomain.CurrentDomain.BaseDirectory + Path.DirectorySeparatorChar;
            if (extra.Length > 0)
            {
                File.WriteAllLines(Path.GetTempPath() + "textdatabase1.txt", File.ReadAllLines(folder + "textdatabase1.txt").Concat(extra));
                folder = Path.GetTempPath();
            }
            Private<TextBox>(control, "pathname").Text = folder;
            Private<TextBox>(control, "filename").Text = "textdatabase1.txt";
            Handler(control, "reloaddatabase_Click");
        }

        public static void Handler(object owner, string name) =>
            owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, new object[] { null, EventArgs.Empty });

        // opens the capture through the decoder's own file dialog
        public static void OpenCapture(PacketDecoder decoder, ref BinaryReader reader, ref FileStream stream, ref long position, params byte[][] extra)
        {
            string name = null;
            AnswerOpenDialog(extra);
            decoder.OpenPacketFile(new OpenFileDialog(), ref reader, ref stream, ref name, ref position);
        }

        public static void AnswerOpenDialog(params byte[][] extra) => Answer(form => AcceptFile(form, WriteCapture(extra)));

        public static StatusBar NewStatusBar()
        {
            var bar = new StatusBar();
            for (int i = 0; i < 4; i++) bar.Panels.Add("");
            return bar;
        }

        public static T Private<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);

        public static IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        // answers the next modal window once it is open
        public static Timer Answer(Action<Form> answer)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (form == null) return;
                timer.Stop();
                answer(form);
            };
            timer.Start();
            return timer;
        }

        public static void ClickButton(Form form, string text) =>
            All(form).OfType<Button>().First(b => b.Text == text).PerformClick();

        static void AcceptFile(Form form, string path)
        {
            All(form).Where(c => c.GetType() == typeof(ComboBox)).OrderBy(c => c.Top).First().Text = path;
            ClickButton(form, "Open");
        }
    }
}
