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
		private DBS.StateNode[] foundNodes;
		private DBS.StateNode newNode;
		public System.Windows.Forms.TreeView ProtocolTree;
		private int foundCount;
		private bool suppressCheck;
		public ProtocolEntry[] entries;
		private ContextMenu contextMenu;
		private bool allParentsFound;
		private MenuItem addFilterMenuItem;
		public FieldFilterSelectForm filterForm;
		private int mouseX;
		private int mouseY;
		private DBS.PacketDecoder database;
		private IComparer entryComparer;
		private int depth;

		public ProtocolTreeControl()
		{
			InitializeComponent();
			foundNodes = new DBS.StateNode[4000];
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
			// contextMenu1
			// 
			this.contextMenu.MenuItems.AddRange(new MenuItem[] {  this.addFilterMenuItem });
            this.contextMenu.Popup += new EventHandler(this.ContextMenu_Popup);
			// 
			// menuItem1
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



		public void SetData(DBS.PacketDecoder x) {
			database = x;
		}
		#endregion

		public void AddEntryNodes(int x) {
			foundCount = 0;
			for (int i2 = 0;i2 < foundNodes.Length; i2++)
			{
				foundNodes[i2] = new DBS.StateNode (1);
			}
			if (entries[x].Key == "")
			{
				newNode = new DBS.StateNode (1);
				newNode.Text = entries[x].Name + " " +
					DBS.PacketDecoder.ByteStrings.ReadText(entries[x].Data);
				newNode.Label = entries[x].Name;
				newNode.Key = entries[x].Key;
				entries[x].Data.CopyTo(newNode.Cells,0);
				newNode.Depth = entries[x].Type;
				ProtocolTree.Nodes.Add(newNode);
				entries[x].Added = true;
				return;
			}
			FindParentNodes(entries[x].Key);
			for (int i1 = 0; i1 < foundNodes.Length; i1++)
			{
				if ((foundNodes[i1].Label.Length == 0) ||
					HasChildNamed(foundNodes[i1],entries[x].Name))
				{     
					break;
				}

				newNode = new DBS.StateNode (1);
				newNode.Text = entries[x].Name + " " +
					DBS.PacketDecoder.ByteStrings.ReadText(entries[x].Data);
				newNode.Label = entries[x].Name;
				newNode.Key = entries[x].Key;
				entries[x].Data.CopyTo(newNode.Cells, 0);
				newNode.Depth = entries[x].Type;
				foundNodes[i1].Nodes.Add(newNode);
				entries[x].Added = true;
			}
			if (foundCount == 0)
			{
				MessageBox.Show("protocoltree todisplay(int)" + entries[x].Key + " NOT FOUND");
				allParentsFound = false;
			}
		}

		private bool HasChildNamed(DBS.StateNode x,string name)
		{
			foreach (DBS.StateNode i2 in x.Nodes)
			{
				if (i2.Label == name)
				{
					return true;
				}
			}
			return false;
		}
		
		
		
		private void FindParentNodes(string parentName)
		{
			foreach(DBS.StateNode x in ProtocolTree.Nodes)
			{
				if (x.Label == parentName)
				{
					foundNodes[foundCount] = x;
					foundCount++;
				}
				else
				{
					FindParentNodesIn(x,parentName);
				}
			}
		}
		
		
		private void FindParentNodesIn(DBS.StateNode parent,string parentName)
		{
			foreach(DBS.StateNode x in parent.Nodes)
			{
				if (x.Label == parentName)
				{
					foundNodes[foundCount] = x;
					foundCount++;
				}
				else
				{
					FindParentNodesIn(x,parentName);
				}
			}
		}

		public void LoadTree()
		{
			int x = 0;
			for (int i2 = 0; i2 < 4000; i2++)
			{
				database.Protocols[0].Read(i2);
				if (database.Protocols[0].Name.Length > 0)
				{
					for (int i1 = 0; i1 < database.Protocols[0].Slots.Length; i1++)
					{
						if (
							(i1 == 0) ||
							(database.Protocols[0].Slots[i1].Label[0] != 0)
							)
						{
							entries[x].Name = database.Protocols[0].Name;
							database.Protocols[0].Extra.CopyTo(
								entries[x].Data,0);

							entries[x].Key = DBS.PacketDecoder.ByteStrings.ReadText(
								database.Protocols[0].Slots[i1].Label);
							entries[x].Type = database.Protocols[0].Slots[i1].Code;
							x++;
						}
						if (database.Protocols[0].Slots[i1].Label[0] == 0)
						{
							break;
						}
					}
				}
			}
			Array.Sort(entries,0,x,entryComparer);
			ProtocolTree.Nodes.Clear();
			allParentsFound = true;
			for (int i2 = 0;i2 < x; i2++)
			{
				AddEntryNodes(i2);
			}
			if (allParentsFound == false)
			{
				allParentsFound = true;
				for (int k = 0;k < x; k++)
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
			bool x = false;
			for (int i2 = 0; i2 < 200; i2++)
			{
				for (int i1 = 0; i1 < 5; i1++)
				{
					database.MatchTable[i2, i1].IsMatch = false;
					database.MatchTable[i2, i1].Field.Reset(1);
				}
			}
			database.MatchCount = 0;
			if (ProtocolTree.CheckBoxes)
			{
				foreach (DBS.StateNode node in ProtocolTree.Nodes)
				{
					depth = 0;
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
					x = true;
				}
				return x;
			}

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
				return x;
			}
		}
	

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
			int[] tags;
			try
			{
				tags = new int[2];
				if (this.suppressCheck)
				{
					return;
				}
				tags = (int[])e.Node.Tag;
				foreach (DBS.StateNode child in e.Node.Nodes)
				{
					child.Checked = e.Node.Checked;
					tags = (int[])child.Tag;
				}
				TreeNode nx = new TreeNode();
				nx = e.Node;
				if(!e.Node.Checked)
				{
					while(!ProtocolTree.Nodes.Contains(nx))
					{
						this.suppressCheck = true;
						if (nx != ProtocolTree.Nodes[0])
						{
							nx = nx.Parent;
							nx.Checked = false;
							tags = (int[])nx.Tag;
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
			spaceIndex = ((DBS.StateNode)ProtocolTree.SelectedNode).Text.IndexOf(" ");
			protocolName = ((DBS.StateNode)ProtocolTree.SelectedNode).Text.Substring(0, spaceIndex);
			DBS.PacketDecoder.ProtocolEntry structure = new DBS.PacketDecoder.ProtocolEntry(1);
			structure.Read(protocolName);
			structure.Reload();
			filterForm.FieldTree.Nodes.Clear();
			AddFieldNodes(ref structure.Definition, protocolName, 0, ref path);
			Point origin;
			Point screen;
			origin = new Point(0,0);
			screen = PointToScreen(origin);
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

		private void AddFieldNodes(ref DBS.PacketDecoder.ProtocolDefinition structure, string x, int level, ref int[] path)
		{
			if (structure.Name.Length == 0)
			{
				return;
			}
			FieldTreeNode l = new FieldTreeNode(4);
			for (int i1 = 0; i1 < 30; i1++)
			{
				if (structure.Fields[i1].FieldName.Length == 0)
				{
					return;
				}
				l = new FieldTreeNode(4);
				l.Key = x;
				l.Text = x;
				l.Depth = level;
				path[level] = i1;
				if (
					(structure.Fields[i1].FieldType != 4) &
					(structure.Fields[i1].FieldType != 3))
				{
					l.PathIndices = (int[])path.Clone();
					l.FieldName = structure.Fields[i1].FieldName;
					l.FieldType = structure.Fields[i1].FieldType;
					l.CheckedState = structure.Fields[i1].Display;
					l.Offset = structure.Fields[i1].Count;
					l.Text += structure.Fields[i1].FieldName;
					filterForm.FieldTree.Nodes.Add(l);
				}
				else
				{
					AddFieldNodes(ref structure.SubProtocols[i1],
						x,level + 1,ref path);
				}
			}
		}

		private void ProtocolTree_MouseDown(Object sender,MouseEventArgs e)
		{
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
