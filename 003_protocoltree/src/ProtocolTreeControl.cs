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
		private DBS.f4b8e8610eb72929[] foundNodes;
		private DBS.f4b8e8610eb72929 newNode;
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
		private DBS.e69466dfc1834a04 database;
		private IComparer entryComparer;
		private int depth;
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



		public void SetData(DBS.e69466dfc1834a04 x) {
			database = x;
		}
		#endregion

		public void AddEntryNodes(int x) {
			foundCount = 0;
			for (int i2 = 0;i2 < foundNodes.Length; i2++)
			{
				foundNodes[i2] = new DBS.f4b8e8610eb72929 (1);
			}
			if (entries[x].Key == "")
			{
				newNode = new DBS.f4b8e8610eb72929 (1);
				newNode.Text = entries[x].Name + " " +
					DBS.e69466dfc1834a04.ba7f585ba69ce92c.__nd2161a327e87f1015af536bf(entries[x].Data);
				newNode.c15bd84e01929885 = entries[x].Name;
				newNode.b6a159a84cb992d6 = entries[x].Key;
				entries[x].Data.CopyTo(newNode.c2358fbac7da3d45,0);
				newNode.__n3ff7fa37d713a458d61c04b4 = entries[x].Type;
				ProtocolTree.Nodes.Add(newNode);
				entries[x].Added = true;
				return;
			}
			FindParentNodes(entries[x].Key);
			for (int i1 = 0; i1 < foundNodes.Length; i1++)
			{
				if ((foundNodes[i1].c15bd84e01929885.Length == 0) ||
					HasChildNamed(foundNodes[i1],entries[x].Name))
				{     
					break;
				}

				newNode = new DBS.f4b8e8610eb72929 (1);
				newNode.Text = entries[x].Name + " " +
					DBS.e69466dfc1834a04.ba7f585ba69ce92c.__nd2161a327e87f1015af536bf(entries[x].Data);
				newNode.c15bd84e01929885 = entries[x].Name;
				newNode.b6a159a84cb992d6 = entries[x].Key;
				entries[x].Data.CopyTo(newNode.c2358fbac7da3d45, 0);
				newNode.__n3ff7fa37d713a458d61c04b4 = entries[x].Type;
				foundNodes[i1].Nodes.Add(newNode);
				entries[x].Added = true;
			}
			if (foundNodes.Length == 0)
			{
				MessageBox.Show("protocoltree todisplay(int)" + entries[x].Key + " NOT FOUND");
				allParentsFound = false;
			}
		}

		private bool HasChildNamed(DBS.f4b8e8610eb72929 x,string name)
		{
			foreach (DBS.f4b8e8610eb72929 i2 in x.Nodes)
			{
				if (i2.c15bd84e01929885 == name)
				{
					return true;
				}
			}
			return false;
		}
		
		
		
		private void FindParentNodes(string parentName)
		{
			foreach(DBS.f4b8e8610eb72929 x in ProtocolTree.Nodes)
			{
				if (x.c15bd84e01929885 == parentName)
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
		
		
		private void FindParentNodesIn(DBS.f4b8e8610eb72929 parent,string parentName)
		{
			foreach(DBS.f4b8e8610eb72929 x in parent.Nodes)
			{
				if (x.c15bd84e01929885 == parentName)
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
				database.dbad939f77fec67e[0].__n3ca53b1915a7c5fd88199b7a(i2);
				if (database.dbad939f77fec67e[0].a3cdc19a1a52a499.Length > 0)
				{
					for (int i1 = 0; i1 < database.dbad939f77fec67e[0].__n9451eb333df912f259ce98e7.Length; i1++)
					{
						if (
							(i1 == 0) ||
							(database.dbad939f77fec67e[0].__n9451eb333df912f259ce98e7[i1].c15bd84e01929885[0] != 0)
							)
						{
							entries[x].Name = database.dbad939f77fec67e[0].a3cdc19a1a52a499;
							database.dbad939f77fec67e[0].__n542cbaefdcca788ad280c5f1.CopyTo(
								entries[x].Data,0);

							entries[x].Key = DBS.e69466dfc1834a04.ba7f585ba69ce92c.__nd2161a327e87f1015af536bf(
								database.dbad939f77fec67e[0].__n9451eb333df912f259ce98e7[i1].c15bd84e01929885);
							entries[x].Type = database.dbad939f77fec67e[0].__n9451eb333df912f259ce98e7[i1].__nbe6f3da72f48f1a49673e7c4;
							x++;
						}
						if (database.dbad939f77fec67e[0].__n9451eb333df912f259ce98e7[i1].c15bd84e01929885[0] == 0)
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
					database.f6923dde9afbd6f9[i2, i1].__n522db4912b85e14c568223d5 = false;
					database.f6923dde9afbd6f9[i2, i1].__nf53d5eadd358100c82e6fbb0.__n2cf40747628d60f39950179d(1);
				}
			}
			database.__n6ba7b7639be82d1de08f495f = 0;
			if (ProtocolTree.CheckBoxes)
			{
				foreach (DBS.f4b8e8610eb72929 node in ProtocolTree.Nodes)
				{
					depth = 0;
					if (node.Checked)
					{

						database.f6923dde9afbd6f9[database.__n6ba7b7639be82d1de08f495f,
							0].__nf53d5eadd358100c82e6fbb0.a3cdc19a1a52a499 = node.c15bd84e01929885;
						database.f6923dde9afbd6f9[database.__n6ba7b7639be82d1de08f495f,0].__n522db4912b85e14c568223d5 = true;
						database.__n6ba7b7639be82d1de08f495f++;
					}
					else
					{
						foreach (DBS.f4b8e8610eb72929 child in node.Nodes)
						{
							CollectChecked(child);
						}
					}
				}
				if (database.__n6ba7b7639be82d1de08f495f > 0)
				{
					x = true;
				}
				return x;
			}

			this.depth = 0;
			{
				DBS.f4b8e8610eb72929 node = (DBS.f4b8e8610eb72929)ProtocolTree.SelectedNode;
				while (node.b6a159a84cb992d6 != "")
				{
					this.depth++;
					node = (DBS.f4b8e8610eb72929)node.Parent;
				}
				database.f6923dde9afbd6f9[database.__n6ba7b7639be82d1de08f495f,
					this.depth].__n522db4912b85e14c568223d5 = true;

				node = (DBS.f4b8e8610eb72929)ProtocolTree.SelectedNode;
				WritePath(node);
				database.__n6ba7b7639be82d1de08f495f++;
				return x;
			}
		}
	

		private void CollectChecked(DBS.f4b8e8610eb72929 node)
		{
			depth++;
			if (node.Nodes.Count != 0)
			{
				if (node.Checked)
				{
					WritePath(node);
					database.f6923dde9afbd6f9[database.__n6ba7b7639be82d1de08f495f,
						depth].__n522db4912b85e14c568223d5 = true;
					database.__n6ba7b7639be82d1de08f495f +=1;
				}
				else
				{
					foreach (DBS.f4b8e8610eb72929 child in node.Nodes)
					{
						CollectChecked(child);
					}					
				}
			}
			else if (node.Checked)
			{
				WritePath(node);
				database.__n6ba7b7639be82d1de08f495f += 1;
			}
			depth--;
		}

		private void WritePath(DBS.f4b8e8610eb72929 node)
		{
			int level = depth;
			do
			{
				database.f6923dde9afbd6f9[database.__n6ba7b7639be82d1de08f495f, level].__nf53d5eadd358100c82e6fbb0.a3cdc19a1a52a499 = node.c15bd84e01929885;
				node = (DBS.f4b8e8610eb72929)node.Parent;					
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
				foreach (DBS.f4b8e8610eb72929 child in e.Node.Nodes)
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
			spaceIndex = ((DBS.f4b8e8610eb72929)ProtocolTree.SelectedNode).Text.IndexOf(" ");
			protocolName = ((DBS.f4b8e8610eb72929)ProtocolTree.SelectedNode).Text.Substring(0, spaceIndex - 1);
			DBS.e69466dfc1834a04.a14515f0be3920e8 structure = new DBS.e69466dfc1834a04.a14515f0be3920e8(1);
			structure.__n146367b333a3e1ef538614a6(protocolName);
			structure.f0208faf34a0d2e9();
			filterForm.FieldTree.Nodes.Clear();
			AddFieldNodes(ref structure.__n410a8e0e069149650920c1a5, protocolName, 0, ref path);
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

		private void AddFieldNodes(ref DBS.e69466dfc1834a04.a71d725cbde3e9e6 structure, string x, int level, ref int[] path)
		{
			if (structure.cc0c40e64bee359c.Length == 0)
			{
				return;
			}
			FieldTreeNode l = new FieldTreeNode(4);
			for (int i1 = 0; i1 < 30; i1++)
			{
				if (structure.__nae1127cd16acba7c612f0853[i1].c8a7a42f60ef3b8d.Length == 0)
				{
					return;
				}
				l = new FieldTreeNode(4);
				l.Key = x;
				l.Text = x;
				l.Depth = level;
				if (
					(structure.__nae1127cd16acba7c612f0853[i1].__nba9a292173e99daded898463 != 4) &
					(structure.__nae1127cd16acba7c612f0853[i1].__nba9a292173e99daded898463 != 3))
				{
					path[level] = i1;
					l.PathIndices = (int[])path.Clone();
					l.FieldName = structure.__nae1127cd16acba7c612f0853[i1].c8a7a42f60ef3b8d;
					l.FieldType = structure.__nae1127cd16acba7c612f0853[i1].__nba9a292173e99daded898463;
					l.CheckedState = structure.__nae1127cd16acba7c612f0853[i1].__n518f9121ca437f27d60334d2;
					l.Offset = structure.__nae1127cd16acba7c612f0853[i1].__n21f1f607d28e924fa2d08e69;
					l.Text += structure.__nae1127cd16acba7c612f0853[i1].c8a7a42f60ef3b8d;
					filterForm.FieldTree.Nodes.Add(l);
				}
				else
				{
					AddFieldNodes(ref structure.__n56a9ba1c4fce97bd00b70fc6[i1],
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
