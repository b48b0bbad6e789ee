/*
 * Windows Forms control that copies the packet decoder's binary protocol database into four
 * DataTables for browsing, and runs maintenance actions on the .db1 files. AssignDatabase must be
 * called first with the PacketDecoder, because the handlers read and write through m_datapage and
 * the protocol tree gets its data from the same decoder. The refresh button scans fixed slot
 * ranges of the protocol, record, field and coding stores and fills one grid per table. The
 * DataBase tab zero-fills the stores, backs them up to dbu directories, restores them, and
 * round-trips the whole database through a comma-separated text file. Unload writes a P line per
 * protocol followed by M and S lines for its record fields and nested sub-records; Reload and Load
 * parse those lines with nextitem, lastpart and lastpart2 and write each entry straight back
 * through the decoder types.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Text;
using DBS;
using PacketFilter;
using System.Drawing.Printing;
using printer;






namespace datatables
{
    public partial class DataTablesControl : System.Windows.Forms.UserControl
    {
        private Button updateprotocols;
		private TabControl tabControl2;
		private TabPage tabPage6;
        private DataGrid dataGrid1;
		private TabPage tabPage7;
        private DataGrid dataGrid2;
		private TabPage tabPage8;
        private DataGrid dataGrid3;
		private TabPage tabPage9;
        private DataGrid dataGrid4;
		private TabPage tabPage3;
        private Button get_matches;
        private RichTextBox match_list_box;
		/// <summary>
		/// Sixth page added to tabControl2, so its index is 5, the value
		/// tabControl2_SelectedIndexChanged tests before listing database files and backups.
		/// </summary>
		private TabPage tabPage10;
        private Panel panel7;
        private Label label69;
        private Button reloaddatabase;
        private Label label68;
        private Label label67;
        private Label label66;
        private Label label65;
        private Panel panel5;
        private Label label16;
        private Label label15;
        private Label label14;
        private TextBox protocollength;
        private Button cleardatabase;
        private Button clearcodes;
        private TextBox codingslength;
        private TextBox fieldslength;
        private TextBox recordslength;
        private Label label18;
        private Label label17;
        private Panel panel6;
        /// <summary>
        /// Filled with the *.db1 paths of the working directory each time the DataBase tab is
        /// shown; backup_Click and restore_Click copy exactly the files listed here, so the tab
        /// must have been shown before either runs.
        /// </summary>
        private ListBox databasefiles;
        /// <summary>
        /// Lists dbu* backup directories of the working directory; backup_Click appends each new
        /// one and restore_Click reads the selected entry.
        /// </summary>
        private ListBox backups;
        private Label label64;
        private Label label63;
        private TextBox currentdirectory;
        private Label label62;
        private Label label61;
        private Button restore;
        private Button backup;
        /// <summary>
        /// Public holder of the protocols, records, codings and fields tables, with an en-US locale
        /// set in InitializeComponent.
        /// </summary>
        public DataSet AppDataSet;
        /// <summary>
        /// One row per protocol slot with a non-empty name, cleared and rebuilt by
        /// updatethedatabase_Click; storetext reads its rows for printing.
        /// </summary>
        private DataTable protocols;
        private DataColumn protocolname;
        private DataColumn protocoldescription;
        private DataColumn mainrecord;
        private DataColumn protocolnumber;
        private DataColumn parent1;
        private DataColumn parent2;
        private DataColumn parent3;
        private DataColumn p1pnumber;
        /// <summary>
        /// field1 to field15 are typed int and field16 to field30 are untyped; each holds one entry
        /// of the record's field offsets.
        /// </summary>
        private DataTable records;
        private DataColumn recordname;
        private DataColumn recorddescription;
        private DataColumn field1;
        private DataColumn field2;
        private DataColumn field3;
        private DataColumn field4;
        private DataColumn field5;
        private DataColumn field6;
        private DataColumn field7;
        private DataColumn field8;
        private DataColumn field9;
        private DataColumn field10;
        private DataColumn field11;
        private DataColumn field12;
        private DataColumn field13;
        private DataColumn field14;
        private DataColumn field15;
        private DataColumn field16;
        private DataColumn field17;
        private DataColumn field18;
        private DataColumn field19;
        private DataColumn field20;
        private DataColumn field21;
        private DataColumn field22;
        private DataColumn field23;
        private DataColumn field24;
        private DataColumn field25;
        private DataColumn field26;
        private DataColumn field27;
        private DataColumn field28;
        private DataColumn field29;
        private DataColumn field30;
        private DataColumn recordnumber;
        /// <summary>
        /// Only codenumber and code0 to code9 receive values during refresh, so code10 and Column13
        /// to Column16 stay empty.
        /// </summary>
        private DataTable codings;
        private DataColumn codenumber;
        private DataColumn code0;
        private DataColumn code1;
        private DataColumn code2;
        private DataColumn code3;
        private DataColumn code4;
        private DataColumn code5;
        private DataColumn code6;
        private DataColumn code7;
        private DataColumn code8;
        private DataColumn code9;
        private DataColumn code10;
        private DataColumn Column13;
        private DataColumn Column14;
        private DataColumn Column15;
        private DataColumn Column16;
        private DataTable fields;
        private DataColumn fieldname;
        private DataColumn fielddescription;
        private DataColumn fieldtype;
        private DataColumn fieldaffect;
        private DataColumn length;
        private DataColumn count;
        private DataColumn fieldnumber;
        private DataColumn recordname1;
        private ContextMenu contextMenu2;
        private MenuItem menuItem3;
        private MenuItem menuItem4;
        private TextBox filename;
        private TextBox pathname;
        private Button unloaddatabase;
        private DataGridTableStyle dataGridTableStyle1;
        private DataGridTextBoxColumn dataGridTextBoxColumn1;
        private DataGridTextBoxColumn dataGridTextBoxColumn2;
        private DataGridTextBoxColumn dataGridTextBoxColumn3;
        private DataGridTextBoxColumn dataGridTextBoxColumn4;
        private DataGridTextBoxColumn dataGridTextBoxColumn5;
        private DataGridTextBoxColumn dataGridTextBoxColumn6;
        private DataGridTextBoxColumn dataGridTextBoxColumn7;
        private DataColumn p2pnumber;
        private DataColumn p3pnumber;
        private DataGridTextBoxColumn dataGridTextBoxColumn8;
        private DataGridTextBoxColumn dataGridTextBoxColumn9;
        private DataGridTextBoxColumn dataGridTextBoxColumn10;
        private Label label1;
        /// <summary>
        /// Read-only display of the decoder's NextFreeField, updated only by the refresh button.
        /// </summary>
        private TextBox nextfreedisplay;
        private DataColumn parent4;
        private DataColumn p4pnumber;
        private DataGridTextBoxColumn dataGridTextBoxColumn11;
        private DataGridTextBoxColumn dataGridTextBoxColumn12;
        private DataColumn fielddisplaytype;
        private DataColumn packetaffect;
		private DataGridTableStyle dataGridTableStyle3;
		private DataGridTextBoxColumn dataGridTextBoxColumn17;
        private DataGridTextBoxColumn dataGridTextBoxColumn18;
        private DataGridTextBoxColumn dataGridTextBoxColumn19;
        private DataGridTextBoxColumn dataGridTextBoxColumn20;
        private DataGridTextBoxColumn dataGridTextBoxColumn21;
        private DataGridTextBoxColumn dataGridTextBoxColumn22;
        private DataGridTextBoxColumn dataGridTextBoxColumn23;
        private DataGridTextBoxColumn dataGridTextBoxColumn24;
        private DataGridTextBoxColumn dataGridTextBoxColumn25;
        private DataColumn protocolflag;
        private DataGridTextBoxColumn dataGridTextBoxColumn26;
        private DataGridTextBoxColumn dataGridTextBoxColumn27;
        private DataColumn specchar;
        /// <summary>
        /// Protocol tree view: AssignDatabase hands it the decoder, the refresh button calls
        /// LoadTree, and get_matches calls BuildCheckedPaths on it.
        /// </summary>
        private protocoltree.ProtocolTreeControl packetFilter1;
        private DataColumn specchar2;
        private DataGridTextBoxColumn dataGridTextBoxColumn28;
        private DataColumn selfselectstring;
        private DataColumn selfselectstring2;
        private DataGridTextBoxColumn dataGridTextBoxColumn29;
        private DataGridTextBoxColumn dataGridTextBoxColumn30;
        private DataColumn fieldaffected;
        private DataColumn fieldaffected2;
        private DataGridTextBoxColumn dataGridTextBoxColumn31;
        private DataGridTextBoxColumn dataGridTextBoxColumn32;
        private Panel panel1;
        private Panel panel2;
        private SaveFileDialog filedialog;
        /// <summary>
        /// Created in the constructor and used by dataGridPrintPreview; printpreview below is a
        /// separate instance configured by the designer.
        /// </summary>
        private TextPrintPreviewDialog printer1;
        private TextPrintPreviewDialog printpreview;
        private Panel panel3;
        private Label label2;
        private Button Loadbutton;
        private Label label3;
		/// <summary>
		/// Enables the two clear buttons, which start disabled, so wiping files takes two clicks.
		/// </summary>
		private Button c_activate;
        private OpenFileDialog openFileDialog1;
        private Label label4;
        /// <summary>
        /// Decoder set by AssignDatabase and null until then; handlers that dereference it before
        /// that call throw NullReferenceException.
        /// </summary>
        private PacketDecoder m_datapage;
        /// <summary>
        /// Writes the print text into m_memorystream; storetext replaces both the stream and this
        /// writer on every call.
        /// </summary>
        private StreamWriter m_writer;
        /// <summary>
        /// Bound to the memory stream created at construction.
        /// </summary>
        private StreamReader m_reader;
        /// <summary>
        /// Open only while unloaddatabase_Click runs; printit and printit2 write the dump lines
        /// through it.
        /// </summary>
        private StreamWriter m_unloadwriter;
        private ProgressForm m_progressform;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Holds the text built by storetext and handed to the preview dialog.
        /// </summary>
        private MemoryStream m_memorystream = new MemoryStream();
        /// <summary>
        /// Scratch buffer for one P line; printit resets it by setting Length to 0 before each use.
        /// </summary>
        private StringBuilder m_work1 = new StringBuilder();
        /// <summary>
        /// Scratch buffer for one field line in printit2. Reuse across recursion is harmless
        /// because each call writes all its own lines before any recursive call clears the buffer.
        /// </summary>
        private StringBuilder m_work = new StringBuilder();

        /// <summary>
        /// Runs the designer setup, then binds the writer and reader to the shared memory stream
        /// and creates the preview dialog used by dataGridPrintPreview.
        /// </summary>
        public DataTablesControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            m_writer = new System.IO.StreamWriter(m_memorystream);
            m_reader = new System.IO.StreamReader(m_memorystream);
            Button printbutton = new Button();
            printbutton.Text = "Page Setup";
            printer1 = new TextPrintPreviewDialog();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DataTablesControl));
			this.updateprotocols = new System.Windows.Forms.Button();
			this.tabControl2 = new System.Windows.Forms.TabControl();
			this.tabPage6 = new System.Windows.Forms.TabPage();
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.contextMenu2 = new System.Windows.Forms.ContextMenu();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.protocols = new System.Data.DataTable();
			this.protocolname = new System.Data.DataColumn();
			this.protocoldescription = new System.Data.DataColumn();
			this.mainrecord = new System.Data.DataColumn();
			this.protocolnumber = new System.Data.DataColumn();
			this.parent1 = new System.Data.DataColumn();
			this.parent2 = new System.Data.DataColumn();
			this.parent3 = new System.Data.DataColumn();
			this.p1pnumber = new System.Data.DataColumn();
			this.p2pnumber = new System.Data.DataColumn();
			this.p3pnumber = new System.Data.DataColumn();
			this.parent4 = new System.Data.DataColumn();
			this.p4pnumber = new System.Data.DataColumn();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn3 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn4 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn5 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn8 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn6 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn9 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn7 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn10 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn11 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn12 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.tabPage9 = new System.Windows.Forms.TabPage();
			this.dataGrid4 = new System.Windows.Forms.DataGrid();
			this.codings = new System.Data.DataTable();
			this.codenumber = new System.Data.DataColumn();
			this.code0 = new System.Data.DataColumn();
			this.code1 = new System.Data.DataColumn();
			this.code2 = new System.Data.DataColumn();
			this.code3 = new System.Data.DataColumn();
			this.code4 = new System.Data.DataColumn();
			this.code5 = new System.Data.DataColumn();
			this.code6 = new System.Data.DataColumn();
			this.code7 = new System.Data.DataColumn();
			this.code8 = new System.Data.DataColumn();
			this.code9 = new System.Data.DataColumn();
			this.code10 = new System.Data.DataColumn();
			this.Column13 = new System.Data.DataColumn();
			this.Column14 = new System.Data.DataColumn();
			this.Column15 = new System.Data.DataColumn();
			this.Column16 = new System.Data.DataColumn();
			this.tabPage7 = new System.Windows.Forms.TabPage();
			this.dataGrid2 = new System.Windows.Forms.DataGrid();
			this.records = new System.Data.DataTable();
			this.recordname = new System.Data.DataColumn();
			this.recorddescription = new System.Data.DataColumn();
			this.field1 = new System.Data.DataColumn();
			this.field2 = new System.Data.DataColumn();
			this.field3 = new System.Data.DataColumn();
			this.field4 = new System.Data.DataColumn();
			this.field5 = new System.Data.DataColumn();
			this.field6 = new System.Data.DataColumn();
			this.field7 = new System.Data.DataColumn();
			this.field8 = new System.Data.DataColumn();
			this.field9 = new System.Data.DataColumn();
			this.field10 = new System.Data.DataColumn();
			this.field11 = new System.Data.DataColumn();
			this.field12 = new System.Data.DataColumn();
			this.field13 = new System.Data.DataColumn();
			this.field14 = new System.Data.DataColumn();
			this.field15 = new System.Data.DataColumn();
			this.field16 = new System.Data.DataColumn();
			this.field17 = new System.Data.DataColumn();
			this.field18 = new System.Data.DataColumn();
			this.field19 = new System.Data.DataColumn();
			this.field20 = new System.Data.DataColumn();
			this.field21 = new System.Data.DataColumn();
			this.field22 = new System.Data.DataColumn();
			this.field23 = new System.Data.DataColumn();
			this.field24 = new System.Data.DataColumn();
			this.field25 = new System.Data.DataColumn();
			this.field26 = new System.Data.DataColumn();
			this.field27 = new System.Data.DataColumn();
			this.field28 = new System.Data.DataColumn();
			this.field29 = new System.Data.DataColumn();
			this.field30 = new System.Data.DataColumn();
			this.recordnumber = new System.Data.DataColumn();
			this.tabPage8 = new System.Windows.Forms.TabPage();
			this.dataGrid3 = new System.Windows.Forms.DataGrid();
			this.fields = new System.Data.DataTable();
			this.fieldname = new System.Data.DataColumn();
			this.fielddescription = new System.Data.DataColumn();
			this.fieldtype = new System.Data.DataColumn();
			this.fieldaffect = new System.Data.DataColumn();
			this.length = new System.Data.DataColumn();
			this.count = new System.Data.DataColumn();
			this.fieldnumber = new System.Data.DataColumn();
			this.recordname1 = new System.Data.DataColumn();
			this.fielddisplaytype = new System.Data.DataColumn();
			this.packetaffect = new System.Data.DataColumn();
			this.protocolflag = new System.Data.DataColumn();
			this.specchar = new System.Data.DataColumn();
			this.specchar2 = new System.Data.DataColumn();
			this.selfselectstring = new System.Data.DataColumn();
			this.selfselectstring2 = new System.Data.DataColumn();
			this.fieldaffected = new System.Data.DataColumn();
			this.fieldaffected2 = new System.Data.DataColumn();
			this.dataGridTableStyle3 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn17 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn18 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn19 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn20 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn21 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn22 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn23 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn24 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn25 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn26 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn27 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn28 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn29 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn30 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn31 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn32 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.packetFilter1 = new protocoltree.ProtocolTreeControl();
			this.panel2 = new System.Windows.Forms.Panel();
			this.match_list_box = new System.Windows.Forms.RichTextBox();
			this.get_matches = new System.Windows.Forms.Button();
			this.tabPage10 = new System.Windows.Forms.TabPage();
			this.panel3 = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.Loadbutton = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.panel7 = new System.Windows.Forms.Panel();
			this.label69 = new System.Windows.Forms.Label();
			this.reloaddatabase = new System.Windows.Forms.Button();
			this.unloaddatabase = new System.Windows.Forms.Button();
			this.filename = new System.Windows.Forms.TextBox();
			this.pathname = new System.Windows.Forms.TextBox();
			this.label68 = new System.Windows.Forms.Label();
			this.label67 = new System.Windows.Forms.Label();
			this.label66 = new System.Windows.Forms.Label();
			this.label65 = new System.Windows.Forms.Label();
			this.panel5 = new System.Windows.Forms.Panel();
			this.c_activate = new System.Windows.Forms.Button();
			this.label16 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.protocollength = new System.Windows.Forms.TextBox();
			this.cleardatabase = new System.Windows.Forms.Button();
			this.clearcodes = new System.Windows.Forms.Button();
			this.codingslength = new System.Windows.Forms.TextBox();
			this.fieldslength = new System.Windows.Forms.TextBox();
			this.recordslength = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.panel6 = new System.Windows.Forms.Panel();
			this.databasefiles = new System.Windows.Forms.ListBox();
			this.backups = new System.Windows.Forms.ListBox();
			this.label64 = new System.Windows.Forms.Label();
			this.label63 = new System.Windows.Forms.Label();
			this.currentdirectory = new System.Windows.Forms.TextBox();
			this.label62 = new System.Windows.Forms.Label();
			this.label61 = new System.Windows.Forms.Label();
			this.restore = new System.Windows.Forms.Button();
			this.backup = new System.Windows.Forms.Button();
			this.AppDataSet = new System.Data.DataSet();
			this.label1 = new System.Windows.Forms.Label();
			this.nextfreedisplay = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.filedialog = new System.Windows.Forms.SaveFileDialog();
			this.printpreview = new printer.TextPrintPreviewDialog();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.label4 = new System.Windows.Forms.Label();
			this.tabControl2.SuspendLayout();
			this.tabPage6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.protocols)).BeginInit();
			this.tabPage9.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.codings)).BeginInit();
			this.tabPage7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.records)).BeginInit();
			this.tabPage8.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fields)).BeginInit();
			this.tabPage3.SuspendLayout();
			this.panel2.SuspendLayout();
			this.tabPage10.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel7.SuspendLayout();
			this.panel5.SuspendLayout();
			this.panel6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.AppDataSet)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// updateprotocols
			// 
			this.updateprotocols.Location = new System.Drawing.Point(32, 0);
			this.updateprotocols.Name = "updateprotocols";
			this.updateprotocols.Size = new System.Drawing.Size(112, 32);
			this.updateprotocols.TabIndex = 2;
			this.updateprotocols.Text = "Update database Display";
			this.updateprotocols.Click += new System.EventHandler(this.updatethedatabase_Click);
			// 
			// tabControl2
			// 
			this.tabControl2.Controls.Add(this.tabPage6);
			this.tabControl2.Controls.Add(this.tabPage9);
			this.tabControl2.Controls.Add(this.tabPage7);
			this.tabControl2.Controls.Add(this.tabPage8);
			this.tabControl2.Controls.Add(this.tabPage3);
			this.tabControl2.Controls.Add(this.tabPage10);
			this.tabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl2.Location = new System.Drawing.Point(0, 32);
			this.tabControl2.Name = "tabControl2";
			this.tabControl2.SelectedIndex = 0;
			this.tabControl2.Size = new System.Drawing.Size(1240, 712);
			this.tabControl2.TabIndex = 0;
			this.tabControl2.SelectedIndexChanged += new System.EventHandler(this.tabControl2_SelectedIndexChanged);
			// 
			// tabPage6
			// 
			this.tabPage6.Controls.Add(this.dataGrid1);
			this.tabPage6.Location = new System.Drawing.Point(4, 22);
			this.tabPage6.Name = "tabPage6";
			this.tabPage6.Size = new System.Drawing.Size(1232, 686);
			this.tabPage6.TabIndex = 0;
			this.tabPage6.Text = "Protocols";
			// 
			// dataGrid1
			// 
			this.dataGrid1.CaptionText = "Protocols";
			this.dataGrid1.ContextMenu = this.contextMenu2;
			this.dataGrid1.DataMember = "";
			this.dataGrid1.DataSource = this.protocols;
			this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid1.Font = new System.Drawing.Font("Lucida Console", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.Location = new System.Drawing.Point(0, 0);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.Size = new System.Drawing.Size(1232, 686);
			this.dataGrid1.TabIndex = 1;
			this.dataGrid1.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																								  this.dataGridTableStyle1});
			// 
			// contextMenu2
			// 
			this.contextMenu2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItem3,
																						 this.menuItem4});
			this.contextMenu2.Popup += new System.EventHandler(this.contextMenu2_Popup);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 0;
			this.menuItem3.Text = "Print Preview";
			this.menuItem3.Click += new System.EventHandler(this.dataGridPrintPreview);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 1;
			this.menuItem4.Text = "Font";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// protocols
			// 
			this.protocols.Columns.AddRange(new System.Data.DataColumn[] {
																			 this.protocolname,
																			 this.protocoldescription,
																			 this.mainrecord,
																			 this.protocolnumber,
																			 this.parent1,
																			 this.parent2,
																			 this.parent3,
																			 this.p1pnumber,
																			 this.p2pnumber,
																			 this.p3pnumber,
																			 this.parent4,
																			 this.p4pnumber});
			this.protocols.TableName = "protocols";
			// 
			// protocolname
			// 
			this.protocolname.ColumnName = "protocolname";
			// 
			// protocoldescription
			// 
			this.protocoldescription.ColumnName = "protocoldescription";
			// 
			// mainrecord
			// 
			this.mainrecord.ColumnName = "mainrecord";
			// 
			// protocolnumber
			// 
			this.protocolnumber.ColumnName = "protocolnumber";
			this.protocolnumber.DataType = typeof(int);
			// 
			// parent1
			// 
			this.parent1.ColumnName = "parent1";
			// 
			// parent2
			// 
			this.parent2.ColumnName = "parent2";
			// 
			// parent3
			// 
			this.parent3.ColumnName = "parent3";
			// 
			// p1pnumber
			// 
			this.p1pnumber.ColumnName = "p1pnumber";
			// 
			// p2pnumber
			// 
			this.p2pnumber.ColumnName = "p2pnumber";
			// 
			// p3pnumber
			// 
			this.p3pnumber.ColumnName = "p3pnumber";
			// 
			// parent4
			// 
			this.parent4.ColumnName = "parent4";
			// 
			// p4pnumber
			// 
			this.p4pnumber.ColumnName = "p4pnumber";
			// 
			// dataGridTableStyle1
			// 
			this.dataGridTableStyle1.DataGrid = this.dataGrid1;
			this.dataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																												  this.dataGridTextBoxColumn1,
																												  this.dataGridTextBoxColumn2,
																												  this.dataGridTextBoxColumn3,
																												  this.dataGridTextBoxColumn4,
																												  this.dataGridTextBoxColumn5,
																												  this.dataGridTextBoxColumn8,
																												  this.dataGridTextBoxColumn6,
																												  this.dataGridTextBoxColumn9,
																												  this.dataGridTextBoxColumn7,
																												  this.dataGridTextBoxColumn10,
																												  this.dataGridTextBoxColumn11,
																												  this.dataGridTextBoxColumn12});
			this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle1.MappingName = "protocols";
			// 
			// dataGridTextBoxColumn1
			// 
			this.dataGridTextBoxColumn1.Format = "";
			this.dataGridTextBoxColumn1.FormatInfo = null;
			this.dataGridTextBoxColumn1.HeaderText = "Name";
			this.dataGridTextBoxColumn1.MappingName = "protocolname";
			this.dataGridTextBoxColumn1.Width = 120;
			// 
			// dataGridTextBoxColumn2
			// 
			this.dataGridTextBoxColumn2.Format = "";
			this.dataGridTextBoxColumn2.FormatInfo = null;
			this.dataGridTextBoxColumn2.HeaderText = "Description";
			this.dataGridTextBoxColumn2.MappingName = "protocoldescription";
			this.dataGridTextBoxColumn2.Width = 250;
			// 
			// dataGridTextBoxColumn3
			// 
			this.dataGridTextBoxColumn3.Format = "";
			this.dataGridTextBoxColumn3.FormatInfo = null;
			this.dataGridTextBoxColumn3.HeaderText = "Record";
			this.dataGridTextBoxColumn3.MappingName = "mainrecord";
			this.dataGridTextBoxColumn3.Width = 75;
			// 
			// dataGridTextBoxColumn4
			// 
			this.dataGridTextBoxColumn4.Format = "";
			this.dataGridTextBoxColumn4.FormatInfo = null;
			this.dataGridTextBoxColumn4.HeaderText = "Hash";
			this.dataGridTextBoxColumn4.MappingName = "protocolnumber";
			this.dataGridTextBoxColumn4.Width = 75;
			// 
			// dataGridTextBoxColumn5
			// 
			this.dataGridTextBoxColumn5.Format = "";
			this.dataGridTextBoxColumn5.FormatInfo = null;
			this.dataGridTextBoxColumn5.HeaderText = "Parent 1";
			this.dataGridTextBoxColumn5.MappingName = "parent1";
			this.dataGridTextBoxColumn5.Width = 75;
			// 
			// dataGridTextBoxColumn8
			// 
			this.dataGridTextBoxColumn8.Format = "";
			this.dataGridTextBoxColumn8.FormatInfo = null;
			this.dataGridTextBoxColumn8.HeaderText = "Number";
			this.dataGridTextBoxColumn8.MappingName = "p1pnumber";
			this.dataGridTextBoxColumn8.Width = 75;
			// 
			// dataGridTextBoxColumn6
			// 
			this.dataGridTextBoxColumn6.Format = "";
			this.dataGridTextBoxColumn6.FormatInfo = null;
			this.dataGridTextBoxColumn6.HeaderText = "Parent 2";
			this.dataGridTextBoxColumn6.MappingName = "parent2";
			this.dataGridTextBoxColumn6.Width = 75;
			// 
			// dataGridTextBoxColumn9
			// 
			this.dataGridTextBoxColumn9.Format = "";
			this.dataGridTextBoxColumn9.FormatInfo = null;
			this.dataGridTextBoxColumn9.HeaderText = "Number";
			this.dataGridTextBoxColumn9.MappingName = "p2pnumber";
			this.dataGridTextBoxColumn9.Width = 75;
			// 
			// dataGridTextBoxColumn7
			// 
			this.dataGridTextBoxColumn7.Format = "";
			this.dataGridTextBoxColumn7.FormatInfo = null;
			this.dataGridTextBoxColumn7.HeaderText = "Parent 3";
			this.dataGridTextBoxColumn7.MappingName = "parent3";
			this.dataGridTextBoxColumn7.Width = 75;
			// 
			// dataGridTextBoxColumn10
			// 
			this.dataGridTextBoxColumn10.Format = "";
			this.dataGridTextBoxColumn10.FormatInfo = null;
			this.dataGridTextBoxColumn10.HeaderText = "Number";
			this.dataGridTextBoxColumn10.MappingName = "p3pnumber";
			this.dataGridTextBoxColumn10.Width = 75;
			// 
			// dataGridTextBoxColumn11
			// 
			this.dataGridTextBoxColumn11.Format = "";
			this.dataGridTextBoxColumn11.FormatInfo = null;
			this.dataGridTextBoxColumn11.HeaderText = "Parent";
			this.dataGridTextBoxColumn11.MappingName = "parent4";
			this.dataGridTextBoxColumn11.Width = 75;
			// 
			// dataGridTextBoxColumn12
			// 
			this.dataGridTextBoxColumn12.Format = "";
			this.dataGridTextBoxColumn12.FormatInfo = null;
			this.dataGridTextBoxColumn12.HeaderText = "Number";
			this.dataGridTextBoxColumn12.MappingName = "p4pnumber";
			this.dataGridTextBoxColumn12.Width = 75;
			// 
			// tabPage9
			// 
			this.tabPage9.Controls.Add(this.dataGrid4);
			this.tabPage9.Location = new System.Drawing.Point(4, 22);
			this.tabPage9.Name = "tabPage9";
			this.tabPage9.Size = new System.Drawing.Size(1232, 686);
			this.tabPage9.TabIndex = 3;
			this.tabPage9.Text = "Codes";
			this.tabPage9.Visible = false;
			// 
			// dataGrid4
			// 
			this.dataGrid4.DataMember = "";
			this.dataGrid4.DataSource = this.codings;
			this.dataGrid4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid4.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid4.Location = new System.Drawing.Point(0, 0);
			this.dataGrid4.Name = "dataGrid4";
			this.dataGrid4.Size = new System.Drawing.Size(1232, 686);
			this.dataGrid4.TabIndex = 1;
			// 
			// codings
			// 
			this.codings.Columns.AddRange(new System.Data.DataColumn[] {
																		   this.codenumber,
																		   this.code0,
																		   this.code1,
																		   this.code2,
																		   this.code3,
																		   this.code4,
																		   this.code5,
																		   this.code6,
																		   this.code7,
																		   this.code8,
																		   this.code9,
																		   this.code10,
																		   this.Column13,
																		   this.Column14,
																		   this.Column15,
																		   this.Column16});
			this.codings.TableName = "codings";
			// 
			// codenumber
			// 
			this.codenumber.ColumnName = "codenumber";
			this.codenumber.DataType = typeof(int);
			// 
			// code0
			// 
			this.code0.ColumnName = "code0";
			// 
			// code1
			// 
			this.code1.ColumnName = "code1";
			// 
			// code2
			// 
			this.code2.ColumnName = "code2";
			// 
			// code3
			// 
			this.code3.ColumnName = "code3";
			// 
			// code4
			// 
			this.code4.ColumnName = "code4";
			// 
			// code5
			// 
			this.code5.ColumnName = "code5";
			// 
			// code6
			// 
			this.code6.ColumnName = "code6";
			// 
			// code7
			// 
			this.code7.ColumnName = "code7";
			// 
			// code8
			// 
			this.code8.ColumnName = "code8";
			// 
			// code9
			// 
			this.code9.ColumnName = "code9";
			// 
			// code10
			// 
			this.code10.ColumnName = "code10";
			// 
			// Column13
			// 
			this.Column13.ColumnName = "Column13";
			// 
			// Column14
			// 
			this.Column14.ColumnName = "Column14";
			// 
			// Column15
			// 
			this.Column15.ColumnName = "Column15";
			// 
			// Column16
			// 
			this.Column16.ColumnName = "Column16";
			// 
			// tabPage7
			// 
			this.tabPage7.Controls.Add(this.dataGrid2);
			this.tabPage7.Location = new System.Drawing.Point(4, 22);
			this.tabPage7.Name = "tabPage7";
			this.tabPage7.Size = new System.Drawing.Size(1232, 686);
			this.tabPage7.TabIndex = 1;
			this.tabPage7.Text = "Records";
			this.tabPage7.Visible = false;
			// 
			// dataGrid2
			// 
			this.dataGrid2.CaptionText = "Records";
			this.dataGrid2.ContextMenu = this.contextMenu2;
			this.dataGrid2.DataMember = "";
			this.dataGrid2.DataSource = this.records;
			this.dataGrid2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid2.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid2.Location = new System.Drawing.Point(0, 0);
			this.dataGrid2.Name = "dataGrid2";
			this.dataGrid2.Size = new System.Drawing.Size(1232, 686);
			this.dataGrid2.TabIndex = 1;
			// 
			// records
			// 
			this.records.Columns.AddRange(new System.Data.DataColumn[] {
																		   this.recordname,
																		   this.recorddescription,
																		   this.field1,
																		   this.field2,
																		   this.field3,
																		   this.field4,
																		   this.field5,
																		   this.field6,
																		   this.field7,
																		   this.field8,
																		   this.field9,
																		   this.field10,
																		   this.field11,
																		   this.field12,
																		   this.field13,
																		   this.field14,
																		   this.field15,
																		   this.field16,
																		   this.field17,
																		   this.field18,
																		   this.field19,
																		   this.field20,
																		   this.field21,
																		   this.field22,
																		   this.field23,
																		   this.field24,
																		   this.field25,
																		   this.field26,
																		   this.field27,
																		   this.field28,
																		   this.field29,
																		   this.field30,
																		   this.recordnumber});
			this.records.TableName = "records";
			// 
			// recordname
			// 
			this.recordname.ColumnName = "recordname";
			// 
			// recorddescription
			// 
			this.recorddescription.ColumnName = "recorddescription";
			// 
			// field1
			// 
			this.field1.ColumnName = "field1";
			this.field1.DataType = typeof(int);
			// 
			// field2
			// 
			this.field2.ColumnName = "field2";
			this.field2.DataType = typeof(int);
			// 
			// field3
			// 
			this.field3.ColumnName = "field3";
			this.field3.DataType = typeof(int);
			// 
			// field4
			// 
			this.field4.ColumnName = "field4";
			this.field4.DataType = typeof(int);
			// 
			// field5
			// 
			this.field5.ColumnName = "field5";
			this.field5.DataType = typeof(int);
			// 
			// field6
			// 
			this.field6.ColumnName = "field6";
			this.field6.DataType = typeof(int);
			// 
			// field7
			// 
			this.field7.ColumnName = "field7";
			this.field7.DataType = typeof(int);
			// 
			// field8
			// 
			this.field8.ColumnName = "field8";
			this.field8.DataType = typeof(int);
			// 
			// field9
			// 
			this.field9.ColumnName = "field9";
			this.field9.DataType = typeof(int);
			// 
			// field10
			// 
			this.field10.ColumnName = "field10";
			this.field10.DataType = typeof(int);
			// 
			// field11
			// 
			this.field11.ColumnName = "field11";
			this.field11.DataType = typeof(int);
			// 
			// field12
			// 
			this.field12.ColumnName = "field12";
			this.field12.DataType = typeof(int);
			// 
			// field13
			// 
			this.field13.ColumnName = "field13";
			this.field13.DataType = typeof(int);
			// 
			// field14
			// 
			this.field14.ColumnName = "field14";
			this.field14.DataType = typeof(int);
			// 
			// field15
			// 
			this.field15.ColumnName = "field15";
			this.field15.DataType = typeof(int);
			// 
			// field16
			// 
			this.field16.ColumnName = "field16";
			// 
			// field17
			// 
			this.field17.ColumnName = "field17";
			// 
			// field18
			// 
			this.field18.ColumnName = "field18";
			// 
			// field19
			// 
			this.field19.ColumnName = "field19";
			// 
			// field20
			// 
			this.field20.ColumnName = "field20";
			// 
			// field21
			// 
			this.field21.ColumnName = "field21";
			// 
			// field22
			// 
			this.field22.ColumnName = "field22";
			// 
			// field23
			// 
			this.field23.ColumnName = "field23";
			// 
			// field24
			// 
			this.field24.ColumnName = "field24";
			// 
			// field25
			// 
			this.field25.ColumnName = "field25";
			// 
			// field26
			// 
			this.field26.ColumnName = "field26";
			// 
			// field27
			// 
			this.field27.ColumnName = "field27";
			// 
			// field28
			// 
			this.field28.ColumnName = "field28";
			// 
			// field29
			// 
			this.field29.ColumnName = "field29";
			// 
			// field30
			// 
			this.field30.ColumnName = "field30";
			// 
			// recordnumber
			// 
			this.recordnumber.ColumnName = "recordnumber";
			// 
			// tabPage8
			// 
			this.tabPage8.Controls.Add(this.dataGrid3);
			this.tabPage8.Location = new System.Drawing.Point(4, 22);
			this.tabPage8.Name = "tabPage8";
			this.tabPage8.Size = new System.Drawing.Size(1232, 686);
			this.tabPage8.TabIndex = 2;
			this.tabPage8.Text = "Fields";
			this.tabPage8.Visible = false;
			// 
			// dataGrid3
			// 
			this.dataGrid3.CaptionText = "Fields";
			this.dataGrid3.ContextMenu = this.contextMenu2;
			this.dataGrid3.DataMember = "";
			this.dataGrid3.DataSource = this.fields;
			this.dataGrid3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid3.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid3.Location = new System.Drawing.Point(0, 0);
			this.dataGrid3.Name = "dataGrid3";
			this.dataGrid3.Size = new System.Drawing.Size(1232, 686);
			this.dataGrid3.TabIndex = 1;
			this.dataGrid3.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																								  this.dataGridTableStyle3});
			// 
			// fields
			// 
			this.fields.Columns.AddRange(new System.Data.DataColumn[] {
																		  this.fieldname,
																		  this.fielddescription,
																		  this.fieldtype,
																		  this.fieldaffect,
																		  this.length,
																		  this.count,
																		  this.fieldnumber,
																		  this.recordname1,
																		  this.fielddisplaytype,
																		  this.packetaffect,
																		  this.protocolflag,
																		  this.specchar,
																		  this.specchar2,
																		  this.selfselectstring,
																		  this.selfselectstring2,
																		  this.fieldaffected,
																		  this.fieldaffected2});
			this.fields.TableName = "fields";
			// 
			// fieldname
			// 
			this.fieldname.ColumnName = "fieldname";
			// 
			// fielddescription
			// 
			this.fielddescription.ColumnName = "fielddescription";
			// 
			// fieldtype
			// 
			this.fieldtype.ColumnName = "fieldtype";
			this.fieldtype.DataType = typeof(int);
			// 
			// fieldaffect
			// 
			this.fieldaffect.ColumnName = "fieldaffect";
			this.fieldaffect.DataType = typeof(int);
			// 
			// length
			// 
			this.length.ColumnName = "length";
			this.length.DataType = typeof(int);
			// 
			// count
			// 
			this.count.ColumnName = "count";
			this.count.DataType = typeof(int);
			// 
			// fieldnumber
			// 
			this.fieldnumber.ColumnName = "fieldnumber";
			this.fieldnumber.DataType = typeof(int);
			// 
			// recordname1
			// 
			this.recordname1.ColumnName = "recordname";
			// 
			// fielddisplaytype
			// 
			this.fielddisplaytype.ColumnName = "fielddisplaytype";
			// 
			// packetaffect
			// 
			this.packetaffect.ColumnName = "packetaffect";
			// 
			// protocolflag
			// 
			this.protocolflag.ColumnName = "protocolflag";
			// 
			// specchar
			// 
			this.specchar.ColumnName = "specchar";
			// 
			// specchar2
			// 
			this.specchar2.ColumnName = "specchar2";
			// 
			// selfselectstring
			// 
			this.selfselectstring.ColumnName = "selfselectstring";
			// 
			// selfselectstring2
			// 
			this.selfselectstring2.ColumnName = "selfselectstring2";
			// 
			// fieldaffected
			// 
			this.fieldaffected.ColumnName = "fieldaffected";
			// 
			// fieldaffected2
			// 
			this.fieldaffected2.ColumnName = "fieldaffected2";
			// 
			// dataGridTableStyle3
			// 
			this.dataGridTableStyle3.DataGrid = this.dataGrid3;
			this.dataGridTableStyle3.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																												  this.dataGridTextBoxColumn17,
																												  this.dataGridTextBoxColumn18,
																												  this.dataGridTextBoxColumn19,
																												  this.dataGridTextBoxColumn20,
																												  this.dataGridTextBoxColumn21,
																												  this.dataGridTextBoxColumn22,
																												  this.dataGridTextBoxColumn23,
																												  this.dataGridTextBoxColumn24,
																												  this.dataGridTextBoxColumn25,
																												  this.dataGridTextBoxColumn26,
																												  this.dataGridTextBoxColumn27,
																												  this.dataGridTextBoxColumn28,
																												  this.dataGridTextBoxColumn29,
																												  this.dataGridTextBoxColumn30,
																												  this.dataGridTextBoxColumn31,
																												  this.dataGridTextBoxColumn32});
			this.dataGridTableStyle3.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle3.MappingName = "fields";
			// 
			// dataGridTextBoxColumn17
			// 
			this.dataGridTextBoxColumn17.Format = "";
			this.dataGridTextBoxColumn17.FormatInfo = null;
			this.dataGridTextBoxColumn17.HeaderText = "Number";
			this.dataGridTextBoxColumn17.MappingName = "fieldnumber";
			this.dataGridTextBoxColumn17.Width = 75;
			// 
			// dataGridTextBoxColumn18
			// 
			this.dataGridTextBoxColumn18.Format = "";
			this.dataGridTextBoxColumn18.FormatInfo = null;
			this.dataGridTextBoxColumn18.HeaderText = "Name";
			this.dataGridTextBoxColumn18.MappingName = "fieldname";
			this.dataGridTextBoxColumn18.Width = 75;
			// 
			// dataGridTextBoxColumn19
			// 
			this.dataGridTextBoxColumn19.Format = "";
			this.dataGridTextBoxColumn19.FormatInfo = null;
			this.dataGridTextBoxColumn19.HeaderText = "Description";
			this.dataGridTextBoxColumn19.MappingName = "fielddescription";
			this.dataGridTextBoxColumn19.Width = 75;
			// 
			// dataGridTextBoxColumn20
			// 
			this.dataGridTextBoxColumn20.Format = "";
			this.dataGridTextBoxColumn20.FormatInfo = null;
			this.dataGridTextBoxColumn20.HeaderText = "Type";
			this.dataGridTextBoxColumn20.MappingName = "fieldtype";
			this.dataGridTextBoxColumn20.Width = 75;
			// 
			// dataGridTextBoxColumn21
			// 
			this.dataGridTextBoxColumn21.Format = "";
			this.dataGridTextBoxColumn21.FormatInfo = null;
			this.dataGridTextBoxColumn21.HeaderText = "DisplayType";
			this.dataGridTextBoxColumn21.MappingName = "fielddisplaytype";
			this.dataGridTextBoxColumn21.Width = 75;
			// 
			// dataGridTextBoxColumn22
			// 
			this.dataGridTextBoxColumn22.Format = "";
			this.dataGridTextBoxColumn22.FormatInfo = null;
			this.dataGridTextBoxColumn22.HeaderText = "Affect";
			this.dataGridTextBoxColumn22.MappingName = "fieldaffect";
			this.dataGridTextBoxColumn22.Width = 75;
			// 
			// dataGridTextBoxColumn23
			// 
			this.dataGridTextBoxColumn23.Format = "";
			this.dataGridTextBoxColumn23.FormatInfo = null;
			this.dataGridTextBoxColumn23.HeaderText = "P Affect";
			this.dataGridTextBoxColumn23.MappingName = "packetaffect";
			this.dataGridTextBoxColumn23.Width = 75;
			// 
			// dataGridTextBoxColumn24
			// 
			this.dataGridTextBoxColumn24.Format = "";
			this.dataGridTextBoxColumn24.FormatInfo = null;
			this.dataGridTextBoxColumn24.HeaderText = "Length";
			this.dataGridTextBoxColumn24.MappingName = "length";
			this.dataGridTextBoxColumn24.Width = 75;
			// 
			// dataGridTextBoxColumn25
			// 
			this.dataGridTextBoxColumn25.Format = "";
			this.dataGridTextBoxColumn25.FormatInfo = null;
			this.dataGridTextBoxColumn25.HeaderText = "Count";
			this.dataGridTextBoxColumn25.MappingName = "count";
			this.dataGridTextBoxColumn25.Width = 75;
			// 
			// dataGridTextBoxColumn26
			// 
			this.dataGridTextBoxColumn26.Format = "";
			this.dataGridTextBoxColumn26.FormatInfo = null;
			this.dataGridTextBoxColumn26.HeaderText = "Protocol Flag";
			this.dataGridTextBoxColumn26.MappingName = "protocolflag";
			this.dataGridTextBoxColumn26.Width = 75;
			// 
			// dataGridTextBoxColumn27
			// 
			this.dataGridTextBoxColumn27.Format = "";
			this.dataGridTextBoxColumn27.FormatInfo = null;
			this.dataGridTextBoxColumn27.HeaderText = "Spec Char";
			this.dataGridTextBoxColumn27.MappingName = "specchar";
			this.dataGridTextBoxColumn27.Width = 75;
			// 
			// dataGridTextBoxColumn28
			// 
			this.dataGridTextBoxColumn28.Format = "";
			this.dataGridTextBoxColumn28.FormatInfo = null;
			this.dataGridTextBoxColumn28.HeaderText = "Spec Char 2";
			this.dataGridTextBoxColumn28.MappingName = "specchar2";
			this.dataGridTextBoxColumn28.Width = 75;
			// 
			// dataGridTextBoxColumn29
			// 
			this.dataGridTextBoxColumn29.Format = "";
			this.dataGridTextBoxColumn29.FormatInfo = null;
			this.dataGridTextBoxColumn29.HeaderText = "Self-Select 1";
			this.dataGridTextBoxColumn29.MappingName = "selfselectstring";
			this.dataGridTextBoxColumn29.Width = 75;
			// 
			// dataGridTextBoxColumn30
			// 
			this.dataGridTextBoxColumn30.Format = "";
			this.dataGridTextBoxColumn30.FormatInfo = null;
			this.dataGridTextBoxColumn30.HeaderText = "Self-Select 2";
			this.dataGridTextBoxColumn30.MappingName = "selfselectstring2";
			this.dataGridTextBoxColumn30.Width = 75;
			// 
			// dataGridTextBoxColumn31
			// 
			this.dataGridTextBoxColumn31.Format = "";
			this.dataGridTextBoxColumn31.FormatInfo = null;
			this.dataGridTextBoxColumn31.HeaderText = "FieldAffected";
			this.dataGridTextBoxColumn31.MappingName = "fieldaffected";
			this.dataGridTextBoxColumn31.Width = 75;
			// 
			// dataGridTextBoxColumn32
			// 
			this.dataGridTextBoxColumn32.Format = "";
			this.dataGridTextBoxColumn32.FormatInfo = null;
			this.dataGridTextBoxColumn32.HeaderText = "FieldAffected2";
			this.dataGridTextBoxColumn32.MappingName = "fieldaffected2";
			this.dataGridTextBoxColumn32.Width = 75;
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.packetFilter1);
			this.tabPage3.Controls.Add(this.panel2);
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(1232, 686);
			this.tabPage3.TabIndex = 4;
			this.tabPage3.Text = "Protocol Tree";
			this.tabPage3.Visible = false;
			// 
			// packetFilter1
			// 
			this.packetFilter1.BackColor = System.Drawing.Color.CornflowerBlue;
			this.packetFilter1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.packetFilter1.Location = new System.Drawing.Point(0, 0);
			this.packetFilter1.Name = "packetFilter1";
			this.packetFilter1.Size = new System.Drawing.Size(936, 686);
			this.packetFilter1.TabIndex = 4;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.match_list_box);
			this.panel2.Controls.Add(this.get_matches);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel2.Location = new System.Drawing.Point(936, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(296, 686);
			this.panel2.TabIndex = 5;
			// 
			// match_list_box
			// 
			this.match_list_box.Location = new System.Drawing.Point(16, 64);
			this.match_list_box.Name = "match_list_box";
			this.match_list_box.Size = new System.Drawing.Size(264, 544);
			this.match_list_box.TabIndex = 2;
			this.match_list_box.Text = "";
			// 
			// get_matches
			// 
			this.get_matches.Location = new System.Drawing.Point(64, 24);
			this.get_matches.Name = "get_matches";
			this.get_matches.Size = new System.Drawing.Size(184, 23);
			this.get_matches.TabIndex = 3;
			this.get_matches.Text = "List Protocol Selections";
			this.get_matches.Click += new System.EventHandler(this.get_matches_Click);
			// 
			// tabPage10
			// 
			this.tabPage10.BackColor = System.Drawing.Color.DarkGray;
			this.tabPage10.Controls.Add(this.panel3);
			this.tabPage10.Controls.Add(this.panel7);
			this.tabPage10.Controls.Add(this.panel5);
			this.tabPage10.Controls.Add(this.panel6);
			this.tabPage10.Location = new System.Drawing.Point(4, 22);
			this.tabPage10.Name = "tabPage10";
			this.tabPage10.Size = new System.Drawing.Size(1232, 686);
			this.tabPage10.TabIndex = 5;
			this.tabPage10.Text = "DataBase";
			this.tabPage10.Visible = false;
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.Color.CornflowerBlue;
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel3.Controls.Add(this.label3);
			this.panel3.Controls.Add(this.Loadbutton);
			this.panel3.Controls.Add(this.label2);
			this.panel3.Location = new System.Drawing.Point(896, 384);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(304, 200);
			this.panel3.TabIndex = 19;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(24, 120);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(248, 56);
			this.label3.TabIndex = 2;
			this.label3.Text = "To add a protocol that has been saved via the unload button on the protocol scree" +
				"n.  Typically used to share user created protocols.";
			// 
			// Loadbutton
			// 
			this.Loadbutton.BackColor = System.Drawing.Color.LightCoral;
			this.Loadbutton.Location = new System.Drawing.Point(104, 80);
			this.Loadbutton.Name = "protocolload";
			this.Loadbutton.TabIndex = 1;
			this.Loadbutton.Text = "Load";
			this.Loadbutton.Click += new System.EventHandler(this.protocolload_Click);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(80, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(144, 23);
			this.label2.TabIndex = 0;
			this.label2.Text = "Add a Protocol";
			// 
			// panel7
			// 
			this.panel7.BackColor = System.Drawing.Color.CornflowerBlue;
			this.panel7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel7.Controls.Add(this.label69);
			this.panel7.Controls.Add(this.reloaddatabase);
			this.panel7.Controls.Add(this.unloaddatabase);
			this.panel7.Controls.Add(this.filename);
			this.panel7.Controls.Add(this.pathname);
			this.panel7.Controls.Add(this.label68);
			this.panel7.Controls.Add(this.label67);
			this.panel7.Controls.Add(this.label66);
			this.panel7.Controls.Add(this.label65);
			this.panel7.Location = new System.Drawing.Point(896, 8);
			this.panel7.Name = "panel7";
			this.panel7.Size = new System.Drawing.Size(304, 368);
			this.panel7.TabIndex = 18;
			// 
			// label69
			// 
			this.label69.Location = new System.Drawing.Point(24, 232);
			this.label69.Name = "label69";
			this.label69.Size = new System.Drawing.Size(248, 96);
			this.label69.TabIndex = 8;
			this.label69.Text = "Unloading the database writes a flat text file to the selected path and name.  Re" +
				"loading the database clears the database and then reads that flat file back into" +
				" the database, thus eliminating  orphan records and fields.";
			// 
			// reloaddatabase
			// 
			this.reloaddatabase.BackColor = System.Drawing.Color.LightCoral;
			this.reloaddatabase.Location = new System.Drawing.Point(176, 184);
			this.reloaddatabase.Name = "reloaddatabase";
			this.reloaddatabase.Size = new System.Drawing.Size(88, 24);
			this.reloaddatabase.TabIndex = 7;
			this.reloaddatabase.Text = "Reload";
			this.reloaddatabase.Click += new System.EventHandler(this.reloaddatabase_Click);
			// 
			// unloaddatabase
			// 
			this.unloaddatabase.BackColor = System.Drawing.Color.LightCoral;
			this.unloaddatabase.Location = new System.Drawing.Point(32, 184);
			this.unloaddatabase.Name = "unloaddatabase";
			this.unloaddatabase.Size = new System.Drawing.Size(88, 23);
			this.unloaddatabase.TabIndex = 6;
			this.unloaddatabase.Text = "Unload";
			this.unloaddatabase.Click += new System.EventHandler(this.unloaddatabase_Click);
			// 
			// filename
			// 
			this.filename.Location = new System.Drawing.Point(112, 136);
			this.filename.Name = "filename";
			this.filename.Size = new System.Drawing.Size(168, 20);
			this.filename.TabIndex = 5;
			this.filename.Text = "textdatabase1.txt";
			// 
			// pathname
			// 
			this.pathname.Location = new System.Drawing.Point(112, 96);
			this.pathname.Name = "pathname";
			this.pathname.Size = new System.Drawing.Size(168, 20);
			this.pathname.TabIndex = 4;
			this.pathname.Text = "C:\\";
			// 
			// label68
			// 
			this.label68.Location = new System.Drawing.Point(56, 136);
			this.label68.Name = "label68";
			this.label68.Size = new System.Drawing.Size(40, 23);
			this.label68.TabIndex = 3;
			this.label68.Text = "Name:";
			// 
			// label67
			// 
			this.label67.Location = new System.Drawing.Point(56, 96);
			this.label67.Name = "label67";
			this.label67.Size = new System.Drawing.Size(40, 23);
			this.label67.TabIndex = 2;
			this.label67.Text = "Path:";
			// 
			// label66
			// 
			this.label66.Location = new System.Drawing.Point(24, 64);
			this.label66.Name = "label66";
			this.label66.Size = new System.Drawing.Size(96, 16);
			this.label66.TabIndex = 1;
			this.label66.Text = "Temporary File:";
			// 
			// label65
			// 
			this.label65.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label65.Location = new System.Drawing.Point(16, 16);
			this.label65.Name = "label65";
			this.label65.Size = new System.Drawing.Size(256, 23);
			this.label65.TabIndex = 0;
			this.label65.Text = "CLEANSING THE DATABASE";
			// 
			// panel5
			// 
			this.panel5.BackColor = System.Drawing.Color.CornflowerBlue;
			this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel5.Controls.Add(this.c_activate);
			this.panel5.Controls.Add(this.label16);
			this.panel5.Controls.Add(this.label15);
			this.panel5.Controls.Add(this.label14);
			this.panel5.Controls.Add(this.protocollength);
			this.panel5.Controls.Add(this.cleardatabase);
			this.panel5.Controls.Add(this.clearcodes);
			this.panel5.Controls.Add(this.codingslength);
			this.panel5.Controls.Add(this.fieldslength);
			this.panel5.Controls.Add(this.recordslength);
			this.panel5.Controls.Add(this.label18);
			this.panel5.Controls.Add(this.label17);
			this.panel5.Location = new System.Drawing.Point(8, 384);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(864, 200);
			this.panel5.TabIndex = 17;
			// 
			// c_activate
			// 
			this.c_activate.BackColor = System.Drawing.Color.LightCoral;
			this.c_activate.Location = new System.Drawing.Point(712, 144);
			this.c_activate.Name = "c_activate";
			this.c_activate.Size = new System.Drawing.Size(112, 23);
			this.c_activate.TabIndex = 14;
			this.c_activate.Text = "Activate Clear";
			this.c_activate.Click += new System.EventHandler(this.c_activate_Click);
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(376, 72);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(100, 16);
			this.label16.TabIndex = 4;
			this.label16.Text = "Records:";
			this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(376, 32);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(100, 16);
			this.label15.TabIndex = 3;
			this.label15.Text = "Protocols:";
			this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(248, 24);
			this.label14.Name = "label14";
			this.label14.TabIndex = 2;
			this.label14.Text = "Size of Database";
			this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// protocollength
			// 
			this.protocollength.Location = new System.Drawing.Point(488, 32);
			this.protocollength.Name = "protocollength";
			this.protocollength.TabIndex = 1;
			this.protocollength.Text = "4000";
			// 
			// cleardatabase
			// 
			this.cleardatabase.BackColor = System.Drawing.Color.LightCoral;
			this.cleardatabase.Enabled = false;
			this.cleardatabase.Location = new System.Drawing.Point(72, 24);
			this.cleardatabase.Name = "cleardatabase";
			this.cleardatabase.Size = new System.Drawing.Size(120, 23);
			this.cleardatabase.TabIndex = 0;
			this.cleardatabase.Text = "Clear Database";
			this.cleardatabase.Click += new System.EventHandler(this.cleardatabase_Click);
			// 
			// clearcodes
			// 
			this.clearcodes.BackColor = System.Drawing.Color.LightCoral;
			this.clearcodes.Enabled = false;
			this.clearcodes.Location = new System.Drawing.Point(224, 152);
			this.clearcodes.Name = "clearcodes";
			this.clearcodes.Size = new System.Drawing.Size(128, 23);
			this.clearcodes.TabIndex = 13;
			this.clearcodes.Text = "Clear Codes";
			this.clearcodes.Click += new System.EventHandler(this.clearcodes_Click);
			// 
			// codingslength
			// 
			this.codingslength.Location = new System.Drawing.Point(488, 152);
			this.codingslength.Name = "codingslength";
			this.codingslength.TabIndex = 9;
			this.codingslength.Text = "2000";
			// 
			// fieldslength
			// 
			this.fieldslength.Location = new System.Drawing.Point(488, 112);
			this.fieldslength.Name = "fieldslength";
			this.fieldslength.TabIndex = 8;
			this.fieldslength.Text = "4000";
			// 
			// recordslength
			// 
			this.recordslength.Location = new System.Drawing.Point(488, 72);
			this.recordslength.Name = "recordslength";
			this.recordslength.Size = new System.Drawing.Size(96, 20);
			this.recordslength.TabIndex = 7;
			this.recordslength.Text = "8000";
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(376, 152);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(100, 16);
			this.label18.TabIndex = 6;
			this.label18.Text = "Codings:";
			this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(376, 112);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(100, 16);
			this.label17.TabIndex = 5;
			this.label17.Text = "Fields:";
			this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// panel6
			// 
			this.panel6.BackColor = System.Drawing.Color.CornflowerBlue;
			this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel6.Controls.Add(this.label4);
			this.panel6.Controls.Add(this.databasefiles);
			this.panel6.Controls.Add(this.backups);
			this.panel6.Controls.Add(this.label64);
			this.panel6.Controls.Add(this.label63);
			this.panel6.Controls.Add(this.currentdirectory);
			this.panel6.Controls.Add(this.label62);
			this.panel6.Controls.Add(this.label61);
			this.panel6.Controls.Add(this.restore);
			this.panel6.Controls.Add(this.backup);
			this.panel6.Location = new System.Drawing.Point(8, 8);
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(864, 368);
			this.panel6.TabIndex = 16;
			// 
			// databasefiles
			// 
			this.databasefiles.Enabled = false;
			this.databasefiles.Location = new System.Drawing.Point(32, 192);
			this.databasefiles.Name = "databasefiles";
			this.databasefiles.Size = new System.Drawing.Size(120, 95);
			this.databasefiles.TabIndex = 12;
			// 
			// backups
			// 
			this.backups.Location = new System.Drawing.Point(352, 64);
			this.backups.Name = "backups";
			this.backups.Size = new System.Drawing.Size(272, 225);
			this.backups.TabIndex = 11;
			// 
			// label64
			// 
			this.label64.Location = new System.Drawing.Point(32, 168);
			this.label64.Name = "label64";
			this.label64.Size = new System.Drawing.Size(48, 16);
			this.label64.TabIndex = 10;
			this.label64.Text = "Files";
			// 
			// label63
			// 
			this.label63.Location = new System.Drawing.Point(32, 40);
			this.label63.Name = "label63";
			this.label63.Size = new System.Drawing.Size(100, 16);
			this.label63.TabIndex = 9;
			this.label63.Text = "Current Database";
			// 
			// currentdirectory
			// 
			this.currentdirectory.Location = new System.Drawing.Point(32, 64);
			this.currentdirectory.Multiline = true;
			this.currentdirectory.Name = "currentdirectory";
			this.currentdirectory.ReadOnly = true;
			this.currentdirectory.Size = new System.Drawing.Size(272, 88);
			this.currentdirectory.TabIndex = 8;
			this.currentdirectory.Text = "";
			// 
			// label62
			// 
			this.label62.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label62.Location = new System.Drawing.Point(32, 8);
			this.label62.Name = "label62";
			this.label62.Size = new System.Drawing.Size(304, 23);
			this.label62.TabIndex = 5;
			this.label62.Text = "Back Up The Database";
			// 
			// label61
			// 
			this.label61.Location = new System.Drawing.Point(320, 64);
			this.label61.Name = "label61";
			this.label61.Size = new System.Drawing.Size(24, 23);
			this.label61.TabIndex = 4;
			this.label61.Text = "to";
			// 
			// restore
			// 
			this.restore.BackColor = System.Drawing.Color.LightCoral;
			this.restore.Location = new System.Drawing.Point(528, 328);
			this.restore.Name = "restore";
			this.restore.Size = new System.Drawing.Size(200, 23);
			this.restore.TabIndex = 1;
			this.restore.Text = "Restore Database";
			this.restore.Click += new System.EventHandler(this.restore_Click);
			// 
			// backup
			// 
			this.backup.BackColor = System.Drawing.Color.LightCoral;
			this.backup.Location = new System.Drawing.Point(224, 328);
			this.backup.Name = "backup";
			this.backup.Size = new System.Drawing.Size(200, 23);
			this.backup.TabIndex = 0;
			this.backup.Text = "Backup Database";
			this.backup.Click += new System.EventHandler(this.backup_Click);
			// 
			// AppDataSet
			// 
			this.AppDataSet.DataSetName = "NewDataSet";
			this.AppDataSet.Locale = new System.Globalization.CultureInfo("en-US");
			this.AppDataSet.Tables.AddRange(new System.Data.DataTable[] {
																		  this.protocols,
																		  this.records,
																		  this.codings,
																		  this.fields});
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(184, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 16);
			this.label1.TabIndex = 3;
			this.label1.Text = "Next Free Field:";
			// 
			// nextfreedisplay
			// 
			this.nextfreedisplay.Location = new System.Drawing.Point(296, 8);
			this.nextfreedisplay.Name = "nextfreedisplay";
			this.nextfreedisplay.ReadOnly = true;
			this.nextfreedisplay.Size = new System.Drawing.Size(120, 20);
			this.nextfreedisplay.TabIndex = 4;
			this.nextfreedisplay.Text = "";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.nextfreedisplay);
			this.panel1.Controls.Add(this.updateprotocols);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(1240, 32);
			this.panel1.TabIndex = 5;
			// 
			// printpreview
			// 
			this.printpreview.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printpreview.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printpreview.ClientSize = new System.Drawing.Size(584, 462);
			this.printpreview.Enabled = true;
			this.printpreview.Icon = ((System.Drawing.Icon)(resources.GetObject("printer.Icon")));
			this.printpreview.Location = new System.Drawing.Point(407, 17);
			this.printpreview.MinimumSize = new System.Drawing.Size(375, 250);
			this.printpreview.Name = "printer";
			this.printpreview.TransparencyKey = System.Drawing.Color.Empty;
			this.printpreview.Visible = false;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(648, 64);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(200, 128);
			this.label4.TabIndex = 13;
			this.label4.Text = "Backing up the database provides a safe way to return to a last known good versio" +
				"n of the database if the user is going to alter predefined or user defined proto" +
				"col definitions.";
			// 
			// DataTablesControl
			// 
			this.Controls.Add(this.tabControl2);
			this.Controls.Add(this.panel1);
			this.Name = "DataTables";
			this.Size = new System.Drawing.Size(1240, 744);
			this.tabControl2.ResumeLayout(false);
			this.tabPage6.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.protocols)).EndInit();
			this.tabPage9.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.codings)).EndInit();
			this.tabPage7.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.records)).EndInit();
			this.tabPage8.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fields)).EndInit();
			this.tabPage3.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.tabPage10.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel7.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.panel6.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.AppDataSet)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
        #endregion

        /// <summary>
        /// Must run before any button is used. It stores the decoder that the handlers work through
        /// and gives the same decoder to the protocol tree control.
        /// </summary>
        public void AssignDatabase(PacketDecoder decoder, System.Drawing.Printing.PrintDocument mypage)
        {
            m_datapage = decoder;
            packetFilter1.SetData(decoder);
        }
        private void updatethedatabase_Click(object sender, System.EventArgs e)
        {
            // The tree is reloaded first. Each table is then cleared and rebuilt, so the grids
            // show only what the stores hold now.
            packetFilter1.LoadTree();

            DataRow tblRow;
            // A single entry object is reused: Read(i) refills it for each slot, and each row
            // takes its values before the next Read.
            PacketDecoder.ProtocolEntry myprotocol = new PacketDecoder.ProtocolEntry(1);
            protocols.Rows.Clear();
            // The slot range is fixed at 4000 here, whatever size is typed into protocollength. A
            // slot whose name is empty counts as free and gets no row.
            for (int i = 0; i < 4000; ++i)
            {
                myprotocol.Read(i);
                if (myprotocol.Name.Length > 0)
                {

                    tblRow = protocols.NewRow();
                    tblRow["protocolname"] = myprotocol.Name;
                    tblRow["protocoldescription"] = PacketDecoder.ByteStrings.ReadText(myprotocol.Extra);
                    tblRow["mainrecord"] = myprotocol.Description;
                    // protocolnumber is the slot index itself, shown under the Hash heading.
                    tblRow["protocolnumber"] = i;
                    tblRow["parent1"] = PacketDecoder.ByteStrings.ReadText(myprotocol.Slots[0].Label);
                    // Each of the four slots supplies a label column and its code as text.
                    tblRow["p1pnumber"] = myprotocol.Slots[0].Code.ToString();
                    tblRow["parent2"] = PacketDecoder.ByteStrings.ReadText(myprotocol.Slots[1].Label);
                    tblRow["p2pnumber"] = myprotocol.Slots[1].Code.ToString();
                    tblRow["parent3"] = PacketDecoder.ByteStrings.ReadText(myprotocol.Slots[2].Label);
                    tblRow["p3pnumber"] = myprotocol.Slots[2].Code.ToString();
                    tblRow["parent4"] = PacketDecoder.ByteStrings.ReadText(myprotocol.Slots[3].Label);
                    tblRow["p4pnumber"] = myprotocol.Slots[3].Code.ToString();
                    protocols.Rows.Add(tblRow);


                }
            }


            PacketDecoder.ProtocolDefinition myrecord = new PacketDecoder.ProtocolDefinition();
            records.Rows.Clear();

            // Records are scanned over slots 0 to 7999, which matches the default in
            // recordslength.
            for (int i = 0; i < 8000; ++i)
            {
                myrecord.Load(i);
                if (myrecord.Name.Length > 0)
                {

                    tblRow = records.NewRow();

                    tblRow["recordname"] = myrecord.Name;
                    tblRow["recorddescription"] = PacketDecoder.ByteStrings.ReadText(myrecord.Trailer);
                    // Copies the 30 field offsets into field1 to field30. Index y = 0 goes to
                    // field1, so the column number is index plus one. The int-typed columns
                    // convert the text back to numbers.
                    for (int y = 0; y < 30; ++y)
                    {
                        int columnref;
                        columnref = y + 1;
                        String columnstring = "field" + columnref.ToString();
                        tblRow[columnstring] = (myrecord.FieldOffsets[y].ToString());
                    }
                    tblRow["recordnumber"] = i;
                    records.Rows.Add(tblRow);
                }
            }

            // fields table

            PacketDecoder.FieldDefinition myfield = new PacketDecoder.FieldDefinition();
            // Shows the decoder's NextFreeField counter. protocolload_Click also reads this
            // counter after LoadNextFreeField.
            nextfreedisplay.Text = m_datapage.NextFreeField.ToString();

            fields.Rows.Clear();
            // Field slots start at 1, not 0, which matches reloaddatabase_Click numbering new
            // fields from 1.
            for (int i = 1; i < 4000; ++i)
            {
                myfield.ReadDefinition(i);
                if (myfield.FieldName.Length > 0)
                {

                    tblRow = fields.NewRow();
                    tblRow["fieldname"] = myfield.FieldName;
                    tblRow["fielddescription"] = PacketDecoder.ByteStrings.ReadText(myfield.Description);
                    tblRow["fielddisplaytype"] = myfield.Mode;
                    tblRow["fieldtype"] = myfield.FieldType;
                    tblRow["packetaffect"] = myfield.Action;
                    tblRow["protocolflag"] = myfield.Present;

                    tblRow["fieldaffect"] = myfield.SubType;
                    tblRow["length"] = myfield.Size;
                    tblRow["count"] = myfield.Count;
                    tblRow["fieldnumber"] = i;
                    tblRow["specchar"] = myfield.Terminator;
                    tblRow["specchar2"] = myfield.SecondaryLength;
                    tblRow["selfselectstring"] = myfield.LowText;
                    tblRow["selfselectstring2"] = myfield.HighText;
                    tblRow["fieldaffected"] = (myfield.StartIndex.ToString());
                    tblRow["fieldaffected2"] = (myfield.EndIndex.ToString());

                    fields.Rows.Add(tblRow);
                }
            }

            // start of coding loading

            PacketDecoder.CodingTable codeit = new PacketDecoder.CodingTable();

            codings.Rows.Clear();
            // This opens codings.db1 relative to the working directory, while
            // clearprotocolsandscreen writes it under Application.StartupPath. The two refer to
            // the same file only when those directories are the same.
            FileStream f1 = new FileStream("codings.db1", FileMode.OpenOrCreate, FileAccess.Read);
            BinaryReader r1 = new BinaryReader(f1);
            // Coding entries 1 to 1999 are read through one reader. An entry is present when its
            // first code string is non-empty.
            for (int i = 1; i < 2000; ++i)
            {
                codeit.Load(r1, i);
                if (codeit.Codings[0].Length > 0)
                {

                    tblRow = codings.NewRow();
                    tblRow["codenumber"] = i;
                    for (int y = 0; y < 10; ++y)
                    {
                        // An empty code string leaves its cell null rather than setting an empty
                        // string.
                        if (codeit.Codings[y].Length > 0)
                        {
                            tblRow["code" + y.ToString()] = codeit.Codings[y];
                        }

                    }
                    codings.Rows.Add(tblRow);
                }
            }
            f1.Close();

        }

        /// <summary>
        /// Writes one line per match-table row, MatchCount rows of five columns. Column 0's name is
        /// always written; later columns' names are written only when non-empty. A suffix follows
        /// any column whose IsMatch is set. Example: column 0 named A with IsMatch set and column 1
        /// named B gives 'A matches all child protocols B'.
        /// </summary>
        private void loadprotocoltree()
        {
            match_list_box.Text = "";
            for (int count = 0; count < m_datapage.MatchCount; ++count)
            {
                String matchstring = m_datapage.MatchTable[count, 0].Field.Name;
                if (m_datapage.MatchTable[count, 0].IsMatch == true) matchstring += " matches all child protocols";
                if (m_datapage.MatchTable[count, 1].Field.Name.Length > 0) matchstring += " " + m_datapage.MatchTable[count, 1].Field.Name;
                if (m_datapage.MatchTable[count, 1].IsMatch == true) matchstring += " matches all child protocols";
                if (m_datapage.MatchTable[count, 2].Field.Name.Length > 0) matchstring += " " + m_datapage.MatchTable[count, 2].Field.Name;
                if (m_datapage.MatchTable[count, 2].IsMatch == true) matchstring += " matches all child protocols";
                if (m_datapage.MatchTable[count, 3].Field.Name.Length > 0) matchstring += " " + m_datapage.MatchTable[count, 3].Field.Name;
                if (m_datapage.MatchTable[count, 3].IsMatch == true) matchstring += " matches all child protocols";
                if (m_datapage.MatchTable[count, 4].Field.Name.Length > 0) matchstring += " " + m_datapage.MatchTable[count, 4].Field.Name;
                if (m_datapage.MatchTable[count, 4].IsMatch == true) matchstring += " matches all child protocols";
                match_list_box.Text += matchstring;
                match_list_box.Text += "\n";
            }
        }
        /// <summary>
        /// SourceControl is whichever of the grids sharing contextMenu2 was right-clicked, so the
        /// font change applies to that grid only.
        /// </summary>
        private void menuItem4_Click(object sender, System.EventArgs e)
        {
            Control grid = contextMenu2.SourceControl;
            FontDialog fontdialog = new FontDialog();
            fontdialog.Font = grid.Font;
            if (fontdialog.ShowDialog() == DialogResult.OK)
            {
                grid.Font = fontdialog.Font;
            }
        }

        /// <summary>
        /// Index 5 is the DataBase tab. Both lists are rebuilt on every visit, so they reflect
        /// files added or removed since the last one.
        /// </summary>
        private void tabControl2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (tabControl2.SelectedIndex == 5)
            {
                backups.Items.Clear();
                databasefiles.Items.Clear();
                String[] files;
                // GetFiles with "." returns paths that keep the leading directory part, such as
                // .\protocols.db1. backup_Click and restore_Click join those paths as they are.
                files = Directory.GetFiles(".", "*.db1");
                for (int i = 0; i < files.Length; ++i)
                {
                    databasefiles.Items.Add(files[i]);
                }

                currentdirectory.Text = Directory.GetCurrentDirectory();
                String[] dirs;
                // Backup directories are recognised only by the dbu prefix that backup_Click gives
                // them.
                dirs = Directory.GetDirectories(".", "dbu*");
                for (int i = 0; i < dirs.Length; ++i)
                {
                    backups.Items.Add(dirs[i]);
                }
            }

        }

        /// <summary>
        /// Asks the tree to build its checked paths, then lists the decoder's match table in the
        /// text box.
        /// </summary>
        private void get_matches_Click(object sender, System.EventArgs e)
        {
            packetFilter1.BuildCheckedPaths();
            loadprotocoltree();
        }

        private void cleardatabase_Click(object sender, System.EventArgs e)
        {
            clearprotocolsandscreen();
        }

        /// <summary>
        /// Zero-fills the four .db1 files under Application.StartupPath to the sizes typed on the
        /// DataBase tab: 256 bytes per protocol, 128 per field, 256 per record and 1024 per coding.
        /// With the defaults 4000, 4000, 8000 and 2000 that is 1,024,000, 512,000, 2,048,000 and
        /// 2,048,000 bytes. Writing starts at offset 0 and the files are not truncated, so bytes
        /// past that length in a larger file stay as they were. The DataTables and grids are not
        /// touched.
        /// </summary>
        private void clearprotocolsandscreen()
        {
            Byte[] bytestrim = new Byte[256];
            Byte[] bytestrim128 = new Byte[128];
            Byte[] recordstring = new Byte[256];
            Byte[] bytestrim1024 = new Byte[1024];

            // Int32.Parse throws FormatException on non-numeric text, which happens before any
            // file is opened.
            int number_of_protocols = Int32.Parse(protocollength.Text);
            int number_of_fields = Int32.Parse(fieldslength.Text);
            int number_of_records = Int32.Parse(recordslength.Text);
            int codings_length = Int32.Parse(codingslength.Text);

            FileStream fs = new FileStream(Application.StartupPath + "\\protocols.db1", FileMode.OpenOrCreate, FileAccess.ReadWrite);
            FileStream fs2 = new FileStream(Application.StartupPath + "\\records.db1", FileMode.OpenOrCreate, FileAccess.ReadWrite);
            FileStream fs3 = new FileStream(Application.StartupPath + "\\fields.db1", FileMode.OpenOrCreate, FileAccess.ReadWrite);
            FileStream f11 = new FileStream(Application.StartupPath + "\\codings.db1", FileMode.OpenOrCreate, FileAccess.ReadWrite);

            BinaryWriter w1 = new BinaryWriter(fs);
            BinaryWriter w2 = new BinaryWriter(fs2);
            BinaryWriter w3 = new BinaryWriter(fs3);
            BinaryWriter w4 = new BinaryWriter(f11);
            for (int y = 0; y < 128; ++y)
            {
                bytestrim128[y] = 0;
            }



            for (int y = 0; y < 256; ++y)
            {
                bytestrim[y] = 0;
                recordstring[y] = 0;
            }


            for (int y = 0; y < 1024; ++y)
            {
                bytestrim1024[y] = 0;
            }


            for (int i = 0; i < number_of_protocols; ++i)
            {
                w1.Write(bytestrim, 0, 256);
            }
            for (int i = 0; i < number_of_fields; ++i)
            {
                w3.Write(bytestrim128, 0, 128);
            }
            // Resets the decoder's next-free-field counter to 0 while the field file is being
            // wiped.
            m_datapage.NextFreeField = 0;
            for (int i = 0; i < number_of_records; ++i)
            {
                w2.Write(recordstring, 0, 256);
            }
            for (int i = 0; i < codings_length; ++i)
            {
                w4.Write(bytestrim1024, 0, 1024);
            }

            fs.Close();
            fs2.Close();
            fs3.Close();
            f11.Close();

        }

        /// <summary>
        /// Creates a directory named dbu plus the current local time (year, abbreviated month name
        /// in the current culture, day, underscore, then hours, minutes and seconds). Each listed
        /// .db1 file is copied into it, overwriting files of the same name. Two clicks within the
        /// same second reuse the directory and add a second list entry with the same name.
        /// </summary>
        private void backup_Click(object sender, System.EventArgs e)
        {
            System.DateTime mydate;
            mydate = new DateTime();
            mydate = System.DateTime.Now;
            String rightnow = mydate.ToString("yyyyMMMdd_HHmmss");
            String thedir = (String)(backups.SelectedItem);

            thedir = "dbu" + rightnow;

            backups.Items.Add(thedir);

            Directory.CreateDirectory(thedir);
            for (int i = 0; i < databasefiles.Items.Count; ++i)
            {
                // Joining, for example, dbuX + "/" + ".\protocols.db1" resolves to
                // dbuX\protocols.db1, because the "." segment names the directory itself.
                File.Copy(databasefiles.Items[i].ToString(), thedir + "/" + databasefiles.Items[i], true);
            }

        }

        /// <summary>
        /// Copies each file listed in databasefiles from the selected backup back over the working
        /// file, then reloads the decoder. Files in the backup that are not listed are not copied
        /// back.
        /// </summary>
        private void restore_Click(object sender, System.EventArgs e)
        {
            if (backups.SelectedIndex == -1)
            {
                MessageBox.Show("You must first select a backup to restore from!");
                return;
            }
            String selected = (String)(backups.SelectedItem);

            for (int i = 0; i < databasefiles.Items.Count; ++i)
            {
                File.Copy(selected + "/" + databasefiles.Items[i], databasefiles.Items[i].ToString(), true);
            }

            // The static IsLoaded flag is cleared before LoadDatabases, the same pairing
            // reloaddatabase_Click uses.
            PacketDecoder.IsLoaded = false;
            m_datapage.LoadDatabases();
        }

        /// <summary>
        /// Builds a fixed-width text listing of the protocols table in a fresh memory stream.
        /// Widths are: number 7, name 15, description 35, parent1 to parent3 15 each, parent4
        /// unpadded. Longer values are written whole and push later columns to the right. Example:
        /// protocol number 42 is written as 42 followed by five spaces.
        /// </summary>
        private void storetext()
        {
            // A new stream and writer on each call keep a previous preview's text out of this one.
            m_memorystream = new MemoryStream();
            m_writer = new System.IO.StreamWriter(m_memorystream);
            int length;
            length = protocols.Rows.Count;
            m_writer.BaseStream.Position = 0;
            m_writer.WriteLine("PROTOCOLS");
            m_writer.Write("Number ");
            m_writer.Write("Name           ");
            m_writer.Write("Description                        ");
            m_writer.Write("Parent1        ");
            m_writer.Write("Parent2        ");
            m_writer.Write("Parent3        ");
            m_writer.Write("Parent4        ");
            m_writer.WriteLine(" ");
            int padding;
            for (int i = 0; i < length; ++i)
            {
                m_writer.Write(protocols.Rows[i]["protocolnumber"].ToString());
                padding = protocols.Rows[i]["protocolnumber"].ToString().Length;
                if (padding < 7)
                {
                    for (int j = 0; j < (7 - padding); ++j)
                    {
                        m_writer.Write(" ");
                    }
                }

                m_writer.Write(protocols.Rows[i]["protocolname"].ToString());
                padding = protocols.Rows[i]["protocolname"].ToString().Length;

                if (padding < 15)
                {
                    for (int j = 0; j < (15 - padding); ++j)
                    {
                        m_writer.Write(" ");
                    }
                }

                m_writer.Write(protocols.Rows[i]["protocoldescription"].ToString());
                padding = protocols.Rows[i]["protocoldescription"].ToString().Length;

                if (padding < 35)
                {
                    for (int j = 0; j < (35 - padding); ++j)
                    {
                        m_writer.Write(" ");
                    }
                }
                m_writer.Write(protocols.Rows[i]["parent1"].ToString());
                padding = protocols.Rows[i]["parent1"].ToString().Length;
                if (padding < 15)
                {
                    for (int j = 0; j < (15 - padding); ++j)
                    {
                        m_writer.Write(" ");
                    }
                }

                m_writer.Write(protocols.Rows[i]["parent2"].ToString());
                padding = protocols.Rows[i]["parent2"].ToString().Length;
                if (padding < 15)
                {
                    for (int j = 0; j < (15 - padding); ++j)
                    {
                        m_writer.Write(" ");
                    }
                }

                // PadRight(15) gives the same result as the manual padding loops above.
                m_writer.Write(protocols.Rows[i]["parent3"].ToString().PadRight(15));
                m_writer.Write(protocols.Rows[i]["parent4"].ToString());

                m_writer.WriteLine(" ");


            }
            // Flush moves the writer's buffered characters into the stream before the stream is
            // handed to the preview dialog.
            m_writer.Flush();

        }



        /// <summary>
        /// Handles Print Preview on every grid's menu, but the text always comes from the protocols
        /// table.
        /// </summary>
        private void dataGridPrintPreview(object sender, System.EventArgs e)
        {
            storetext();

            printer1.ShowText(m_memorystream);
            m_reader.BaseStream.Position = 0;

        }

        /// <summary>
        /// Zero-fills codings.db1 in the working directory with 1024 bytes per entry for the count
        /// in codingslength. The default of 2000 gives 2,048,000 bytes. Other files are left alone.
        /// </summary>
        private void clearcodes_Click(object sender, System.EventArgs e)
        {
            Byte[] bytestrim1024 = new Byte[1024];
            int codings_length = Int32.Parse(codingslength.Text);
            FileStream f11 = new FileStream("codings.db1", FileMode.OpenOrCreate, FileAccess.ReadWrite);
            BinaryWriter w4 = new BinaryWriter(f11);
            for (int i = 0; i < codings_length; ++i)
            {
                w4.Write(bytestrim1024, 0, 1024);
            }
            f11.Close();

        }

        private void contextMenu2_Popup(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// The dump goes to the path box's text joined directly to the name box's text, so the path
        /// must end with a separator, as the default C:\ does. Each non-empty protocol slot from 0
        /// to 3999 gets a fresh definition object and Reload before printit writes it with its
        /// record lines.
        /// </summary>
        private void unloaddatabase_Click(object sender, System.EventArgs e)
        {
            m_progressform = new ProgressForm();

            m_progressform.label1.Text = "Unloading Database";
            m_progressform.Show();
            // StreamWriter creates the target file, or overwrites it if it exists.
            m_unloadwriter = new StreamWriter(pathname.Text.ToString() + filename.Text.ToString());
            PacketDecoder.ProtocolEntry iprotocol = new PacketDecoder.ProtocolEntry(1);
            for (int k = 0; k < 4000; ++k)
            {
                iprotocol.Read(k);
                if (iprotocol.Name.Length > 0)
                {
                    iprotocol.Definition = new PacketDecoder.ProtocolDefinition();
                    iprotocol.Reload();
                    printit(iprotocol);
                }
                // Progress is set to the slot index and updated for every slot, empty or not.
                m_progressform.progressBar1.Value = k;
                m_progressform.Refresh();
            }
            m_unloadwriter.Close();
            m_progressform.Close();
        }
        /// <summary>
        /// Writes one P line with 28 comma-terminated values after P: name, extra text, main record
        /// name (Description), checksum, byte order, signature length, six signature bytes, then
        /// label, code, kind and flag for each of the four slots. lastpart reads them back in the
        /// same order. The record's field lines follow through printit2, with line type M and the
        /// protocol's Description as parent name.
        /// </summary>
        private void printit(PacketDecoder.ProtocolEntry iprotocol)
        {

            m_work1.Length = 0;
            m_work1.Append("P,");
            m_work1.Append(iprotocol.Name + ",");
            m_work1.Append(PacketDecoder.ByteStrings.ReadText(iprotocol.Extra) + ",");
            m_work1.Append(iprotocol.Description + ",");
            m_work1.Append(iprotocol.Checksum.ToString() + ",");
            m_work1.Append(iprotocol.ByteOrder.ToString() + ",");
            m_work1.Append(iprotocol.SignatureLength.ToString() + ",");
            for (int y = 0; y < 6; ++y)
            {
                m_work1.Append(iprotocol.Signature[y].ToString() + ",");
            }

            m_work1.Append(PacketDecoder.ByteStrings.ReadText(iprotocol.Slots[0].Label) + ",");
            m_work1.Append(iprotocol.Slots[0].Code.ToString() + ",");
            m_work1.Append(iprotocol.Slots[0].Kind.ToString() + ",");
            m_work1.Append(iprotocol.Flags[0].ToString() + ",");

            m_work1.Append(PacketDecoder.ByteStrings.ReadText(iprotocol.Slots[1].Label) + ",");
            m_work1.Append(iprotocol.Slots[1].Code.ToString() + ",");
            m_work1.Append(iprotocol.Slots[1].Kind.ToString() + ",");
            m_work1.Append(iprotocol.Flags[1].ToString() + ",");

            m_work1.Append(PacketDecoder.ByteStrings.ReadText(iprotocol.Slots[2].Label) + ",");
            m_work1.Append(iprotocol.Slots[2].Code.ToString() + ",");
            m_work1.Append(iprotocol.Slots[2].Kind.ToString() + ",");
            m_work1.Append(iprotocol.Flags[2].ToString() + ",");

            m_work1.Append(PacketDecoder.ByteStrings.ReadText(iprotocol.Slots[3].Label) + ",");
            m_work1.Append(iprotocol.Slots[3].Code.ToString() + ",");
            m_work1.Append(iprotocol.Slots[3].Kind.ToString() + ",");
            m_work1.Append(iprotocol.Flags[3].ToString() + ",");

            m_unloadwriter.WriteLine(m_work1.ToString());
            printit2(m_unloadwriter, iprotocol.Definition, iprotocol.Description, iprotocol.Name, "M,");

        }

        /// <summary>
        /// Writes one line per field, stopping at the first empty field name and never writing more
        /// than 30, then recurses into sub-records with line type S. Each line holds the line type,
        /// the parent name, the record name, the trailer and 28 field attributes, all
        /// comma-terminated, in the order lastpart2 consumes them. The parent name is the
        /// protocol's Description at the top level and the parent record's Name below it. Text
        /// values must contain no commas, since nextitem splits on every comma.
        /// </summary>
        private void printit2(StreamWriter writer, PacketDecoder.ProtocolDefinition record, String recordname, String protocolname, String linetype)
        {

            for (int i = 0; i < 30; ++i)
            {
                if (record.Fields[i].FieldName.Length == 0) break;
                m_work.Length = 0;
                m_work.Append(linetype);
                m_work.Append(recordname + ",");
                m_work.Append(record.Name + ",");
                m_work.Append(PacketDecoder.ByteStrings.ReadText(record.Trailer) + ",");
                m_work.Append(record.Fields[i].FieldName + ",");
                m_work.Append(PacketDecoder.ByteStrings.ReadText(record.Fields[i].Description) + ",");
                m_work.Append(record.Fields[i].FieldType.ToString() + ",");
                m_work.Append(record.Fields[i].SubType.ToString() + ",");
                m_work.Append(record.Fields[i].Mode.ToString() + ",");
                m_work.Append(record.Fields[i].Action.ToString() + ",");
                m_work.Append(record.Fields[i].Flags.ToString() + ",");
                m_work.Append(record.Fields[i].Size.ToString() + ",");
                m_work.Append(record.Fields[i].Count.ToString() + ",");
                m_work.Append(record.Fields[i].Separator.ToString() + ",");
                // When SubType is 0, the start and end indexes are zeroed on the field object
                // itself before writing, so the in-memory record changes as well as the output.
                if (record.Fields[i].SubType == 0) { record.Fields[i].StartIndex = 0; record.Fields[i].EndIndex = 0; }
                m_work.Append(record.Fields[i].StartIndex.ToString() + ",");
                m_work.Append(record.Fields[i].EndIndex.ToString() + ",");
                m_work.Append(record.Fields[i].BitOffset.ToString() + ",");
                m_work.Append(record.Fields[i].BitLength.ToString() + ",");
                m_work.Append(record.Fields[i].Reserved.ToString() + ",");
                m_work.Append(PacketDecoder.ByteStrings.ReadText(record.Fields[i].Extension) + ",");
                m_work.Append(record.Fields[i].Display.ToString() + ",");
                m_work.Append(record.Fields[i].Repeat.ToString() + ",");
                m_work.Append(record.Fields[i].Terminator.ToString() + ",");
                m_work.Append(record.Fields[i].SecondaryLength.ToString() + ",");
                m_work.Append(record.Fields[i].LowText + ",");
                m_work.Append(record.Fields[i].HighText + ",");
                // Encoding is written as a single character (for example 65 as A); lastpart2 turns
                // the token's first character back into the byte.
                m_work.Append((char)record.Fields[i].Encoding);
                m_work.Append(',');
                m_work.Append(record.Fields[i].Repeating.ToString() + ",");
                m_work.Append(record.Fields[i].Format.ToString() + ",");
                m_work.Append(record.Fields[i].CipherMode.ToString() + ",");
                m_work.Append(record.Fields[i].Comparison.ToString() + ",");
                m_work.Append(record.Fields[i].Alignment.ToString() + ",");

                writer.WriteLine(m_work.ToString());

            }


            // Sub-records are written only after all of this record's field lines. A sub-record is
            // skipped when its field has the same name as the previous field, so a run of
            // same-named fields writes only the first one's sub-record. The i <= 0 test keeps i -
            // 1 in range.
            for (int i = 0; i < 30; ++i)
            {
                if (record.SubProtocols[i] != null)
                {
                    if (i <= 0 || record.Fields[i].FieldName != record.Fields[i - 1].FieldName)
                    {
                        printit2(writer, record.SubProtocols[i], record.Name, protocolname, "S,");
                    }
                }
            }


        }
        /// <summary>
        /// Adds protocols from a dump file to the existing database without clearing it; field slot
        /// numbers continue from the decoder's NextFreeField. Every P line creates a new protocol
        /// entry. Any other line is a field line whose third token is the record name; a change of
        /// record name starts a new record at field index 0. After the file is read, the next free
        /// value is passed on, protocol links are rebuilt and the databases are saved.
        /// </summary>
        private void protocolload_Click(object sender, System.EventArgs e)
        {
            openFileDialog1.DefaultExt = "pro";
            openFileDialog1.Filter = "Protocol Files(*.pro)|*.pro|Text Files(*.txt)|*.txt|All Files(*.*)|*.*";
            openFileDialog1.Title = "Protocol File Selection(*.pro}";

            DialogResult result = openFileDialog1.ShowDialog();

            if (result != DialogResult.OK) return;

            if (openFileDialog1.FileName == "") return;


            StringBuilder work = new StringBuilder();
            String holder;
            String protocolholder = "";
            String name, data, first;
            int fieldcount = 0;
            // Refreshes NextFreeField before it becomes the first slot number given to the new
            // fields.
            m_datapage.LoadNextFreeField();
            int protocolcount = m_datapage.NextFreeField;
            PacketDecoder.ProtocolEntry protocol = new PacketDecoder.ProtocolEntry(1);
            PacketDecoder.ProtocolDefinition record = new PacketDecoder.ProtocolDefinition();
            Boolean go = false;
            int position;
            FileStream stream = new FileStream(openFileDialog1.FileName, FileMode.Open);
            StreamReader reader = new StreamReader(stream);
            while (!go)
            {
                position = 0;
                holder = reader.ReadLine();
                // ReadLine returns null at end of file. That is the loop's only exit, because go
                // is never set.
                if (holder == null) break;


                first = nextitem(ref work, ref holder, ref position);
                if (first == "P")
                {
                    name = nextitem(ref work, ref holder, ref position);
                    protocol = new PacketDecoder.ProtocolEntry(1);
                    record = new PacketDecoder.ProtocolDefinition();
                    fieldcount = 0;
                    protocol.Name = name;

                    lastpart(holder, ref protocol, ref position);
                    protocol.SaveBlock();
                    protocol.WriteBlock();


                }
                else
                {

                    // Consumes the parent-name token so position moves on to the record name.
                    data = PacketDecoder.ByteStrings.ReadText(PacketDecoder.ByteStrings.ToBytes(nextitem(ref work, ref holder, ref position), 40));

                    name = nextitem(ref work, ref holder, ref position);
                    if (name != protocolholder)
                    {
                        fieldcount = 0;
                        protocolholder = name;
                        record = new PacketDecoder.ProtocolDefinition();

                    }
                    record.Name = name;
                    // lastpart2 writes the field and the record straight to the stores and
                    // advances both protocolcount and fieldcount through ref.
                    lastpart2(holder, ref record, ref protocolcount, ref fieldcount, ref position);



                }




            }
            reader.Close();
            m_datapage.SetNextFreeDisplay(protocolcount);
            m_datapage.LoadProtocolLinks();
            m_datapage.SaveDatabases();
        }

        /// <summary>
        /// Rebuilds the database from the text file named on the DataBase tab. The file is opened
        /// first, so a missing file throws FileNotFoundException before anything is wiped. The .db1
        /// files are then zero-filled, the decoder is reloaded, and each line is parsed as in
        /// protocolload_Click, with field slots numbered from 1. Unlike protocolload_Click, a P
        /// line with the same name as the previous P line is skipped.
        /// </summary>
        private void reloaddatabase_Click(object sender, System.EventArgs e)
        {
            StringBuilder work = new StringBuilder();
            String holder;
            String protocolholder = "";
            String recordholder = "";
            String name, data, first;
            int fieldcount = 0;
            int protocolcount = 1;
            PacketDecoder.ProtocolEntry protocol = new PacketDecoder.ProtocolEntry(1);
            PacketDecoder.ProtocolDefinition record = new PacketDecoder.ProtocolDefinition();
            Boolean go = false;
            int position;
            FileStream stream = new FileStream(pathname.Text.ToString() + filename.Text.ToString(), FileMode.Open);
            StreamReader reader = new StreamReader(stream);
            // Zero-fills the stores using the sizes in the size boxes, then reloads the decoder
            // from those emptied files.
            clearprotocolsandscreen();
            PacketDecoder.IsLoaded = false;
            m_datapage.LoadDatabases();
            m_progressform = new ProgressForm();

            m_progressform.label1.Text = "Reloading Database";
            // The maximum is the file length in bytes. The value is the underlying stream
            // position, which moves in buffer-sized jumps because StreamReader reads ahead, and
            // never exceeds the length.
            m_progressform.progressBar1.Maximum = (int)(stream.Length);
            m_progressform.Show();
            while (!go)
            {
                position = 0;
                m_progressform.progressBar1.Value = (int)(reader.BaseStream.Position);
                m_progressform.Refresh();
                holder = reader.ReadLine();
                if (holder == null) break;


                first = nextitem(ref work, ref holder, ref position);
                if (first == "P")
                {
                    name = nextitem(ref work, ref holder, ref position);
                    if (name != protocolholder)
                    {
                        protocol = new PacketDecoder.ProtocolEntry(1);
                        record = new PacketDecoder.ProtocolDefinition();
                        fieldcount = 0;
                        protocolholder = name;
                        protocol.Name = name;

                        lastpart(holder, ref protocol, ref position);
                        protocol.SaveBlock();
                        protocol.WriteBlock();
                    }

                }
                else
                {
                    data = PacketDecoder.ByteStrings.ReadText(PacketDecoder.ByteStrings.ToBytes(nextitem(ref work, ref holder, ref position), 40));

                    name = nextitem(ref work, ref holder, ref position);
                    // Consecutive lines with the same record name add fields to the same record
                    // object.
                    if (name != recordholder)
                    {
                        fieldcount = 0;
                        recordholder = name;
                        record = new PacketDecoder.ProtocolDefinition();

                    }
                    record.Name = name;
                    lastpart2(holder, ref record, ref protocolcount, ref fieldcount, ref position);



                }




            }
            reader.Close();
            // protocolcount is now one past the last field slot used; with 50 field lines read it
            // is 51.
            m_datapage.SetNextFreeDisplay(protocolcount);
            m_datapage.LoadProtocolLinks();
            m_datapage.SaveDatabases();
            m_progressform.Close();
        }

        /// <summary>
        /// Parses the rest of a P line, from the extra text onward, in printit's order. Extra goes
        /// into a 35-byte array and Description is kept as text. Numbers go through Int32.Parse and
        /// are cast to Byte or UInt16, and slot labels become 14-byte arrays. A flag is true only
        /// for the exact text True, which is what bool.ToString writes. A missing token comes back
        /// empty, and Int32.Parse throws FormatException on it.
        /// </summary>
        private void lastpart(String holder, ref PacketDecoder.ProtocolEntry protocol, ref Int32 position)
        {
            StringBuilder work = new StringBuilder();
            protocol.Extra = PacketDecoder.ByteStrings.ToBytes(nextitem(ref work, ref holder, ref position), 35);

            protocol.Description = nextitem(ref work, ref holder, ref position);
            protocol.Checksum = Int32.Parse(nextitem(ref work, ref holder, ref position));
            protocol.ByteOrder = (Byte)(Int32.Parse(nextitem(ref work, ref holder, ref position)));
            protocol.SignatureLength = (Byte)(Int32.Parse(nextitem(ref work, ref holder, ref position)));
            for (int y = 0; y < 6; ++y)
            {
                protocol.Signature[y] = (Byte)(Int32.Parse(nextitem(ref work, ref holder, ref position)));
            }
            protocol.Slots[0].Label = PacketDecoder.ByteStrings.ToBytes(nextitem(ref work, ref holder, ref position), 14);
            protocol.Slots[0].Code = (UInt16)Int32.Parse(nextitem(ref work, ref holder, ref position));
            protocol.Slots[0].Kind = (Byte)Int32.Parse(nextitem(ref work, ref holder, ref position));
            protocol.Flags[0] = ("True" == nextitem(ref work, ref holder, ref position));
            protocol.Slots[1].Label = PacketDecoder.ByteStrings.ToBytes(nextitem(ref work, ref holder, ref position), 14);
            protocol.Slots[1].Code = (UInt16)Int32.Parse(nextitem(ref work, ref holder, ref position));
            protocol.Slots[1].Kind = (Byte)Int32.Parse(nextitem(ref work, ref holder, ref position));
            protocol.Flags[1] = ("True" == nextitem(ref work, ref holder, ref position));
            protocol.Slots[2].Label = PacketDecoder.ByteStrings.ToBytes(nextitem(ref work, ref holder, ref position), 14);
            protocol.Slots[2].Code = (UInt16)Int32.Parse(nextitem(ref work, ref holder, ref position));
            protocol.Slots[2].Kind = (Byte)Int32.Parse(nextitem(ref work, ref holder, ref position));
            protocol.Flags[2] = ("True" == nextitem(ref work, ref holder, ref position));
            protocol.Slots[3].Label = PacketDecoder.ByteStrings.ToBytes(nextitem(ref work, ref holder, ref position), 14);
            protocol.Slots[3].Code = (UInt16)Int32.Parse(nextitem(ref work, ref holder, ref position));
            protocol.Slots[3].Kind = (Byte)Int32.Parse(nextitem(ref work, ref holder, ref position));
            protocol.Flags[3] = ("True" == nextitem(ref work, ref holder, ref position));

        }
        /// <summary>
        /// Parses one field line, from the trailer onward, into Fields[fieldindex] and saves it.
        /// The field takes slot number nextfield, which is then incremented, so slots are handed
        /// out in line order: starting from 1, three lines take slots 1, 2 and 3 and leave
        /// nextfield at 4. The record header is rebuilt and saved after every line, so the stored
        /// record gains one field per call.
        /// </summary>
        private void lastpart2(String holder, ref PacketDecoder.ProtocolDefinition record, ref int nextfield, ref int fieldindex, ref int position)
        {

            StringBuilder work = new StringBuilder();
            record.Trailer = PacketDecoder.ByteStrings.ToBytes(nextitem(ref work, ref holder, ref position), 35);
            record.FieldOffsets[fieldindex] = nextfield;
            nextfield = nextfield + 1;
            record.Fields[fieldindex].FieldName = nextitem(ref work, ref holder, ref position);
            record.Fields[fieldindex].Description = PacketDecoder.ByteStrings.ToBytes(nextitem(ref work, ref holder, ref position), 35);
            record.Fields[fieldindex].FieldType = Int32.Parse(nextitem(ref work, ref holder, ref position));
            record.Fields[fieldindex].SubType = Int32.Parse(nextitem(ref work, ref holder, ref position));
            record.Fields[fieldindex].Mode = Int32.Parse(nextitem(ref work, ref holder, ref position));
            record.Fields[fieldindex].Action = Int32.Parse(nextitem(ref work, ref holder, ref position));
            record.Fields[fieldindex].Flags = (Byte)(Int32.Parse(nextitem(ref work, ref holder, ref position)));
            // Bit 0 of Flags sets Present: Flags 3 gives true and Flags 2 gives false.
            if ((record.Fields[fieldindex].Flags & 1) == 1)
            {
                record.Fields[fieldindex].Present = true;
            }
            else
            {
                record.Fields[fieldindex].Present = false;
            }
            record.Fields[fieldindex].Size = Int32.Parse(nextitem(ref work, ref holder, ref position));
            record.Fields[fieldindex].Count = Int32.Parse(nextitem(ref work, ref holder, ref position));
            record.Fields[fieldindex].Separator = nextitem(ref work, ref holder, ref position);
            record.Fields[fieldindex].StartIndex = Int32.Parse(nextitem(ref work, ref holder, ref position));
            record.Fields[fieldindex].EndIndex = Int32.Parse(nextitem(ref work, ref holder, ref position));
            record.Fields[fieldindex].BitOffset = Int32.Parse(nextitem(ref work, ref holder, ref position));
            record.Fields[fieldindex].BitLength = Int32.Parse(nextitem(ref work, ref holder, ref position));
            record.Fields[fieldindex].Reserved = Int32.Parse(nextitem(ref work, ref holder, ref position));
            record.Fields[fieldindex].Extension = PacketDecoder.ByteStrings.ToBytes(nextitem(ref work, ref holder, ref position), 20);
            record.Fields[fieldindex].Display = (Byte)(Int32.Parse(nextitem(ref work, ref holder, ref position)));
            record.Fields[fieldindex].Repeat = (Byte)(Int32.Parse(nextitem(ref work, ref holder, ref position)));
            record.Fields[fieldindex].Terminator = (Byte)(Int32.Parse(nextitem(ref work, ref holder, ref position)));
            record.Fields[fieldindex].SecondaryLength = (Byte)(Int32.Parse(nextitem(ref work, ref holder, ref position)));
            record.Fields[fieldindex].LowText = nextitem(ref work, ref holder, ref position);
            record.Fields[fieldindex].HighText = nextitem(ref work, ref holder, ref position);
            // Takes the token's first character as the byte; an empty token throws
            // IndexOutOfRangeException.
            record.Fields[fieldindex].Encoding = (Byte)((nextitem(ref work, ref holder, ref position))[0]);
            record.Fields[fieldindex].Repeating = ("True" == nextitem(ref work, ref holder, ref position));
            record.Fields[fieldindex].Format = (Byte)(Int32.Parse(nextitem(ref work, ref holder, ref position)));
            record.Fields[fieldindex].CipherMode = (Byte)(Int32.Parse(nextitem(ref work, ref holder, ref position)));
            record.Fields[fieldindex].Comparison = (Byte)(Int32.Parse(nextitem(ref work, ref holder, ref position)));
            record.Fields[fieldindex].Alignment = (Byte)(Int32.Parse(nextitem(ref work, ref holder, ref position)));
            // The header is filled before the record is saved, then the field buffer is written at
            // its slot number. fieldindex is advanced last, so the next line fills the following
            // entry.
            record.FillHeader();
            record.SaveToDatabase();
            record.Fields[fieldindex].SaveToBuffer();
            record.Fields[fieldindex].WriteDefinition(record.FieldOffsets[fieldindex]);
            fieldindex = fieldindex + 1;

        }
        /// <summary>
        /// Returns the text from position up to the next comma and leaves position just past that
        /// comma. At the end of the line it returns what is left, then empty strings on later
        /// calls. There is no quoting. Example: on P,IP,x, starting at position 0 it returns P with
        /// position 2, then IP with position 5.
        /// </summary>
        private String nextitem(ref StringBuilder work, ref String holder, ref Int32 position)
        {
            work.Length = 0;

            for (int count = position; count < holder.Length; ++count)
            {
                if (holder[count] != ',')
                {

                    work.Append(holder[count]);

                }
                else
                {
                    position = position + 1;
                    return work.ToString();
                }
                position = position + 1;

            }
            return work.ToString();


        }

        private void c_activate_Click(object sender, System.EventArgs e)
        {
            // Clicking here is the only way to make the two clear buttons usable, and they stay
            // enabled afterwards.
            clearcodes.Enabled = true;
            cleardatabase.Enabled = true;
        }


    }
}
