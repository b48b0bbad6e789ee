/*
 * Windows Forms tree node that also carries display text, integer fields, a details sequence and a
 * decoder rule, so each tree item holds its own record data.
 */
using System.Windows.Forms;
 
namespace DBS
{
    public class TreeRecord : TreeNode
    {
        public string Title;
        public string Subtitle;
        public string Description;
        public int Rank;
        public int Level;
        public int Priority;
        public int Weight;
        public IntSequence Details;
        public PacketDecoder.ProtocolRule State;

        /// <summary>
        /// Details and State are created here, so a new node never holds null for them; the strings
        /// start null and the integers start at zero.
        /// </summary>
        public TreeRecord()
        {
            Details = new IntSequence();
            State = new PacketDecoder.ProtocolRule(1);
        }
    }
}
