/*
 * Hosts a two-tab packet-filter editor: a Protocols page with the protocol tree beside start and
 * limit boxes, and a Filters page with sixteen filter rows held in the filterItems array. The
 * tree's filterForm shares that array and a running count of used rows (currentItemIndex), which
 * the delete and repeat context-menu handlers adjust as they shift rows. SetDocument must run
 * before SaveFilters, which has the tree build its checked paths and then writes each used row
 * into the document's FieldIndexTable. When the tree's checkboxes are off, validating the tree
 * records the selected node's ancestry in SelectedLabels and SelectedIndices instead.
 */
namespace PacketFilter
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using DBS;

    public partial class PacketFilterPanel : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label stopLabel;
        private System.Windows.Forms.Label startLabel;
        public System.Windows.Forms.TextBox PacketStartBox;
        public System.Windows.Forms.TextBox PacketLimitBox;
        private System.Windows.Forms.Label limitLabel;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Updated only when OnLimitValidating accepts a non-empty value in 0..10,000,000;
        /// otherwise it keeps its last value.
        /// </summary>
        public int LimitValue;
        /// <summary>
        /// Updated only when OnStartValidating accepts a non-empty value in 0..10,000,000.
        /// </summary>
        public int StartValue;
        public bool IsActive = false;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage protocolsPage;
        private System.Windows.Forms.TabPage filtersPage;
        private PacketDecoder document;
        private System.Windows.Forms.ContextMenu fieldMenu;
        private System.Windows.Forms.MenuItem deleteMenuItem;
        private System.Windows.Forms.MenuItem repeatMenuItem;
        private System.Windows.Forms.Panel optionsPanel;
        private System.Windows.Forms.Splitter splitter;
        /// <summary>
        /// Number of used filter rows, copied from the tree's currentItemIndex each time
        /// SaveFilters runs.
        /// </summary>
        public int FilterCount;
        private bool filtersEnabled;
        /// <summary>
        /// Set to true by UpdateSelection; nothing in this class resets it.
        /// </summary>
        public bool SelectionDirty;
        public int SelectedDepth;
        /// <summary>
        /// Both arrays are sized by PacketDecoder.FieldCount, so a selection deeper than that would
        /// index past their end in UpdateSelection.
        /// </summary>
        public string[] SelectedLabels;
        public int[] SelectedIndices;

        /// <summary>
        /// Keeps the document for SaveFilters and hands the same object to the tree; SaveFilters
        /// dereferences it, so this call has to come first.
        /// </summary>
        public void SetDocument(PacketDecoder filterDocument)
		{ 
			document = filterDocument;
			protocolTree1.SetData(filterDocument);
        }

        public PacketFilterPanel()
		{
            filterItems=new filteritemform.FilterItemControl[16];
            FilterCount=0;
            filtersEnabled=true;
            SelectionDirty=false;
            SelectedLabels=new string[PacketDecoder.FieldCount];
            SelectedIndices=new int[PacketDecoder.FieldCount];
            InitializeComponent();
            // The tree's filter form receives a reference to this same array, so the row controls
            // stored in the slots below are visible through it too; its row counter starts at 0.
            protocolTree1.filterForm.filterItems=filterItems;
            protocolTree1.filterForm.currentItemIndex=FilterCount;
            filterItems[0]=filteritemform1;
            filterItems[1]=filteritemform2;
            filterItems[2]=filteritemform3;
            filterItems[3]=filteritemform4;
            filterItems[4]=filteritemform5;
            filterItems[5]=filteritemform6;
            filterItems[6]=filteritemform7;
            filterItems[7]=filteritemform8;
            filterItems[8]=filteritemform9;
            filterItems[9]=filteritemform10;
            filterItems[10]=filteritemform11;
            filterItems[11]=filteritemform12;
            filterItems[12]=filteritemform13;
            filterItems[13]=filteritemform14;
            filterItems[14]=filteritemform15;
            filterItems[15]=filteritemform16;
            // All rows share one context menu, and the delete and repeat handlers use the menu's
            // SourceControl to tell which row was clicked.
            for (int row=0 ; row<16 ; row++)
                filterItems[row].ContextMenu=fieldMenu;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The filter rows sit 40 pixels apart starting at y=8, and row N's TabIndex is N-1; the
        /// delete and repeat handlers rely on that TabIndex matching the row's slot in filterItems.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.stopLabel = new System.Windows.Forms.Label();
            this.startLabel = new System.Windows.Forms.Label();
            this.PacketStartBox = new System.Windows.Forms.TextBox();
            this.PacketLimitBox = new System.Windows.Forms.TextBox();
            this.limitLabel = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl = new System.Windows.Forms.TabControl();
            this.protocolsPage = new System.Windows.Forms.TabPage();
            this.protocolTree1 = new protocoltree.ProtocolTreeControl();
            this.splitter = new System.Windows.Forms.Splitter();
            this.optionsPanel = new System.Windows.Forms.Panel();
            this.filtersPage = new System.Windows.Forms.TabPage();
            this.filteritemform16 = new filteritemform.FilterItemControl();
            this.filteritemform15 = new filteritemform.FilterItemControl();
            this.filteritemform14 = new filteritemform.FilterItemControl();
            this.filteritemform13 = new filteritemform.FilterItemControl();
            this.filteritemform12 = new filteritemform.FilterItemControl();
            this.filteritemform11 = new filteritemform.FilterItemControl();
            this.filteritemform10 = new filteritemform.FilterItemControl();
            this.filteritemform9 = new filteritemform.FilterItemControl();
            this.filteritemform8 = new filteritemform.FilterItemControl();
            this.filteritemform7 = new filteritemform.FilterItemControl();
            this.filteritemform6 = new filteritemform.FilterItemControl();
            this.filteritemform5 = new filteritemform.FilterItemControl();
            this.filteritemform4 = new filteritemform.FilterItemControl();
            this.filteritemform3 = new filteritemform.FilterItemControl();
            this.filteritemform2 = new filteritemform.FilterItemControl();
            this.filteritemform1 = new filteritemform.FilterItemControl();
            this.fieldMenu = new System.Windows.Forms.ContextMenu();
            this.deleteMenuItem = new System.Windows.Forms.MenuItem();
            this.repeatMenuItem = new System.Windows.Forms.MenuItem();
            this.tabControl.SuspendLayout();
            this.protocolsPage.SuspendLayout();
            this.optionsPanel.SuspendLayout();
            this.filtersPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // stopLabel
            // 
            this.stopLabel.Location = new System.Drawing.Point(32, 120);
            this.stopLabel.Name = "label99";
            this.stopLabel.Size = new System.Drawing.Size(40, 16);
            this.stopLabel.TabIndex = 145;
            this.stopLabel.Text = "Stop:";
            this.stopLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // startLabel
            // 
            this.startLabel.Location = new System.Drawing.Point(24, 56);
            this.startLabel.Name = "label98";
            this.startLabel.Size = new System.Drawing.Size(40, 16);
            this.startLabel.TabIndex = 144;
            this.startLabel.Text = "Start:";
            this.startLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // PacketStartBox
            // 
            this.PacketStartBox.Location = new System.Drawing.Point(32, 88);
            this.PacketStartBox.Name = "packetstart";
            this.PacketStartBox.Size = new System.Drawing.Size(80, 20);
            this.PacketStartBox.TabIndex = 143;
            this.PacketStartBox.Text = "0";
            this.PacketStartBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.PacketStartBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnStartValidating);
            // 
            // PacketLimitBox
            // 
            this.PacketLimitBox.Location = new System.Drawing.Point(32, 160);
            this.PacketLimitBox.Name = "packetlimit";
            this.PacketLimitBox.Size = new System.Drawing.Size(80, 20);
            this.PacketLimitBox.TabIndex = 127;
            this.PacketLimitBox.Text = "0";
            this.PacketLimitBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.PacketLimitBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnLimitValidating);
            // 
            // limitLabel
            // 
            this.limitLabel.Location = new System.Drawing.Point(16, 24);
            this.limitLabel.Name = "label9";
            this.limitLabel.Size = new System.Drawing.Size(80, 16);
            this.limitLabel.TabIndex = 122;
            this.limitLabel.Text = "Limit Packets:";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            this.errorProvider.DataMember = "";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.protocolsPage);
            this.tabControl.Controls.Add(this.filtersPage);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl1";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(928, 672);
            this.tabControl.TabIndex = 184;
            // 
            // protocolsPage
            // 
            this.protocolsPage.Controls.Add(this.protocolTree1);
            this.protocolsPage.Controls.Add(this.splitter);
            this.protocolsPage.Controls.Add(this.optionsPanel);
            this.protocolsPage.Location = new System.Drawing.Point(4, 22);
            this.protocolsPage.Name = "tabPage1";
            this.protocolsPage.Size = new System.Drawing.Size(920, 646);
            this.protocolsPage.TabIndex = 0;
            this.protocolsPage.Text = "Protocols";
            // 
            // protocolTree1
            // 
            this.protocolTree1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.protocolTree1.Location = new System.Drawing.Point(0, 0);
            this.protocolTree1.Name = "protocolTree1";
            this.protocolTree1.Size = new System.Drawing.Size(776, 646);
            this.protocolTree1.TabIndex = 146;
            this.protocolTree1.Validated += new System.EventHandler(this.OnTreeValidated);
            // 
            // splitter
            // 
            this.splitter.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter.Location = new System.Drawing.Point(776, 0);
            this.splitter.Name = "splitter1";
            this.splitter.Size = new System.Drawing.Size(8, 646);
            this.splitter.TabIndex = 148;
            this.splitter.TabStop = false;
            // 
            // optionsPanel
            // 
            this.optionsPanel.BackColor = System.Drawing.Color.LightSkyBlue;
            this.optionsPanel.Controls.Add(this.PacketLimitBox);
            this.optionsPanel.Controls.Add(this.PacketStartBox);
            this.optionsPanel.Controls.Add(this.startLabel);
            this.optionsPanel.Controls.Add(this.stopLabel);
            this.optionsPanel.Controls.Add(this.limitLabel);
            this.optionsPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.optionsPanel.Location = new System.Drawing.Point(784, 0);
            this.optionsPanel.Name = "panel1";
            this.optionsPanel.Size = new System.Drawing.Size(136, 646);
            this.optionsPanel.TabIndex = 147;
            // 
            // filtersPage
            // 
            this.filtersPage.Controls.Add(this.filteritemform16);
            this.filtersPage.Controls.Add(this.filteritemform15);
            this.filtersPage.Controls.Add(this.filteritemform14);
            this.filtersPage.Controls.Add(this.filteritemform13);
            this.filtersPage.Controls.Add(this.filteritemform12);
            this.filtersPage.Controls.Add(this.filteritemform11);
            this.filtersPage.Controls.Add(this.filteritemform10);
            this.filtersPage.Controls.Add(this.filteritemform9);
            this.filtersPage.Controls.Add(this.filteritemform8);
            this.filtersPage.Controls.Add(this.filteritemform7);
            this.filtersPage.Controls.Add(this.filteritemform6);
            this.filtersPage.Controls.Add(this.filteritemform5);
            this.filtersPage.Controls.Add(this.filteritemform4);
            this.filtersPage.Controls.Add(this.filteritemform3);
            this.filtersPage.Controls.Add(this.filteritemform2);
            this.filtersPage.Controls.Add(this.filteritemform1);
            this.filtersPage.Location = new System.Drawing.Point(4, 22);
            this.filtersPage.Name = "tabPage2";
            this.filtersPage.Size = new System.Drawing.Size(920, 646);
            this.filtersPage.TabIndex = 1;
            this.filtersPage.Text = "Filters";
            // 
            // filteritemform16
            // 
            this.filteritemform16.Location = new System.Drawing.Point(8, 608);
            this.filteritemform16.Name = "filteritemform16";
            this.filteritemform16.Size = new System.Drawing.Size(768, 32);
            this.filteritemform16.TabIndex = 15;
            // 
            // filteritemform15
            // 
            this.filteritemform15.Location = new System.Drawing.Point(8, 568);
            this.filteritemform15.Name = "filteritemform15";
            this.filteritemform15.Size = new System.Drawing.Size(768, 32);
            this.filteritemform15.TabIndex = 14;
            // 
            // filteritemform14
            // 
            this.filteritemform14.Location = new System.Drawing.Point(8, 528);
            this.filteritemform14.Name = "filteritemform14";
            this.filteritemform14.Size = new System.Drawing.Size(768, 32);
            this.filteritemform14.TabIndex = 13;
            // 
            // filteritemform13
            // 
            this.filteritemform13.Location = new System.Drawing.Point(8, 488);
            this.filteritemform13.Name = "filteritemform13";
            this.filteritemform13.Size = new System.Drawing.Size(768, 32);
            this.filteritemform13.TabIndex = 12;
            // 
            // filteritemform12
            // 
            this.filteritemform12.Location = new System.Drawing.Point(8, 448);
            this.filteritemform12.Name = "filteritemform12";
            this.filteritemform12.Size = new System.Drawing.Size(768, 32);
            this.filteritemform12.TabIndex = 11;
            // 
            // filteritemform11
            // 
            this.filteritemform11.Location = new System.Drawing.Point(8, 408);
            this.filteritemform11.Name = "filteritemform11";
            this.filteritemform11.Size = new System.Drawing.Size(768, 32);
            this.filteritemform11.TabIndex = 10;
            // 
            // filteritemform10
            // 
            this.filteritemform10.Location = new System.Drawing.Point(8, 368);
            this.filteritemform10.Name = "filteritemform10";
            this.filteritemform10.Size = new System.Drawing.Size(768, 32);
            this.filteritemform10.TabIndex = 9;
            // 
            // filteritemform9
            // 
            this.filteritemform9.Location = new System.Drawing.Point(8, 328);
            this.filteritemform9.Name = "filteritemform9";
            this.filteritemform9.Size = new System.Drawing.Size(768, 32);
            this.filteritemform9.TabIndex = 8;
            // 
            // filteritemform8
            // 
            this.filteritemform8.Location = new System.Drawing.Point(8, 288);
            this.filteritemform8.Name = "filteritemform8";
            this.filteritemform8.Size = new System.Drawing.Size(768, 32);
            this.filteritemform8.TabIndex = 7;
            // 
            // filteritemform7
            // 
            this.filteritemform7.Location = new System.Drawing.Point(8, 248);
            this.filteritemform7.Name = "filteritemform7";
            this.filteritemform7.Size = new System.Drawing.Size(768, 32);
            this.filteritemform7.TabIndex = 6;
            // 
            // filteritemform6
            // 
            this.filteritemform6.Location = new System.Drawing.Point(8, 208);
            this.filteritemform6.Name = "filteritemform6";
            this.filteritemform6.Size = new System.Drawing.Size(768, 32);
            this.filteritemform6.TabIndex = 5;
            // 
            // filteritemform5
            // 
            this.filteritemform5.Location = new System.Drawing.Point(8, 168);
            this.filteritemform5.Name = "filteritemform5";
            this.filteritemform5.Size = new System.Drawing.Size(768, 32);
            this.filteritemform5.TabIndex = 4;
            // 
            // filteritemform4
            // 
            this.filteritemform4.Location = new System.Drawing.Point(8, 128);
            this.filteritemform4.Name = "filteritemform4";
            this.filteritemform4.Size = new System.Drawing.Size(768, 32);
            this.filteritemform4.TabIndex = 3;
            // 
            // filteritemform3
            // 
            this.filteritemform3.Location = new System.Drawing.Point(8, 88);
            this.filteritemform3.Name = "filteritemform3";
            this.filteritemform3.Size = new System.Drawing.Size(768, 32);
            this.filteritemform3.TabIndex = 2;
            // 
            // filteritemform2
            // 
            this.filteritemform2.Location = new System.Drawing.Point(8, 48);
            this.filteritemform2.Name = "filteritemform2";
            this.filteritemform2.Size = new System.Drawing.Size(768, 32);
            this.filteritemform2.TabIndex = 1;
            // 
            // filteritemform1
            // 
            this.filteritemform1.Location = new System.Drawing.Point(8, 8);
            this.filteritemform1.Name = "filteritemform1";
            this.filteritemform1.Size = new System.Drawing.Size(768, 32);
            this.filteritemform1.TabIndex = 0;
            // 
            // fieldMenu
            // 
            this.fieldMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.deleteMenuItem,
            this.repeatMenuItem});
            // 
            // deleteMenuItem
            // 
            this.deleteMenuItem.Index = 0;
            this.deleteMenuItem.Text = "Delete Field Filter";
            this.deleteMenuItem.Click += new System.EventHandler(this.OnDeleteFieldFilter);
            // 
            // repeatMenuItem
            // 
            this.repeatMenuItem.Index = 1;
            this.repeatMenuItem.Text = "Repeat Field Filter";
            this.repeatMenuItem.Click += new System.EventHandler(this.OnRepeatFieldFilter);
            // 
            // PacketFilterPanel
            // 
            this.BackColor = System.Drawing.Color.CornflowerBlue;
            this.Controls.Add(this.tabControl);
            this.Name = "PacketFilter";
            this.Size = new System.Drawing.Size(928, 672);
            this.tabControl.ResumeLayout(false);
            this.protocolsPage.ResumeLayout(false);
            this.optionsPanel.ResumeLayout(false);
            this.filtersPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public struct FieldLayout
        {
            public char Type;
            public int Offset;
            public char Tag;
            public char Group;
            public byte Width;
            public byte Shift;
            public byte Mask;
            public byte Flags;
            public char Separator;
            public char Terminator;
            public byte Minimum;
            public byte Maximum;
            public byte Base;
            public byte Digits;
            public char Prefix;
            public char Suffix;
            public int Length;
            public char Sign;
            public char Marker;
            public int Position;
        }

        public void DisableCheckBoxes()
		{
			protocolTree1.ProtocolTree.CheckBoxes=false;
		}

        /// <summary>
        /// Selection is recorded only in single-select mode; while checkboxes are on, the checked
        /// paths are collected by SaveFilters instead.
        /// </summary>
        private void OnTreeValidated(object sender, System.EventArgs e)
		{
			if (protocolTree1.ProtocolTree.CheckBoxes==false)
				UpdateSelection();
		}

		/// <summary>
		/// Walks from the selected node up to the first ancestor whose Key is empty, counting
		/// levels, then walks the same path again to fill the arrays from the deepest level back to
		/// 0. For a node two levels below that ancestor, SelectedDepth is 3: labels[2] is the node,
		/// labels[1] its parent, labels[0] the ancestor; indices[1] and indices[0] get the Depth of
		/// the node and of its parent.
		/// </summary>
		private void UpdateSelection()
		{
            SelectionDirty=true;
			StateNode node = (StateNode) protocolTree1.ProtocolTree.SelectedNode;
			if (node==null)
			{
				// With nothing selected, a single fixed top-level label is used and
				// SelectedIndices is left as it was.
				SelectedDepth=1;
                SelectedLabels[0]="E802.3";
			}
			else
			{
				SelectedDepth=1;
				while (node.Key!="")
				{
					SelectedDepth=SelectedDepth+1;
					node = (StateNode) node.Parent;
				}
				node = (StateNode) protocolTree1.ProtocolTree.SelectedNode;
				for (int level=SelectedDepth-1; level>=0 ; level--)
				{
					SelectedLabels[level]=node.Label;
					// Indices are stored one slot lower than their labels, so the top level has no
					// index entry.
					if (level>0) SelectedIndices[level-1]=node.Depth;
					node = (StateNode) node.Parent;
				}
			}
		}

		/// <summary>
		/// Reloads the tree on every call, but only the disabled case changes the layout: it hides
		/// the packet range boxes and rows 11 to 16, strips rows 1 to 10 down to their name labels,
		/// and renames the menu's first item to "Add Field".
		/// </summary>
		public void SetFiltersEnabled(bool enabled)
		{
			filtersEnabled=enabled;
			protocolTree1.LoadTree();
			if (filtersEnabled==false)
			{
				this.PacketStartBox.Hide();
				this.PacketLimitBox.Hide();
				this.limitLabel.Hide();
				this.startLabel.Hide();
				this.stopLabel.Hide();
				for (int row=10 ; row<16 ; row++)
                    filterItems[row].Hide();
				for (int row=0 ; row<10 ; row++)
				{
                    filterItems[row].FromTextBox.Hide();
                    filterItems[row].ToTextBox.Hide();
                    filterItems[row].ModeButton.Hide();
                    fieldMenu.MenuItems[0].Text="Add Field";
				}
			}
		}

		/// <summary>
		/// Writes used rows 1..FilterCount into table entries 0..FilterCount-1. Protocol and field
		/// names are converted to byte fields of length 14 and 20, and "H" on the mode button marks
		/// an entry as negated. Dotted values are then split by FieldType: type 0 parses each part
		/// as uint, type 1 as int, and types 2, 5, 6 and 7 keep the raw text. Any other type stores
		/// only the common fields. A part that does not parse makes Parse throw and stops the save
		/// partway through.
		/// </summary>
		public void SaveFilters()
		{
            protocolTree1.BuildCheckedPaths();
            FilterCount=(int)protocolTree1.filterForm.currentItemIndex;
            document.IndexCount=FilterCount;
			for (int item=1; item<=FilterCount; item++)
			{
				document.FieldIndexTable.Entries[item-1].KeyBytes = PacketDecoder.ByteStrings.ToBytes(filterItems[item-1].ProtocolNameLabel.Text,14);
				document.FieldIndexTable.Entries[item-1].ValueBytes = PacketDecoder.ByteStrings.ToBytes(filterItems[item-1].FieldNameLabel.Text,20);
				document.FieldIndexTable.Entries[item-1].Negated=(filterItems[item-1].ModeButton.Text=="H");
				document.FieldIndexTable.Entries[item-1].Kind=filterItems[item-1].FieldType;
				document.FieldIndexTable.Entries[item-1].StartIndex=filterItems[item-1].Depth;
				document.FieldIndexTable.Entries[item-1].Path=filterItems[item-1].PathIndices;
				document.FieldIndexTable.Entries[item-1].IsRange=filterItems[item-1].FromToCheckBox.Checked;
				document.FieldIndexTable.Entries[item-1].TermCount=CountParts(filterItems[item-1].FromTextBox.Text);
				if (filterItems[item-1].FieldType == 0)
				{
					int count=CountParts(filterItems[item-1].FromTextBox.Text);
					string text = filterItems[item-1].FromTextBox.Text;
					for (int part=0; part<count; part++)
					{
						string segment = TakeSegment(ref text);
						document.FieldIndexTable.Entries[item-1].MinLimits[part] = uint.Parse(segment);
					}
					count=CountParts(filterItems[item-1].ToTextBox.Text);
					text = filterItems[item-1].ToTextBox.Text;
					for (int part=0; part<count; part++)
					{
						string segment = TakeSegment(ref text);
						document.FieldIndexTable.Entries[item-1].MaxLimits[part] = uint.Parse(segment);
					}
				}
				else if (filterItems[item-1].FieldType == 1)
				{
					int count=CountParts(filterItems[item-1].FromTextBox.Text);
					string text = filterItems[item-1].FromTextBox.Text;
					for (int part=0; part<count; part++)
					{
						string segment = TakeSegment(ref text);
						document.FieldIndexTable.Entries[item-1].MinValues[part] = int.Parse(segment);
					}
					count=CountParts(filterItems[item-1].ToTextBox.Text);
					text = filterItems[item-1].ToTextBox.Text;
					for (int part=0; part<count; part++)
					{
						string segment = TakeSegment(ref text);
						document.FieldIndexTable.Entries[item-1].MaxValues[part] = int.Parse(segment);
					}
				}
				else if (filterItems[item-1].FieldType == 2 | filterItems[item-1].FieldType == 5 | filterItems[item-1].FieldType == 6 | filterItems[item-1].FieldType == 7)
				{
					document.FieldIndexTable.Entries[item-1].MinText = filterItems[item-1].FromTextBox.Text;
					document.FieldIndexTable.Entries[item-1].MaxText = filterItems[item-1].ToTextBox.Text;
				}
			}
			return;
		}

		private string TakeSegment(ref string text)
		{
			string original=text;
			int dot= text.IndexOf(".");
			if (dot < 0) dot = text.Length;
			text = text.Substring(Math.Min(dot + 1, text.Length));
			return (original.Substring(0,dot));
		}

		/// <summary>
		/// Counts the dots and adds one, so "1.2.3" gives 3 and "7" gives 1. An empty string gives
		/// 0, so SaveFilters writes no parts for an empty box.
		/// </summary>
		private int CountParts(string text)
		{
			int count=0,position=0;
			while ((position=text.IndexOf(".",position)) > 0)
			{
				count++;
				position++;
			}
			return (text.Length > 0 ? count + 1 : 0);
		}


		private void OnLimitValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try 
			{
    			if (this.PacketLimitBox.Text.Length > 0) 
				{
					int limit=int.Parse(this.PacketLimitBox.Text);
					// Throwing null raises a NullReferenceException, so an out-of-range value
					// takes the same error path as text that fails int.Parse.
					if (limit < 0 | limit > 10000000) throw (null);
					LimitValue=limit;
				}
                // An empty box is accepted here: the error mark is cleared and LimitValue keeps
                // its previous value.
                errorProvider.SetError(this.PacketLimitBox, "");
				return;
			}
			catch (Exception)
			{
                errorProvider.SetError(this.PacketLimitBox, "Must be an integer value between 0 and 10000000");
				// The event is not cancelled; focus is only moved back to the box while the error
				// icon stays shown.
				this.PacketLimitBox.Focus();
				return;
			}
		}

		private void OnStartValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try 
			{
    			if (this.PacketStartBox.Text.Length > 0) 
				{
					int start=int.Parse(this.PacketStartBox.Text);
					// Same range check as the limit box, and throwing null routes a failure to the
					// same catch.
					if (start < 0 | start > 10000000) throw (null);
					StartValue=start;
				}
                errorProvider.SetError(this.PacketStartBox, "");
				return;
			}
			catch (Exception)
			{
                errorProvider.SetError(this.PacketStartBox, "Must be an integer value between 0 and 10000000");
				this.PacketStartBox.Focus();
				return;
			}
		}

		/// <summary>
		/// Clears the clicked row, then pulls each following row up one place through row 15, and
		/// lowers the shared row count by one.
		/// </summary>
		private void OnDeleteFieldFilter(object sender, System.EventArgs e)
		{
		int index = ((filteritemform.FilterItemControl) fieldMenu.SourceControl).TabIndex;
        filterItems[index].ProtocolNameLabel.Text="";
        filterItems[index].FieldNameLabel.Text="";
        filterItems[index].FromTextBox.Text="";
        filterItems[index].ToTextBox.Text="";
        filterItems[index].ModeButton.Text="D";
        filterItems[index].FromToCheckBox.Checked=false;
        filterItems[index].FieldType=0;
        filterItems[index].Depth=0;
        filterItems[index].PathIndices=new int[10];
		for (int row=index; row < 15; row++)
		{
            filterItems[row].ProtocolNameLabel.Text=filterItems[(row+1)].ProtocolNameLabel.Text;
            filterItems[row].FieldNameLabel.Text=filterItems[(row+1)].FieldNameLabel.Text;
            filterItems[row].FromTextBox.Text=filterItems[(row+1)].FromTextBox.Text;
            filterItems[row].ToTextBox.Text=filterItems[(row+1)].ToTextBox.Text;
            filterItems[row].ModeButton.Text=filterItems[(row+1)].ModeButton.Text;
            filterItems[row].FromToCheckBox.Checked=filterItems[(row+1)].FromToCheckBox.Checked;
            filterItems[row].FieldType=filterItems[(row+1)].FieldType;
            filterItems[row].Depth=filterItems[(row+1)].Depth;
			// Path entries are copied one by one into the row's own array, so no two rows share a
			// PathIndices array.
			for (int slot = 0; slot < 10; slot++)
                filterItems[row].PathIndices[slot]=filterItems[(row+1)].PathIndices[slot];
		}
        protocolTree1.filterForm.currentItemIndex=(int)protocolTree1.filterForm.currentItemIndex-1;
		}

		/// <summary>
		/// Inserts a copy of the clicked row directly below it by pushing rows down one place,
		/// starting from the bottom so no row is overwritten before it is copied. The content of
		/// row 16 is dropped, and the shared row count goes up by one.
		/// </summary>
		private void OnRepeatFieldFilter(object sender, System.EventArgs e)
		{
			int index = ((filteritemform.FilterItemControl) fieldMenu.SourceControl).TabIndex;
			for (int row=15; row>index; row--)
			{
                filterItems[row].ProtocolNameLabel.Text=filterItems[(row-1)].ProtocolNameLabel.Text;
                filterItems[row].FieldNameLabel.Text=filterItems[(row-1)].FieldNameLabel.Text;
                filterItems[row].FromTextBox.Text=filterItems[(row-1)].FromTextBox.Text;
                filterItems[row].ToTextBox.Text=filterItems[(row-1)].ToTextBox.Text;
                filterItems[row].ModeButton.Text=filterItems[(row-1)].ModeButton.Text;
                filterItems[row].FromToCheckBox.Checked=filterItems[(row-1)].FromToCheckBox.Checked;
                filterItems[row].FieldType=filterItems[(row-1)].FieldType;
                filterItems[row].Depth=filterItems[(row-1)].Depth;
				for (int slot = 0; slot < 10; slot++)
                    filterItems[row].PathIndices[slot]=filterItems[(row-1)].PathIndices[slot];
			}
			protocolTree1.filterForm.currentItemIndex=(int)protocolTree1.filterForm.currentItemIndex+1;
		}
    }
}
