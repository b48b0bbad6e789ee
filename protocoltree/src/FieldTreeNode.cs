/*
 * Holds what a filter item needs to know about one message field: the protocol key, the field
 * name, its type and display mode, and its depth with the path of field indices through nested
 * definitions.
 */
namespace protocoltree
{
	#region Using directives

	using System.Windows.Forms;
	#endregion

	/// <summary>
	/// Tree node describing one field of a message.
	/// </summary>
	public class FieldTreeNode : TreeNode
	{
		#region Field and property members

		public int[] Indices;
		public string Key;
		public string FieldName;
		public byte[] Data;
		public int FieldType;
		public int Depth;
		public int[] PathIndices;
		public int Count;
		public byte Display;
		#endregion

		#region Constructors, destructor

		public FieldTreeNode(int count):base() {
			// The sizes are fixed: 35 data bytes, up to 10 path levels and 4 indices, all starting
			// at zero. FieldFilterSelectForm copies PathIndices only up to Depth.
			this.Data = new byte[35];
			this.Key = "";
			this.FieldName = "";
			this.FieldType = 0;
			this.Depth = 0;
			this.PathIndices = new int[10];
			Display = 0;
			this.Indices = new int[4];
			this.Indices[0] = 0;
			this.Indices[1] = 0;
			this.Indices[2] = 0;
			this.Indices[3] = 0;
		}

		#endregion

	}
}
