/*
 * Builds a checkable tree of protocol message types from a decoder and turns the user's checks
 * into rows of the decoder's MatchTable. SetData must be called before LoadTree or
 * BuildCheckedPaths. LoadTree gathers (Name, Key) entries, where Key names the parent and an empty
 * Key marks a root. It sorts them and hangs each under every node labelled with its Key. A right
 * click selects a node and opens a menu that lists that protocol's fields in filterForm.
 * BuildCheckedPaths writes one MatchTable row per checked subtree, holding the labels from the
 * root down.
 */
namespace protocoltree
{
	#region Using directives

	using System;
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;
	#endregion

	/// <summary>
	/// Control showing the protocol's message types as a checkable tree.
	/// </summary>
	public class ProtocolTreeControl : System.Windows.Forms.UserControl
	{
		#region Field members/Constructors, destructors

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		/// <summary>
		/// Scratch list of parent nodes found by FindParentNodes, with foundCount giving how many
		/// are real.
		/// </summary>
		private DBS.StateNode[] foundNodes;
		private DBS.StateNode newNode;
		public System.Windows.Forms.TreeView ProtocolTree;
		private int foundCount;
		/// <summary>
		/// Set while AfterCheck unchecks ancestors, so those changes do not spread back down to
		/// siblings.
		/// </summary>
		private bool suppressCheck;
		public ProtocolEntry[] entries;
		private ContextMenu contextMenu;
		private bool allParentsFound;
		private MenuItem addFilterMenuItem;
		public FieldFilterSelectForm filterForm;
		private int mouseX;
		private int mouseY;
		private DBS.PacketDecoder database;
		/// <summary>
		/// Shared by both recursive searches and by WritePath: it holds the level of the node being
		/// visited, with 0 for a root.
		/// </summary>
		private IComparer entryComparer;
		private int depth;

