using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using HexEdit;
using Xunit;

namespace Tests
{
    public class HexEditorTests
    {
        static void Raise(Control c, string on, EventArgs e) =>
            typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });

        // A mouse click on a cell, as the grid sees it: down, current cell moves, up.
        static void Click(DataGrid g, int row, int col)
        {
            var b = g.GetCellBounds(row, col);
            var e = new MouseEventArgs(MouseButtons.Left, 1, b.X + 3, b.Y + 3, 0);
            Raise(g, "OnMouseDown", e);
            Raise(g, "OnMouseUp", e);
        }

        static HexEditor Shown(Form f)
        {
            f.ClientSize = new Size(1600, 200); // every column on screen
            var h = new HexEditor { Dock = DockStyle.Fill };
            f.Controls.Add(h);
            f.Show();
            return h;
        }

        [Fact]
        public void HexAndCharacterCellsKeepInStep()
        {
            using (var f = new Form())
            {
                var g = Shown(f).HexGrid;
                g[0, 1] = (byte)0x41;
                Click(g, 0, 1);
                Click(g, 0, 34); // leaving the hex cell converts it
                Assert.Equal("A", g[0, 33]);

                g[0, 34] = "B";
                Raise(g, "OnKeyUp", new KeyEventArgs(Keys.Enter));
                Assert.Equal((byte)0x42, g[0, 2]);
            }
        }

        [Fact]
        public void EnterAfterAClickOnAColumnHeaderConvertsNothing()
        {
            using (var f = new Form())
            {
                var g = Shown(f).HexGrid;
                g[0, 1] = (byte)0x41;
                var b = g.GetCellBounds(0, 1);
                var e = new MouseEventArgs(MouseButtons.Left, 1, b.X + 3, b.Y - 3, 0); // on the header
                Raise(g, "OnMouseDown", e);
                Raise(g, "OnMouseUp", e);
                Raise(g, "OnKeyUp", new KeyEventArgs(Keys.Enter));
                Assert.Equal(DBNull.Value, g[0, 33]);
            }
        }

        [Fact]
        public void ReadsCrossRowsAndClearCellsEmptiesHexOnly()
        {
            using (var f = new Form())
            {
                var h = Shown(f);
                var g = h.HexGrid;
                g[0, 32] = (byte)0x12;
                g[1, 1] = (byte)0x34;
                g[1, 3] = (byte)0x56;
                g[1, 33] = "4";
                Assert.Equal(0x56u, h.ReadByte(34));
                Assert.Equal((ushort)0x1234, h.ReadUInt16(31));

                h.ClearCells();
                Assert.Equal(DBNull.Value, g[1, 1]);
                Assert.Equal(0u, h.ReadByte(34));
                Assert.Equal("4", g[1, 33]);
                Assert.Equal((short)32, g[1, 0]);
            }
        }
    }
}
