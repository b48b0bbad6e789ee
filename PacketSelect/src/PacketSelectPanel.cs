/*
 * Turns the decoder's cached packet entries into a protocol tree, then lets the user build a
 * selection rule for the decoder from a tree node and from a row or cell of a report grid.
 * SetDatabase must supply the decoder first. BuildTree then walks its CacheTable once, nesting
 * entries by their successive field values and summing hits and bytes per node. Choosing a tree
 * node loads the decoder's first protocol rule, Go refills the grid table for the chosen report,
 * and the grid's context menu adds the clicked row and column names to that rule. The filter text
 * box and the ten hex boxes mirror each other character by character, and the hex boxes set the
 * decoder's pattern bytes and length.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Text;
using System.Globalization;
using DBS;

namespace PacketSelect
{

   /// <summary> 
   /// The packetselect control can be used to select packets
   /// from the packet stream for further analysis/detail reconstruction
   /// </summary>
   public partial class PacketSelectPanel : System.Windows.Forms.UserControl
   {
      /// <summary>
      /// One grid row as FillTable reads it from rowTable: the label for the first cell and one
      /// count per data column.
      /// </summary>
      private struct ProtocolRowValues
      {
         public string rowname;
         public int[] rowdata;
         /// <summary>
         /// Starts with an empty label and count zeroed entries; FillTable writes 0 for any data
         /// column past count.
         /// </summary>
         public ProtocolRowValues (int count)
         {
            rowname = "";
            rowdata = new int[count];
         }
      }

      private System.Windows.Forms.TreeView protocolTree;
      private System.Windows.Forms.ComboBox reportType;
      private System.Windows.Forms.ComboBox displayData;
      private System.Windows.Forms.Label reportTypeLabel;
      private System.Windows.Forms.Label displayDataLabel;
      private System.Windows.Forms.Button goButton;
      private System.Windows.Forms.ContextMenu gridMenu;
      private System.Windows.Forms.MenuItem selectRowItem;
      private System.Windows.Forms.MenuItem selectCellItem;
      private System.Windows.Forms.DataGrid protocolDisplay;
      private System.Data.DataSet protocolDataSet;
      private System.Data.DataTable protocolsTable;
      private System.Windows.Forms.Panel topPanel;
      private System.Windows.Forms.Panel mainPanel;
      private System.Windows.Forms.Splitter splitter;
      private System.Data.DataColumn firstColumn;
      private System.Windows.Forms.Panel filterPanel;
      private System.Windows.Forms.TextBox searchText;
      private System.Windows.Forms.Label filterLabel;
      private System.Windows.Forms.ToolTip toolTip;
      private System.Windows.Forms.TextBox hex0;
      private System.Windows.Forms.TextBox hex1;
      private System.Windows.Forms.TextBox hex2;
      private System.Windows.Forms.TextBox hex3;
      private System.Windows.Forms.TextBox hex4;
      private System.Windows.Forms.TextBox hex5;
      private System.Windows.Forms.TextBox hex6;
      private System.Windows.Forms.TextBox hex7;
      private System.Windows.Forms.TextBox hex8;
      private System.Windows.Forms.TextBox hex9;
      private System.Windows.Forms.Label hexLabel;
      private System.ComponentModel.IContainer components;

      // set once the protocol tree has been built
      public bool isPopulated;

      /// <summary>
      /// Its cache builds the tree, and the handlers write its first protocol rule, rule count and
      /// pattern bytes. It stays null until SetDatabase is called.
      /// </summary>
      private DBS.PacketDecoder protocols;            // protocol stats table
      /// <summary>
      /// Shared by BuildTree and AddChildNodes for node labels. Each use empties it first, so
      /// nothing carries from one node's label to the next.
      /// </summary>
      private StringBuilder textBuilder;                 // build up output strings
      /// <summary>
      /// Number of valid entries at the front of columnNames. GetColumnIndex raises it and
      /// FillTable adds that many columns.
      /// </summary>
      private int columnCount;                           //# columns
      /// <summary>
      /// Scratch row that FillTable fills before adding it to the table.
      /// </summary>
      private DataRow currentRow;
      private string[] columnNames;
      private string[] rowNames;
      private int[,] matrix;
      /// <summary>
      /// Values are ProtocolRowValues, which FillTable turns into grid rows. goButton_Click empties
      /// it before every report.
      /// </summary>
      private Hashtable rowTable;
      /// <summary>
      /// Row and column of the last grid cell right-clicked, set in protocolDisplay_MouseDown.
      /// </summary>
      private int selectedColumn;
      private int selectedRow;
      
      /// <summary>
      /// Allocates the 256-slot name arrays, the matrix and a blank selected node before the
      /// designer builds the controls, so a node exists before any tree node is chosen.
      /// </summary>
      public PacketSelectPanel()
      {
         isPopulated = false;
         textBuilder = new StringBuilder();
         selectedNode = new DBS.TreeRecord();
         columnNames = new string[256];
         rowNames = new string[256];
         matrix = new int[256,256];
         rowTable = new Hashtable();

         InitializeComponent();
      }

      protected override void Dispose( bool disposing )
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
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.protocolTree = new System.Windows.Forms.TreeView();
			this.gridMenu = new System.Windows.Forms.ContextMenu();
			this.selectRowItem = new System.Windows.Forms.MenuItem();
			this.selectCellItem = new System.Windows.Forms.MenuItem();
			this.reportType = new System.Windows.Forms.ComboBox();
			this.displayData = new System.Windows.Forms.ComboBox();
			this.reportTypeLabel = new System.Windows.Forms.Label();
			this.displayDataLabel = new System.Windows.Forms.Label();
			this.goButton = new System.Windows.Forms.Button();
			this.protocolDisplay = new System.Windows.Forms.DataGrid();
			this.protocolsTable = new System.Data.DataTable();
			this.protocolDataSet = new System.Data.DataSet();
			this.topPanel = new System.Windows.Forms.Panel();
			this.filterPanel = new System.Windows.Forms.Panel();
			this.hexLabel = new System.Windows.Forms.Label();
			this.hex9 = new System.Windows.Forms.TextBox();
			this.hex8 = new System.Windows.Forms.TextBox();
			this.hex7 = new System.Windows.Forms.TextBox();
			this.hex6 = new System.Windows.Forms.TextBox();
			this.hex5 = new System.Windows.Forms.TextBox();
			this.hex4 = new System.Windows.Forms.TextBox();
			this.hex3 = new System.Windows.Forms.TextBox();
			this.hex2 = new System.Windows.Forms.TextBox();
			this.hex1 = new System.Windows.Forms.TextBox();
			this.hex0 = new System.Windows.Forms.TextBox();
			this.filterLabel = new System.Windows.Forms.Label();
			this.searchText = new System.Windows.Forms.TextBox();
			this.mainPanel = new System.Windows.Forms.Panel();
			this.splitter = new System.Windows.Forms.Splitter();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.firstColumn = new System.Data.DataColumn();
			((System.ComponentModel.ISupportInitialize)(this.protocolDisplay)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.protocolsTable)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.protocolDataSet)).BeginInit();
			this.topPanel.SuspendLayout();
			this.filterPanel.SuspendLayout();
			this.mainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// protocolTree
			// 
			this.protocolTree.Dock = System.Windows.Forms.DockStyle.Left;
			this.protocolTree.HideSelection = false;
			this.protocolTree.ImageIndex = -1;
			this.protocolTree.Location = new System.Drawing.Point(0, 0);
			this.protocolTree.Name = "protocolselectiontree";
			this.protocolTree.SelectedImageIndex = -1;
			this.protocolTree.Size = new System.Drawing.Size(360, 616);
			this.protocolTree.TabIndex = 0;
			this.protocolTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.protocolTree_AfterSelect);
			// 
			// gridMenu
			// 
			this.gridMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				  this.selectRowItem,
																				  this.selectCellItem});
			// 
			// selectRowItem
			// 
			this.selectRowItem.Index = 0;
			this.selectRowItem.Text = "Select Row";
			this.selectRowItem.Click += new System.EventHandler(this.selectRowItem_Click);
			// 
			// selectCellItem
			// 
			this.selectCellItem.Index = 1;
			this.selectCellItem.Text = "Select Cell";
			this.selectCellItem.Click += new System.EventHandler(this.selectCellItem_Click);
			// 
			// reportType
			// 
			this.reportType.Items.AddRange(new object[] {
												  "Source/Dest Matrix",
												  "SubProtocol/Source Matrix",
												  "SubProtocol/Destination Matrix"});
			this.reportType.Location = new System.Drawing.Point(96, 8);
			this.reportType.Name = "reporttype";
			this.reportType.Size = new System.Drawing.Size(176, 21);
			this.reportType.TabIndex = 2;
			// 
			// displayData
			// 
			this.displayData.Items.AddRange(new object[] {
																  "Counts",
																  "Bytes"});
			this.displayData.Location = new System.Drawing.Point(376, 8);
			this.displayData.Name = "displaydata";
			this.displayData.Size = new System.Drawing.Size(96, 21);
			this.displayData.TabIndex = 3;
			// 
			// reportTypeLabel
			// 
			this.reportTypeLabel.Location = new System.Drawing.Point(8, 8);
			this.reportTypeLabel.Name = "label1";
			this.reportTypeLabel.Size = new System.Drawing.Size(80, 16);
			this.reportTypeLabel.TabIndex = 4;
			this.reportTypeLabel.Text = "Report type:";
			this.reportTypeLabel.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// displayDataLabel
			// 
			this.displayDataLabel.Location = new System.Drawing.Point(288, 8);
			this.displayDataLabel.Name = "label2";
			this.displayDataLabel.Size = new System.Drawing.Size(80, 16);
			this.displayDataLabel.TabIndex = 5;
			this.displayDataLabel.Text = "Display data:";
			this.displayDataLabel.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// goButton
			// 
			this.goButton.BackColor = System.Drawing.Color.LightCoral;
			this.goButton.Location = new System.Drawing.Point(488, 8);
			this.goButton.Name = "do_the_report";
			this.goButton.TabIndex = 6;
			this.goButton.Text = "Go";
			this.goButton.Click += new System.EventHandler(this.goButton_Click);
			// 
			// protocolDisplay
			// 
			this.protocolDisplay.CaptionText = "Right Click Below to select packets for detail display";
			this.protocolDisplay.ContextMenu = this.gridMenu;
			this.protocolDisplay.DataMember = "";
			this.protocolDisplay.DataSource = this.protocolsTable;
			this.protocolDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
			this.protocolDisplay.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.protocolDisplay.Location = new System.Drawing.Point(363, 0);
			this.protocolDisplay.Name = "ProtocolDisplay";
			this.protocolDisplay.ReadOnly = true;
			this.protocolDisplay.RowHeadersVisible = false;
			this.protocolDisplay.Size = new System.Drawing.Size(893, 616);
			this.protocolDisplay.TabIndex = 7;
			this.protocolDisplay.MouseDown += new System.Windows.Forms.MouseEventHandler(this.protocolDisplay_MouseDown);
			// 
			// protocolsTable
			// 
			this.protocolsTable.Columns.AddRange(new System.Data.DataColumn[] {
																					this.firstColumn});
			this.protocolsTable.TableName = "protocols";
			// 
			// protocolDataSet
			// 
			this.protocolDataSet.DataSetName = "NewDataSet";
			this.protocolDataSet.Locale = new System.Globalization.CultureInfo("en-US");
			this.protocolDataSet.Tables.AddRange(new System.Data.DataTable[] {
																				  this.protocolsTable});
			// 
			// topPanel
			// 
			this.topPanel.Controls.Add(this.filterPanel);
			this.topPanel.Controls.Add(this.reportType);
			this.topPanel.Controls.Add(this.reportTypeLabel);
			this.topPanel.Controls.Add(this.goButton);
			this.topPanel.Controls.Add(this.displayDataLabel);
			this.topPanel.Controls.Add(this.displayData);
			this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.topPanel.Location = new System.Drawing.Point(0, 0);
			this.topPanel.Name = "panel1";
			this.topPanel.Size = new System.Drawing.Size(1256, 40);
			this.topPanel.TabIndex = 8;
			// 
			// filterPanel
			// 
			this.filterPanel.Controls.Add(this.hexLabel);
			this.filterPanel.Controls.Add(this.hex9);
			this.filterPanel.Controls.Add(this.hex8);
			this.filterPanel.Controls.Add(this.hex7);
			this.filterPanel.Controls.Add(this.hex6);
			this.filterPanel.Controls.Add(this.hex5);
			this.filterPanel.Controls.Add(this.hex4);
			this.filterPanel.Controls.Add(this.hex3);
			this.filterPanel.Controls.Add(this.hex2);
			this.filterPanel.Controls.Add(this.hex1);
			this.filterPanel.Controls.Add(this.hex0);
			this.filterPanel.Controls.Add(this.filterLabel);
			this.filterPanel.Controls.Add(this.searchText);
			this.filterPanel.Location = new System.Drawing.Point(632, 0);
			this.filterPanel.Name = "panel3";
			this.filterPanel.Size = new System.Drawing.Size(624, 40);
			this.filterPanel.TabIndex = 8;
			// 
			// hexLabel
			// 
			this.hexLabel.Location = new System.Drawing.Point(248, 8);
			this.hexLabel.Name = "label4";
			this.hexLabel.Size = new System.Drawing.Size(40, 16);
			this.hexLabel.TabIndex = 20;
			this.hexLabel.Text = "Hex:";
			this.hexLabel.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// hex9
			// 
			this.hex9.Location = new System.Drawing.Point(584, 8);
			this.hex9.MaxLength = 2;
			this.hex9.Name = "hex9";
			this.hex9.Size = new System.Drawing.Size(24, 20);
			this.hex9.TabIndex = 19;
			this.hex9.Text = "";
			this.hex9.Validating += new System.ComponentModel.CancelEventHandler(this.hex9_Validating);
			// 
			// hex8
			// 
			this.hex8.Location = new System.Drawing.Point(552, 8);
			this.hex8.MaxLength = 2;
			this.hex8.Name = "hex8";
			this.hex8.Size = new System.Drawing.Size(24, 20);
			this.hex8.TabIndex = 18;
			this.hex8.Text = "";
			this.hex8.Validating += new System.ComponentModel.CancelEventHandler(this.hex8_Validating);
			// 
			// hex7
			// 
			this.hex7.Location = new System.Drawing.Point(520, 8);
			this.hex7.MaxLength = 2;
			this.hex7.Name = "hex7";
			this.hex7.Size = new System.Drawing.Size(24, 20);
			this.hex7.TabIndex = 17;
			this.hex7.Text = "";
			this.hex7.Validating += new System.ComponentModel.CancelEventHandler(this.hex7_Validating);
			// 
			// hex6
			// 
			this.hex6.Location = new System.Drawing.Point(488, 8);
			this.hex6.MaxLength = 2;
			this.hex6.Name = "hex6";
			this.hex6.Size = new System.Drawing.Size(24, 20);
			this.hex6.TabIndex = 16;
			this.hex6.Text = "";
			this.hex6.Validating += new System.ComponentModel.CancelEventHandler(this.hex6_Validating);
			// 
			// hex5
			// 
			this.hex5.Location = new System.Drawing.Point(456, 8);
			this.hex5.MaxLength = 2;
			this.hex5.Name = "hex5";
			this.hex5.Size = new System.Drawing.Size(24, 20);
			this.hex5.TabIndex = 15;
			this.hex5.Text = "";
			this.hex5.Validating += new System.ComponentModel.CancelEventHandler(this.hex5_Validating);
			// 
			// hex4
			// 
			this.hex4.Location = new System.Drawing.Point(424, 8);
			this.hex4.MaxLength = 2;
			this.hex4.Name = "hex4";
			this.hex4.Size = new System.Drawing.Size(24, 20);
			this.hex4.TabIndex = 14;
			this.hex4.Text = "";
			this.hex4.Validating += new System.ComponentModel.CancelEventHandler(this.hex4_Validating);
			// 
			// hex3
			// 
			this.hex3.Location = new System.Drawing.Point(392, 8);
			this.hex3.MaxLength = 2;
			this.hex3.Name = "hex3";
			this.hex3.Size = new System.Drawing.Size(24, 20);
			this.hex3.TabIndex = 13;
			this.hex3.Text = "";
			this.hex3.Validating += new System.ComponentModel.CancelEventHandler(this.hex3_Validating);
			// 
			// hex2
			// 
			this.hex2.Location = new System.Drawing.Point(360, 8);
			this.hex2.MaxLength = 2;
			this.hex2.Name = "hex2";
			this.hex2.Size = new System.Drawing.Size(24, 20);
			this.hex2.TabIndex = 12;
			this.hex2.Text = "";
			this.hex2.Validating += new System.ComponentModel.CancelEventHandler(this.hex2_Validating);
			// 
			// hex1
			// 
			this.hex1.Location = new System.Drawing.Point(328, 8);
			this.hex1.MaxLength = 2;
			this.hex1.Name = "hex1";
			this.hex1.Size = new System.Drawing.Size(24, 20);
			this.hex1.TabIndex = 11;
			this.hex1.Text = "";
			this.hex1.Validating += new System.ComponentModel.CancelEventHandler(this.hex1_Validating);
			// 
			// hex0
			// 
			this.hex0.Location = new System.Drawing.Point(296, 8);
			this.hex0.MaxLength = 2;
			this.hex0.Name = "hex0";
			this.hex0.Size = new System.Drawing.Size(24, 20);
			this.hex0.TabIndex = 10;
			this.hex0.Text = "";
			this.hex0.Validating += new System.ComponentModel.CancelEventHandler(this.hex0_Validating);
			// 
			// filterLabel
			// 
			this.filterLabel.Location = new System.Drawing.Point(8, 8);
			this.filterLabel.Name = "label3";
			this.filterLabel.Size = new System.Drawing.Size(72, 16);
			this.filterLabel.TabIndex = 9;
			this.filterLabel.Text = "Filter String:";
			this.filterLabel.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// searchText
			// 
			this.searchText.Location = new System.Drawing.Point(88, 8);
			this.searchText.MaxLength = 10;
			this.searchText.Name = "searchtext";
			this.searchText.Size = new System.Drawing.Size(144, 20);
			this.searchText.TabIndex = 8;
			this.searchText.Text = "";
			this.toolTip.SetToolTip(this.searchText, "Enter either a character string or a sequence of hex bytes(don\'t use the 0x ahead" +
				" of the hex characters");
			this.searchText.TextChanged += new System.EventHandler(this.searchText_TextChanged);
			// 
			// mainPanel
			// 
			this.mainPanel.Controls.Add(this.protocolDisplay);
			this.mainPanel.Controls.Add(this.splitter);
			this.mainPanel.Controls.Add(this.protocolTree);
			this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mainPanel.Location = new System.Drawing.Point(0, 40);
			this.mainPanel.Name = "panel2";
			this.mainPanel.Size = new System.Drawing.Size(1256, 616);
			this.mainPanel.TabIndex = 10;
			// 
			// splitter
			// 
			this.splitter.Location = new System.Drawing.Point(360, 0);
			this.splitter.Name = "splitter1";
			this.splitter.Size = new System.Drawing.Size(3, 616);
			this.splitter.TabIndex = 8;
			this.splitter.TabStop = false;
			// 
			// firstColumn
			// 
			this.firstColumn.ColumnName = "Column1";
			// 
			// PacketSelectPanel
			// 
			this.Controls.Add(this.mainPanel);
			this.Controls.Add(this.topPanel);
			this.Name = "packetselect";
			this.Size = new System.Drawing.Size(1256, 656);
			((System.ComponentModel.ISupportInitialize)(this.protocolDisplay)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.protocolsTable)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.protocolDataSet)).EndInit();
			this.topPanel.ResumeLayout(false);
			this.filterPanel.ResumeLayout(false);
			this.mainPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

      /// <summary>
      /// Must be called before BuildTree or any handler runs, since they all dereference the
      /// decoder without a null check.
      /// </summary>
      public void SetDatabase(DBS.PacketDecoder proto){protocols = proto;}
      /// <summary>
      /// Fills node.State for fields 0 through level inclusive. Names come from the cache entry's
      /// rule, while value, size, value text and hex text come from the decoder's Record, with the
      /// size stored as the Separator.
      /// </summary>
      private void CopyLevelData (ref DBS.TreeRecord node,
                                       DBS.PacketDecoder.CacheEntry entry,
                                       int level)
      {
         for(int i = 0;i<=level;i++)
         {
            node.State.Fields[i].Name =
               entry.Rule.Fields[i].Name;
            node.State.Fields[i].Value =
               protocols.Record.Fields[i].Value;
            node.State.Fields[i].Separator =
               protocols.Record.Fields[i].Size;
            node.State.Fields[i].ValueText =
               protocols.Record.Fields[i].ValueText.ToString();
            node.State.Fields[i].HexText =
               protocols.Record.Fields[i].HexText.ToString();
         }
      }

      /// <summary>
      /// Fills protocolTree once from every entry of the decoder's CacheTable. Entries with the
      /// same first value share one top-level node whose Rank and Weight are the sums of their Hits
      /// and Total. For example, two entries with first value X, one with 3 hits and 300 bytes and
      /// one with 2 hits and 100 bytes, yield the label "X Bytes:400 Count:5". Details merges the
      /// entries' Children, and Priority keeps the smallest LastField seen.
      /// </summary>
      public void BuildTree()
      {
         // Once the tree is built, a further call leaves it as it stands until isPopulated is
         // cleared from outside.
         if(isPopulated)
         {
            return;
         }
         protocolTree.Nodes.Clear();
         // Preselects the first report type and the first display choice so Go has a valid
         // selection.
         reportType.SelectedIndex = 0;
         displayData.SelectedIndex = 0;
         // Suspends repainting while many nodes are added; EndUpdate below resumes it.
         protocolTree.BeginUpdate();
         foreach (DBS.PacketDecoder.CacheEntry entry in protocols.CacheTable.Values)
         {
            // The first entry always creates a new root, since there is nothing to match yet.
            if(protocolTree.Nodes.Count == 0)
            {
               TreeRecord rootnode = new TreeRecord();
               rootnode.Title = entry.Values[0];
               CopyLevelData(ref rootnode, entry, 0);
               rootnode.Level = 0;
               rootnode.Rank = entry.Hits;
               rootnode.Weight = entry.Total;
               textBuilder.Remove(0,textBuilder.Length);
               textBuilder.Append(rootnode.Title);
               textBuilder.Append(" Bytes:");
               textBuilder.Append(entry.Total);
               textBuilder.Append(" Count:");
               textBuilder.Append(entry.Hits);
               rootnode.Text = textBuilder.ToString();
               rootnode.Priority = entry.LastField;
               rootnode.Details = entry.Children;
               protocolTree.Nodes.Add(rootnode);
               // Hangs the entry's deeper values under the new root, starting at level 1.
               AddChildNodes(entry,1,rootnode);
            }
            else
            {
               TreeRecord node;
               int countsum,bytesum;
               bool found = false;
               // Roots are matched by Title only, so only the entry's first value decides which
               // root it joins.
               foreach(TreeRecord root in protocolTree.Nodes)
               {
                  if(root.Title == entry.Values[0])
                  {
                     found = true;
                     node = root;
                     // The subtree is updated before this node's label is built, because the
                     // recursion also clears and fills textBuilder.
                     AddChildNodes(entry,1,node);
                     node.Rank +=entry.Hits;
                     node.Weight +=entry.Total;
                     countsum = node.Rank;
                     bytesum = node.Weight;
                     textBuilder.Remove(0,textBuilder.Length);
                     textBuilder.Append(node.Title);
                     textBuilder.Append(" Bytes:");
                     textBuilder.Append(bytesum.ToString());
                     textBuilder.Append(" Count:");
                     textBuilder.Append(countsum.ToString());
                     node.Text = textBuilder.ToString();
                     node.Details = node.Details.Merge(entry.Children);
                     // Priority keeps the smallest LastField of all entries merged into this node.
                     if(entry.LastField < node.Priority)
                     {
                        node.Priority = entry.LastField;
                     }
                     break;
                  }
               }
               // No root had this first value, so the entry starts a new root just as the first
               // entry did.
               if(found == false)
               {
                  node = new TreeRecord();
                  node.Title = entry.Values[0];
                  CopyLevelData(ref node, entry, 0);
                  node.Level = 0;
                  node.Rank = entry.Hits;
                  node.Weight = entry.Total;
                  textBuilder.Remove(0,textBuilder.Length);
                  textBuilder.Append(node.Title);
                  textBuilder.Append(" Bytes:");
                  textBuilder.Append(entry.Total);
                  textBuilder.Append(" Count:");
                  textBuilder.Append(entry.Hits);
                  node.Text = textBuilder.ToString();
                  node.Priority = entry.LastField;
                  node.Details = entry.Children;
                  protocolTree.Nodes.Add(node);
                  AddChildNodes(entry,1,node);
               }
            }
         }
         // Set before EndUpdate; from here on, BuildTree returns at once.
         isPopulated = true;
         protocolTree.EndUpdate();
      }

      /// <summary>
      /// Places entry.Values[level] under node and recurses one level deeper, so one entry adds or
      /// updates a chain of nodes, one per non-null value. A matching child gets the entry's Hits
      /// and Total added and its Details merged; otherwise a new child is made with the entry's own
      /// figures. For example, entries (A,B) with 3 hits and (A,C) with 2 hits give root A with
      /// count 5 and children B with 3 and C with 2.
      /// </summary>
      private void AddChildNodes(DBS.PacketDecoder.CacheEntry entry, int level, DBS.TreeRecord node)
      {
         // Stops after the last field the decoder defines, which bounds the recursion depth to
         // FieldCount.
         if(level == PacketDecoder.FieldCount)
         {
            return;
         }
         // A null value ends the chain, so an entry with fewer values makes a shallower branch.
         if(entry.Values[level] == null)
         {
            return;
         }
         // With no children yet there is nothing to match, so a new child is added directly.
         if(node.Nodes.Count == 0)
         {
            DBS.TreeRecord newChild = new TreeRecord();
            newChild.Title = entry.Values[level];
            newChild.Rank = entry.Hits;
            newChild.Level = level;
            newChild.Weight = entry.Total;
            CopyLevelData(ref newChild,entry,level);
            textBuilder.Remove(0,textBuilder.Length);
            textBuilder.Append(newChild.Title);
            textBuilder.Append(" Bytes:");
            textBuilder.Append(entry.Total.ToString());
            textBuilder.Append(" Count:");
            textBuilder.Append(entry.Hits.ToString());
            newChild.Text = textBuilder.ToString();
            newChild.Priority = entry.LastField;
            newChild.Details = entry.Children;
            node.Nodes.Add (newChild);
            AddChildNodes (entry,level+1,newChild);
         }
         else
         {
            foreach (DBS.TreeRecord child in node.Nodes)
            {
               // Siblings are matched by Title; the first match takes the entry and the method
               // returns.
               if(child.Title == entry.Values[level])
               {
                  // Recurses first and builds this child's label afterwards, since the deeper
                  // calls overwrite textBuilder.
                  AddChildNodes(entry,level+1,child);
                  child.Weight +=entry.Total;
                  child.Rank +=entry.Hits;
                  int countsum = child.Rank;
                  int bytesum = child.Weight;
                  textBuilder.Remove(0,textBuilder.Length);
                  textBuilder.Append(child.Title);
                  textBuilder.Append(" Bytes:");
                  textBuilder.Append(bytesum.ToString());
                  textBuilder.Append(" Count:");
                  textBuilder.Append(countsum.ToString());
                  child.Text = textBuilder.ToString();
                  child.Details = child.Details.Merge(entry.Children);
                  if(entry.LastField < child.Priority)
                  {
                     child.Priority = entry.LastField;
                  }
                  return;
               }
            }
            // No sibling matched, so the value becomes a new child carrying this entry's hits,
            // bytes, priority and details.
            DBS.TreeRecord newChild = new TreeRecord();
            newChild.Text = entry.Values[level];
            newChild.Title = entry.Values[level];
            CopyLevelData(ref newChild,entry,level);
            newChild.Rank = entry.Hits;
            newChild.Level = level;
            newChild.Weight = entry.Total;
            textBuilder.Remove(0,textBuilder.Length);
            textBuilder.Append(newChild.Title);
            textBuilder.Append(" Bytes:");
            textBuilder.Append(entry.Total.ToString());
            textBuilder.Append(" Count:");
            textBuilder.Append(entry.Hits.ToString());
            newChild.Text = textBuilder.ToString();
            newChild.Priority = entry.LastField;
            newChild.Details = entry.Children;
            node.Nodes.Add(newChild);
            AddChildNodes(entry,level+1,newChild);
         }
      }

      /// <summary>
      /// Loads the selected node into the decoder's first protocol rule. It copies the field names
      /// for levels 0 through the node's level, the node's Priority as Depth, its Level as
      /// LastField and its Details as Children. Both kind markers are reset to a blank, replacing
      /// whatever a grid menu item set earlier, and RuleCount becomes 1.
      /// </summary>
      private void protocolTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
      {
         System.Windows.Forms.TreeView tree = (System.Windows.Forms.TreeView)sender;
         // The cast holds because every node BuildTree and AddChildNodes add is a TreeRecord.
         selectedNode = (DBS.TreeRecord) tree.SelectedNode;
         for(int level = 0;level<=selectedNode.Level;level++)
         {
            protocols.ProtocolRules[0].Fields[level].Name =
               selectedNode.State.Fields[level].Name;
         }
         protocols.ProtocolRules[0].Depth = selectedNode.Priority;
         protocols.ProtocolRules[0].LastField = selectedNode.Level;
         protocols.ProtocolRules[0].Children = selectedNode.Details;
         protocols.ProtocolRules[0].PrimaryKind = ' ';
         protocols.ProtocolRules[0].SecondaryKind = ' ';
         protocols.RuleCount = 1;
      }

      /// <summary>
      /// Unbinds the grid, then empties the table's rows and columns and rowTable. It runs the
      /// report chosen in reportType and binds the table again. With no report type chosen, no
      /// report runs and the grid shows an empty table.
      /// </summary>
      private void goButton_Click (object sender, System.EventArgs e)
      {
         protocolDisplay.DataSource = null;
         protocolsTable.Clear();
         protocolDataSet.Clear();
         protocolDisplay.TableStyles.Clear();
         // Removing all columns also drops the designer's Column1, so only the columns the report
         // adds remain.
         protocolsTable.Columns.Clear();
         protocolsTable.Rows.Clear();
         rowTable.Clear();

         if(reportType.SelectedIndex == 0)
         {
            SourceDestinationReport();
         }
         if(reportType.SelectedIndex == 1)
         {
            SubProtocolSourceReport();
         }
         if(reportType.SelectedIndex == 2)
         {
            SubProtocolDestinationReport();
         }
         protocolDisplay.DataSource = protocolsTable;
      }

      /// <summary>
      /// Turns columnNames and rowTable into grid content: one string column per recorded name,
      /// then one row per rowTable value, with its label in cell 0 and its counts in the cells
      /// after it. Rows come out in Hashtable order, which need not match the order they were
      /// stored in.
      /// </summary>
      private void FillTable ()
      {
         IDictionaryEnumerator rowenumerator = rowTable.GetEnumerator();
         // BeginLoadData suspends notifications, index upkeep and constraint checks until
         // EndLoadData.
         this.protocolDataSet.Tables[0].BeginLoadData();
         for(int i = 0;i<columnCount;i++)
         {
            protocolsTable.Columns.Add(columnNames[i],System.Type.GetType("System.String"));
         }
         while(rowenumerator.MoveNext())
         {
            ProtocolRowValues row = (ProtocolRowValues) rowenumerator.Value;
            currentRow = protocolDataSet.Tables[0].NewRow();
            currentRow[0] = row.rowname;
            for(int i=0;i<columnCount;i++)
            {
               // A row whose rowdata is shorter than columnCount gets 0 in the remaining cells.
               // For example, rowdata of length 2 with columnCount 4 yields counts c0, c1, 0, 0.
               currentRow[i+1] = i < row.rowdata.Length ? row.rowdata[i] : 0;
            }
            protocolDataSet.Tables[0].Rows.Add(currentRow);
         }
         this.protocolDataSet.Tables[0].EndLoadData();
      }

      /// <summary>
      /// Returns the index of name in columnNames, appending it when absent. For example, with A
      /// and B stored, "B" returns 1, while "C" is stored at 2 and returns 2, raising columnCount
      /// to 3. Lookup is a linear scan using exact, case-sensitive string equality.
      /// </summary>
      private int GetColumnIndex(string name)
      {
         for(int i = 0;i<columnCount;i++)
         {
            if(columnNames[i] == name)
            {
               return i;
            }
         }
         // A full array is doubled, 256 slots to 512, so any number of distinct names fits.
         if(columnCount == columnNames.Length)
         {
            Array.Resize(ref columnNames, columnCount * 2);
         }
         columnNames[columnCount] = name;
         columnCount++;
         return columnCount-1;
      }

      /// <summary>
      /// Adds the right-clicked row to the decoder's first rule. It copies the selected tree node's
      /// field names again, then stores the row's label from cell 0 on the node's deepest field, as
      /// ValueText for kind 's' or as HexText for kind 'd'.
      /// </summary>
      private void selectRowItem_Click (object sender, System.EventArgs e)
      {
         int level;
         // With an empty grid there is no row to read, so the rule is left unchanged.
         if(protocolsTable.Rows.Count == 0)
         {
            return;
         }
         for(level = 0;level<=selectedNode.Level;level++)
         {
            protocols.ProtocolRules[0].Fields[level].Name =
               selectedNode.State.Fields[level].Name;
         }
         protocols.ProtocolRules[0].LastField = selectedNode.Level;
         // Reports 0 and 1 mark the row label as kind 's', and report 2 as kind 'd'.
         if(reportType.SelectedIndex == 0)
         {
            protocols.ProtocolRules[0].PrimaryKind = 's';
         }
         else if(reportType.SelectedIndex == 1)
         {
            protocols.ProtocolRules[0].PrimaryKind = 's';
         }
         else if(reportType.SelectedIndex == 2)
         {
            protocols.ProtocolRules[0].PrimaryKind = 'd';
         }
         protocols.ProtocolRules[0].SecondaryKind = ' ';
         // CurrentCell was moved to the right-clicked cell in protocolDisplay_MouseDown; a click
         // outside any cell leaves the previous one.
         int currentrow = protocolDisplay.CurrentCell.RowNumber;

         if(protocols.ProtocolRules[0].PrimaryKind == 's')
         {
            protocols.ProtocolRules[0].Fields[selectedNode.Level].ValueText =
               (string) protocolsTable.Rows[currentrow][0];
         }
         if(protocols.ProtocolRules[0].PrimaryKind == 'd')
         {
            protocols.ProtocolRules[0].Fields[selectedNode.Level].HexText =
               (string) protocolsTable.Rows[currentrow][0];
         }
      }

      /// <summary>
      /// Works like selectRowItem_Click but also records the column. Report 0 pairs kinds 's' and
      /// 'd', while reports 1 and 2 use 'p' as the secondary kind, with 's' or 'd' as the primary.
      /// </summary>
      private void selectCellItem_Click (object sender, System.EventArgs e)
      {
         int level;
         if(protocolsTable.Rows.Count == 0)
         {
            return;
         }
         for(level = 0;level<=selectedNode.Level;level++)
         {
            protocols.ProtocolRules[0].Fields[level].Name =
               selectedNode.State.Fields[level].Name;
         }
         protocols.ProtocolRules[0].LastField = selectedNode.Level;

         if(reportType.SelectedIndex == 0)
         {
            protocols.ProtocolRules[0].PrimaryKind = 's';
            protocols.ProtocolRules[0].SecondaryKind = 'd';
         }
         else if(reportType.SelectedIndex == 1)
         {
            protocols.ProtocolRules[0].PrimaryKind = 's';
            protocols.ProtocolRules[0].SecondaryKind = 'p';
         }
         else if(reportType.SelectedIndex == 2)
         {
            protocols.ProtocolRules[0].PrimaryKind = 'd';
            protocols.ProtocolRules[0].SecondaryKind = 'p';
         }

         int currentrow = protocolDisplay.CurrentCell.RowNumber;
         int currentcolumn = protocolDisplay.CurrentCell.ColumnNumber;

         if(protocols.ProtocolRules[0].PrimaryKind == 's')
         {
            protocols.ProtocolRules[0].Fields[selectedNode.Level].ValueText =
               (string) protocolsTable.Rows[currentrow][0];
         }
         if(protocols.ProtocolRules[0].PrimaryKind == 'd')
         {
            protocols.ProtocolRules[0].Fields[selectedNode.Level].HexText =
               (string) protocolsTable.Rows[currentrow][0];
         }
         if(protocols.ProtocolRules[0].SecondaryKind == 's')
         {
            protocols.ProtocolRules[0].Fields[selectedNode.Level].ValueText =
               protocolsTable.Columns[currentcolumn].ColumnName;
            
         }
         // With secondary kind 'd', the column name goes into HexText of the same field whose
         // ValueText received the row label.
         if(protocols.ProtocolRules[0].SecondaryKind == 'd')
         {
            protocols.ProtocolRules[0].Fields[selectedNode.Level].HexText =
               protocolsTable.Columns[currentcolumn].ColumnName;
         }
         // With secondary kind 'p', the column name becomes the Name of the field one level below
         // the selected node, not a value of the current field.
         if(protocols.ProtocolRules[0].SecondaryKind == 'p')
         {
            protocols.ProtocolRules[0].Fields[selectedNode.Level+1].Name =
               protocolsTable.Columns[currentcolumn].ColumnName;
         }
      }

      /// <summary>
      /// Blanks the name, value text and hex text of every field of selectedNode and resets its
      /// Level to 0; Value and Separator keep their contents.
      /// </summary>
      private void ClearSelection()
      {
         for(int i = 0;i<selectedNode.State.Fields.Length;i++)
         {
            selectedNode.State.Fields[i].Name = "";
            selectedNode.State.Fields[i].ValueText = "";
            selectedNode.State.Fields[i].HexText = "";
         }
         selectedNode.Level = 0;
      }

      /// <summary>
      /// Moves the grid's current cell to the cell under a right click, so the context menu items,
      /// which read CurrentCell, act on the clicked cell. Left clicks are left to the grid, and a
      /// right click on a header or empty area changes nothing.
      /// </summary>
      private void protocolDisplay_MouseDown (object sender, System.Windows.Forms.MouseEventArgs e)
      {
         if(e.Button == MouseButtons.Left) 
         {
            return;
         }

         if(e.Button == MouseButtons.Right) 
         {
            // Any exception from the hit test or the cell change is swallowed by the empty catch,
            // leaving the current cell as it was.
            try
            {
                  System.Windows.Forms.DataGrid grid = (System.Windows.Forms.DataGrid)sender;
                  System.Windows.Forms.DataGrid.HitTestInfo hitTest = grid.HitTest(e.X, e.Y);
                  if(hitTest.Type == System.Windows.Forms.DataGrid.HitTestType.Cell)
                  {
                      grid.CurrentCell = new System.Windows.Forms.DataGridCell(hitTest.Row, hitTest.Column);
                      selectedRow = grid.CurrentRowIndex;
                      selectedColumn = grid.CurrentCell.ColumnNumber;
                  }
            }
            catch
            {
            }
         }
      }

      /// <summary>
      /// Shows each of the first ten characters of the filter text as a two-digit uppercase hex
      /// byte in hex0 to hex9, so 'A' becomes "41", and clears the boxes past the text's end. The
      /// text box's MaxLength of 10 matches the ten boxes. UpdateSearchText then writes the boxes
      /// back and refreshes the decoder's pattern.
      /// </summary>
      private void searchText_TextChanged (object sender, System.EventArgs e)
      {
         if(searchText.Text.Length > 0)
         {
            hex0.Text = ((byte) searchText.Text[0]).ToString("X2");
         }
         else
         {
            hex0.Text = "";
         }
         if(searchText.Text.Length > 1)
         {
            hex1.Text = ((byte) searchText.Text[1]).ToString("X2");
         }
         else
         {
            hex1.Text = "";
         }
         if(searchText.Text.Length > 2)
         {
            hex2.Text = ((byte) searchText.Text[2]).ToString("X2");
         }
         else
         {
            hex2.Text = "";
         }
         if(searchText.Text.Length > 3)
         {
            hex3.Text = ((byte) searchText.Text[3]).ToString("X2");
         }
         else
         {
            hex3.Text = "";
         }
         if(searchText.Text.Length > 4)
         {
            hex4.Text = ((byte) searchText.Text[4]).ToString("X2");
         }
         else
         {
            hex4.Text = "";
         }
         if(searchText.Text.Length > 5)
         {
            hex5.Text = ((byte) searchText.Text[5]).ToString("X2");
         }
         else
         {
            hex5.Text = "";
         }
         if(searchText.Text.Length > 6)
         {
            hex6.Text = ((byte) searchText.Text[6]).ToString("X2");
         }
         else
         {
            hex6.Text = "";
         }
         if(searchText.Text.Length > 7)
         {
            hex7.Text = ((byte) searchText.Text[7]).ToString("X2");
         }
         else
         {
            hex7.Text = "";
         }
         if(searchText.Text.Length > 8)
         {
            hex8.Text = ((byte) searchText.Text[8]).ToString("X2");
         }
         else
         {
            hex8.Text = "";
         }
         if(searchText.Text.Length > 9)
         {
            hex9.Text = ((byte) searchText.Text[9]).ToString("X2");
         }
         else
         {
            hex9.Text = "";
         }
         UpdateSearchText();
      }

      /// <summary>
      /// Each hex box rebuilds the filter text and pattern when it loses focus. The event is never
      /// cancelled, so focus always moves on.
      /// </summary>
      private void hex0_Validating(object sender, System.ComponentModel.CancelEventArgs e)
      {
         UpdateSearchText();
      }

      private void hex1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
      {
         UpdateSearchText();
      }

      private void hex2_Validating(object sender, System.ComponentModel.CancelEventArgs e)
      {
         UpdateSearchText();
      }

      private void hex3_Validating(object sender, System.ComponentModel.CancelEventArgs e)
      {
         UpdateSearchText();
      }

      private void hex4_Validating(object sender, System.ComponentModel.CancelEventArgs e)
      {
         UpdateSearchText();
      }

      private void hex5_Validating(object sender, System.ComponentModel.CancelEventArgs e)
      {
         UpdateSearchText();
      }

      private void hex6_Validating(object sender, System.ComponentModel.CancelEventArgs e)
      {
         UpdateSearchText();
      }

      private void hex7_Validating(object sender, System.ComponentModel.CancelEventArgs e)
      {
         UpdateSearchText();
      }

      private void hex8_Validating(object sender, System.ComponentModel.CancelEventArgs e)
      {
         UpdateSearchText();
      }

      private void hex9_Validating(object sender, System.ComponentModel.CancelEventArgs e)
      {
         UpdateSearchText();
      }

      /// <summary>
      /// Reads each non-empty hex box as a hex number, 0 to FF for two digits, and writes that
      /// character into the filter text at the box's position. It then copies the boxes into the
      /// decoder's pattern. Empty boxes leave the matching character of the text as it is.
      /// </summary>
      private void UpdateSearchText()
      {
         char ch;

         try
         {
            if(hex0.Text.Length > 0)
            {
               // For example, "41" parses to 65 and is written as 'A'.
               ch = (char) int.Parse(hex0.Text,System.Globalization.NumberStyles.AllowHexSpecifier);
               SetSearchCharacter(0, ch);
            }
            if(hex1.Text.Length > 0)
            {
               ch = (char) int.Parse(hex1.Text,System.Globalization.NumberStyles.AllowHexSpecifier);
               SetSearchCharacter(1, ch);
            }
            if(hex2.Text.Length > 0)
            {
               ch = (char) int.Parse(hex2.Text,System.Globalization.NumberStyles.AllowHexSpecifier);
               SetSearchCharacter(2, ch);
            }
            if(hex3.Text.Length > 0)
            {
               ch = (char) int.Parse(hex3.Text,System.Globalization.NumberStyles.AllowHexSpecifier);
               SetSearchCharacter(3, ch);
            }
            if(hex4.Text.Length > 0)
            {
               ch = (char) int.Parse(hex4.Text,System.Globalization.NumberStyles.AllowHexSpecifier);
               SetSearchCharacter(4, ch);
            }
            if(hex5.Text.Length > 0)
            {
               ch = (char) int.Parse(hex5.Text,System.Globalization.NumberStyles.AllowHexSpecifier);
               SetSearchCharacter(5, ch);
            }
            if(hex6.Text.Length > 0)
            {
               ch = (char) int.Parse(hex6.Text,System.Globalization.NumberStyles.AllowHexSpecifier);
               SetSearchCharacter(6, ch);
            }
            if(hex7.Text.Length > 0)
            {
               ch = (char) int.Parse(hex7.Text,System.Globalization.NumberStyles.AllowHexSpecifier);
               SetSearchCharacter(7, ch);
            }
            if(hex8.Text.Length > 0)
            {
               ch = (char) int.Parse(hex8.Text,System.Globalization.NumberStyles.AllowHexSpecifier);
               SetSearchCharacter(8, ch);
            }
            if(hex9.Text.Length > 0)
            {
               ch = (char) int.Parse(hex9.Text,System.Globalization.NumberStyles.AllowHexSpecifier);
               SetSearchCharacter(9, ch);
            }

            // Reached only when every non-empty box parsed. Characters from boxes before a bad one
            // are already written by then.
            UpdateFilterBytes();
         }
         catch(FormatException)
         {
            // not a hex byte: the boxes are set again from the search text
            searchText_TextChanged(searchText, EventArgs.Empty);
         }
      }

      // puts ch at index of the search text, padding with spaces a text that ends before it
      private void SetSearchCharacter(int index, char ch)
      {
         // PadRight fills a short text with spaces so index is in range. For example, text "ab"
         // with index 4 becomes "ab   ", and the result is "ab  " plus ch, five characters long. A
         // longer text just has its character at index replaced.
         string text = searchText.Text.PadRight(index + 1);
         searchText.Text = text.Substring(0, index) + ch + text.Substring(index + 1);
      }

      /// <summary>
      /// Copies the hex boxes into the decoder's PatternBytes, each at its own index, and sets
      /// PatternLength to one more than the index of the last non-empty box. A blank box before
      /// that last one leaves its PatternBytes slot unchanged; for example, filled boxes 0 and 3
      /// give length 4.
      /// </summary>
      private void UpdateFilterBytes()
      {
         // Reset first, so all-empty boxes give a zero-length pattern.
         protocols.PatternLength = 0;
         if(hex0.Text.Length > 0)
         {
            protocols.PatternBytes[0] =
               (byte) int.Parse(hex0.Text,System.Globalization.NumberStyles.AllowHexSpecifier);
            protocols.PatternLength = 1;
         }
         if(hex1.Text.Length > 0)
         {
            protocols.PatternBytes[1] =
               (byte) int.Parse(hex1.Text,System.Globalization.NumberStyles.AllowHexSpecifier);
            protocols.PatternLength = 2;
         }
         if(hex2.Text.Length > 0)
         {
            protocols.PatternBytes[2] =
               (byte) int.Parse(hex2.Text,System.Globalization.NumberStyles.AllowHexSpecifier);
            protocols.PatternLength = 3;
         }
         if(hex3.Text.Length > 0)
         {
            protocols.PatternBytes[3] =
               (byte) int.Parse(hex3.Text,System.Globalization.NumberStyles.AllowHexSpecifier);
            protocols.PatternLength = 4;
         }
         if(hex4.Text.Length > 0)
         {
            protocols.PatternBytes[4] =
               (byte) int.Parse(hex4.Text,System.Globalization.NumberStyles.AllowHexSpecifier);
            protocols.PatternLength = 5;
         }
         if(hex5.Text.Length > 0)
         {
            protocols.PatternBytes[5] =
               (byte) int.Parse(hex5.Text,System.Globalization.NumberStyles.AllowHexSpecifier);
            protocols.PatternLength = 6;
         }
         if(hex6.Text.Length > 0)
         {
            protocols.PatternBytes[6] =
               (byte) int.Parse(hex6.Text,System.Globalization.NumberStyles.AllowHexSpecifier);
            protocols.PatternLength = 7;
         }
         if(hex7.Text.Length > 0)
         {
            protocols.PatternBytes[7] =
               (byte) int.Parse(hex7.Text,System.Globalization.NumberStyles.AllowHexSpecifier);
            protocols.PatternLength = 8;
         }
         if(hex8.Text.Length > 0)
         {
            protocols.PatternBytes[8] =
               (byte) int.Parse(hex8.Text,System.Globalization.NumberStyles.AllowHexSpecifier);
            protocols.PatternLength = 9;
         }
         if(hex9.Text.Length > 0)
         {
            protocols.PatternBytes[9] =
               (byte) int.Parse(hex9.Text,System.Globalization.NumberStyles.AllowHexSpecifier);
            protocols.PatternLength = 10;
         }
      }
   }

}