		public ProtocolTreeControl()
		{
			InitializeComponent();
			foundNodes = new DBS.StateNode[4000];
			// Room for six entries per record for each of the 4000 records that LoadTree reads,
			// all built up front.
			entries = new ProtocolEntry[4000 * 6];
			for (int i = 0; i < entries.Length; i++)
			{
				entries[i] = new ProtocolEntry(1);
			}
			entryComparer = new EntryComparer();
			filterForm = new FieldFilterSelectForm();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Methods: core service
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.ProtocolTree = new System.Windows.Forms.TreeView();
			this.contextMenu = new ContextMenu();
			this.addFilterMenuItem = new MenuItem();
			this.SuspendLayout();
			// 
			// protocolpick
			// 
			this.ProtocolTree.CheckBoxes = true;
			this.ProtocolTree.ContextMenu = this.contextMenu;
			this.ProtocolTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ProtocolTree.HideSelection = false;
			this.ProtocolTree.ImageIndex = -1;
			this.ProtocolTree.Location = new System.Drawing.Point(0, 0);
			this.ProtocolTree.Name = "protocolpick";
			this.ProtocolTree.SelectedImageIndex = -1;
			this.ProtocolTree.Size = new System.Drawing.Size(656, 784);
			this.ProtocolTree.TabIndex = 1;
			this.ProtocolTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ProtocolTree_MouseDown);
            this.ProtocolTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.ProtocolTree_AfterCheck);
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new MenuItem[] {  this.addFilterMenuItem });
            this.contextMenu.Popup += new EventHandler(this.ContextMenu_Popup);
			// 
			// addFilterMenuItem
			// 
			this.addFilterMenuItem.Index = 0;
			this.addFilterMenuItem.Text = "ADD FILTER";
			this.addFilterMenuItem.Click += new System.EventHandler(this.AddFilterMenuItem_Click);
			// 
			// ProtocolTree
			// 
			this.Controls.Add(this.ProtocolTree);
			this.Name = "ProtocolTree";
			this.Size = new System.Drawing.Size(656, 784);
			this.ResumeLayout(false);

		}



		public void SetData(DBS.PacketDecoder decoder) {
			database = decoder;
		}
		#endregion

		/// <summary>
		/// Adds entry index to the tree, either as a root when its Key is empty or as a child of
		/// each node labelled with its Key. Node Text is Name, a space, then the data text;
		/// AddFilterMenuItem_Click later splits on that first space to get Name back.
		/// </summary>
		public void AddEntryNodes(int index) {
			foundCount = 0;
			// Fresh placeholders replace nodes left over from the last call, so the loop below
			// stops at the first unfilled slot.
			for (int i = 0;i < foundNodes.Length; i++)
			{
				foundNodes[i] = new DBS.StateNode (1);
			}
			if (entries[index].Key == "")
			{
				newNode = new DBS.StateNode (1);
				newNode.Text = entries[index].Name + " " +
					DBS.PacketDecoder.ByteStrings.ReadText(entries[index].Data);
				newNode.Label = entries[index].Name;
				newNode.Key = entries[index].Key;
				entries[index].Data.CopyTo(newNode.Cells,0);
				newNode.Depth = entries[index].Type;
				ProtocolTree.Nodes.Add(newNode);
				entries[index].Added = true;
				return;
			}
			FindParentNodes(entries[index].Key);
			for (int i = 0; i < foundNodes.Length; i++)
			{
				// The loop stops at the first empty label or at the first parent that already
				// holds a child with this name; parents after that one are skipped.
				if ((foundNodes[i].Label.Length == 0) ||
					HasChildNamed(foundNodes[i],entries[index].Name))
				{     
					break;
				}

				newNode = new DBS.StateNode (1);
				newNode.Text = entries[index].Name + " " +
					DBS.PacketDecoder.ByteStrings.ReadText(entries[index].Data);
				newNode.Label = entries[index].Name;
				newNode.Key = entries[index].Key;
				entries[index].Data.CopyTo(newNode.Cells, 0);
				newNode.Depth = entries[index].Type;
				foundNodes[i].Nodes.Add(newNode);
				entries[index].Added = true;
			}
			// If no parent exists yet, the entry stays not Added and allParentsFound is cleared,
			// so LoadTree tries it again.
			if (foundCount == 0)
			{
				MessageBox.Show("protocoltree todisplay(int)" + entries[index].Key + " NOT FOUND");
				allParentsFound = false;
			}
		}

		private bool HasChildNamed(DBS.StateNode parent,string name)
		{
			foreach (DBS.StateNode child in parent.Nodes)
			{
				if (child.Label == name)
				{
					return true;
				}
			}
			return false;
		}
		
		
		
		/// <summary>
		/// Searches the whole tree depth first for nodes whose Label equals parentName and appends
		/// them to foundNodes. It does not look inside a node that matches.
		/// </summary>
		private void FindParentNodes(string parentName)
		{
			foreach(DBS.StateNode node in ProtocolTree.Nodes)
			{
				if (node.Label == parentName)
				{
					foundNodes[foundCount] = node;
					foundCount++;
				}
				else
				{
					FindParentNodesIn(node,parentName);
				}
			}
		}
		
		
		private void FindParentNodesIn(DBS.StateNode parent,string parentName)
		{
			foreach(DBS.StateNode node in parent.Nodes)
			{
				if (node.Label == parentName)
				{
					foundNodes[foundCount] = node;
					foundCount++;
				}
				else
				{
					FindParentNodesIn(node,parentName);
				}
			}
		}

		public void LoadTree()
		{
			int count = 0;
			// Reads records 0 to 3999 of protocol table 0; records with an empty Name are skipped.
			for (int index = 0; index < 4000; index++)
			{
				database.Protocols[0].Read(index);
				if (database.Protocols[0].Name.Length > 0)
				{
					for (int slot = 0; slot < database.Protocols[0].Slots.Length; slot++)
					{
						// Slot 0 always makes an entry. Later slots make one only if their label's
						// first byte is not zero. Reading stops after the first slot whose label
						// starts with zero, so an empty slot 0 gives one entry with an empty Key,
						// which is a root.
						if (
							(slot == 0) ||
							(database.Protocols[0].Slots[slot].Label[0] != 0)
							)
						{
							entries[count].Name = database.Protocols[0].Name;
							database.Protocols[0].Extra.CopyTo(
								entries[count].Data,0);

							entries[count].Key = DBS.PacketDecoder.ByteStrings.ReadText(
								database.Protocols[0].Slots[slot].Label);
							entries[count].Type = database.Protocols[0].Slots[slot].Code;
							count++;
						}
						if (database.Protocols[0].Slots[slot].Label[0] == 0)
						{
							break;
						}
					}
				}
			}
			// EntryComparer puts x first when x.Name equals y.Key, which moves a parent ahead of
			// its child. Otherwise it orders by Key, so empty keys, and therefore roots, sort
			// early.
			Array.Sort(entries,0,count,entryComparer);
			ProtocolTree.Nodes.Clear();
			allParentsFound = true;
			for (int i = 0;i < count; i++)
			{
				AddEntryNodes(i);
			}
			// Exactly one retry pass runs, over entries still not Added. By then their parents may
			// have been added later in the first pass.
			if (allParentsFound == false)
			{
				allParentsFound = true;
				for (int k = 0;k < count; k++)
				{
					if (entries[k].Added == false)
					{
						AddEntryNodes(k);
					}
				}
			}
		}
		public bool BuildCheckedPaths()
		{
			bool anyChecked = false;
			// Clears the whole 200 by 5 MatchTable and the count before any rows are written.
			for (int row = 0; row < 200; row++)
			{
				for (int level = 0; level < 5; level++)
				{
					database.MatchTable[row, level].IsMatch = false;
					database.MatchTable[row, level].Field.Reset(1);
				}
			}
			database.MatchCount = 0;
			if (ProtocolTree.CheckBoxes)
			{
				foreach (DBS.StateNode node in ProtocolTree.Nodes)
				{
					depth = 0;
					// A checked root becomes one row, holding only its label at level 0, and its
					// children are not visited.
					if (node.Checked)
					{

						database.MatchTable[database.MatchCount,
							0].Field.Name = node.Label;
						database.MatchTable[database.MatchCount,0].IsMatch = true;
						database.MatchCount++;
					}
					else
					{
						foreach (DBS.StateNode child in node.Nodes)
						{
							CollectChecked(child);
						}
					}
				}
				if (database.MatchCount > 0)
				{
					anyChecked = true;
				}
				return anyChecked;
			}

			// With checkboxes off, the selected node alone becomes the row. Its depth is the
			// number of steps up to an ancestor with an empty Key; for a grandchild of a root that
			// is 2. This branch returns false.
			this.depth = 0;
			{
				DBS.StateNode node = (DBS.StateNode)ProtocolTree.SelectedNode;
				while (node.Key != "")
				{
					this.depth++;
					node = (DBS.StateNode)node.Parent;
				}
				database.MatchTable[database.MatchCount,
					this.depth].IsMatch = true;

				node = (DBS.StateNode)ProtocolTree.SelectedNode;
				WritePath(node);
				database.MatchCount++;
				return anyChecked;
			}
		}
	

		/// <summary>
		/// Incrementing depth on entry and decrementing it on exit keeps depth equal to the node's
		/// level. A checked node becomes one row that covers its whole subtree, and an unchecked
		/// node with children is searched further.
		/// </summary>
		private void CollectChecked(DBS.StateNode node)
		{
			depth++;
			if (node.Nodes.Count != 0)
			{
				if (node.Checked)
				{
					WritePath(node);
					database.MatchTable[database.MatchCount,
						depth].IsMatch = true;
					database.MatchCount +=1;
				}
				else
				{
					foreach (DBS.StateNode child in node.Nodes)
					{
						CollectChecked(child);
					}					
				}
			}
			else if (node.Checked)
			{
				WritePath(node);
				database.MatchTable[database.MatchCount,
					depth].IsMatch = true;
				database.MatchCount += 1;
			}
			depth--;
		}

		/// <summary>
		/// Fills row MatchCount from level depth down to 0 while walking up the Parent chain. With
		/// depth 2, cells 2, 1 and 0 get the node, its parent and the root.
		/// </summary>
		private void WritePath(DBS.StateNode node)
		{
			int level = depth;
			do
			{
				database.MatchTable[database.MatchCount, level].Field.Name = node.Label;
				node = (DBS.StateNode)node.Parent;					
				level--;
			} while (!(level < 0));
		}

		void ProtocolTree_AfterCheck(object sender,TreeViewEventArgs e)
		{
			try
			{
				if (this.suppressCheck)
				{
					return;
				}
				// Setting a child's Checked raises AfterCheck again for that child, so the new
				// state spreads through the whole subtree.
				foreach (DBS.StateNode child in e.Node.Nodes)
				{
					child.Checked = e.Node.Checked;
				}
				TreeNode node = e.Node;
				// Unchecking walks up, unchecking each ancestor until a root is reached.
				// suppressCheck stops those changes from unchecking the ancestors' other children.
				if(!e.Node.Checked)
				{
					while(!ProtocolTree.Nodes.Contains(node))
					{
						this.suppressCheck = true;
						if (node != ProtocolTree.Nodes[0])
						{
							node = node.Parent;
							node.Checked = false;
						}
						this.suppressCheck = false;
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		void AddFilterMenuItem_Click(object sender,EventArgs e)
		{
			string protocolName;
			int spaceIndex = 0;
			int[] path = new int[10];
			if (ProtocolTree.SelectedNode == null)
			{
				return;
			}
			spaceIndex = ProtocolTree.SelectedNode.Text.IndexOf(" ");
			// Text was built as Name, a space, then the data text, so the part before the first
			// space is the protocol name.
			protocolName = ProtocolTree.SelectedNode.Text.Substring(0, spaceIndex);
			DBS.PacketDecoder.ProtocolEntry entry = new DBS.PacketDecoder.ProtocolEntry(1);
			entry.Read(protocolName);
			entry.Reload();
			filterForm.FieldTree.Nodes.Clear();
			// path is shared by every level of the recursion, and each level overwrites its own
			// slot.
			AddFieldNodes(ref entry.Definition, protocolName, 0, ref path);
			Point origin;
			Point screen;
			origin = new Point(0,0);
			screen = PointToScreen(origin);
			// Places the window 40 pixels right of and 20 pixels below the last right-click point,
			// converted to screen coordinates.
			filterForm.SetDesktopLocation(screen.X + mouseX + 40, screen.Y + mouseY + 20);
			filterForm.Show();
			filterForm.Focus();
		}
		public struct  ProtocolEntry
		{
			public string Key;
			public string Name;
			public byte[] Data;
			public int Type;
			public bool Added;

			public ProtocolEntry(int unused) {
				this.Key = "";
				this.Name = "";
				this.Data = new byte[35];
				Type = 0;
				Added = false;
			}
		}

		/// <summary>
		/// Returns -1 when x is y's parent by name, 1 when y is x's parent, and otherwise compares
		/// Key strings.
		/// </summary>
		public class EntryComparer:IComparer
		{
			int IComparer.Compare(Object x,Object y)
			{
				if (((ProtocolEntry)x).Name == ((ProtocolEntry)y).Key)
				{
					return -1;
				}
				if (((ProtocolEntry)y).Name == ((ProtocolEntry)x).Key)
				{
					return 1;
				}
				return ((ProtocolEntry)x).Key.CompareTo(((ProtocolEntry)y).Key);
			}
		}

		/// <summary>
		/// Lists up to 30 fields and stops at the first empty field name. Fields of type 3 or 4 are
		/// not listed. Instead their SubProtocols entry is walked one level deeper, and its fields
		/// are added to the same flat list.
		/// </summary>
		private void AddFieldNodes(ref DBS.PacketDecoder.ProtocolDefinition definition, string protocolName, int level, ref int[] path)
		{
			if (definition.Name.Length == 0)
			{
				return;
			}
			FieldTreeNode node;
			for (int i = 0; i < 30; i++)
			{
				if (definition.Fields[i].FieldName.Length == 0)
				{
					return;
				}
				node = new FieldTreeNode(4);
				node.Key = protocolName;
				node.Text = protocolName;
				node.Depth = level;
				// path[level] records this field's index. Field 5 inside field 2 gives path [2,5]
				// with Depth 1.
				path[level] = i;
				if (
					(definition.Fields[i].FieldType != 4) &
					(definition.Fields[i].FieldType != 3))
				{
					// The clone fixes the node's path, because later fields overwrite the shared
					// array.
					node.PathIndices = (int[])path.Clone();
					node.FieldName = definition.Fields[i].FieldName;
					node.FieldType = definition.Fields[i].FieldType;
					node.Display = definition.Fields[i].Display;
					node.Count = definition.Fields[i].Count;
					node.Text += definition.Fields[i].FieldName;
					filterForm.FieldTree.Nodes.Add(node);
				}
				else
				{
					AddFieldNodes(ref definition.SubProtocols[i],
						protocolName,level + 1,ref path);
				}
			}
		}

		private void ProtocolTree_MouseDown(Object sender,MouseEventArgs e)
		{
			// Only a right click records the point used to place filterForm and selects the node
			// the menu will act on.
			if(e.Button == MouseButtons.Right)
			{
				mouseX = e.X;
				mouseY = e.Y;
				ProtocolTree.SelectedNode = ProtocolTree.GetNodeAt(mouseX,mouseY);
			}
		}

		private void ContextMenu_Popup(object sender,EventArgs e)
		{

		}
	}

}
