using System.Windows.Forms;

namespace DBS
{
    public class StateNode : TreeNode
    {
        public int[] Counts;
        public string Key;
        public byte[] Cells;
        public string Label;
        public int Depth;
        public bool Visited;

        public StateNode(int count)
        {
            Cells = new byte[35];
            Key = "";
            Label = "";
            Depth = 0;
            Counts = new int[4] { 0, 0, 0, 0 };
            Visited = false;
        }
    }
}
