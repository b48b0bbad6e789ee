/*
 * Shows a block of bytes in a DataGrid bound to a DataTable, and keeps each hex cell in step with
 * its character cell. Grid column 0 holds the row address, columns 1 to bytesPerRow hold bytes and
 * the next bytesPerRow columns hold characters, and all index arithmetic relies on that order. The
 * mouse handlers store the cell under the pointer in currentRow and currentColumn. The cell-change
 * and Enter-key handlers then convert that stored cell, not the grid's current cell. The read
 * methods turn a linear byte offset into a row and column using bytesPerRow.
 */
namespace HexEdit {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;

	/// <summary>
	/// Fills itself with one DataGrid docked to fill the control and exposes that grid as a public
	/// field, so callers can read and write cells through the grid's [row, column] indexer as well
	/// as through the read and clear methods.
	/// </summary>
	public class HexEditor : System.Windows.Forms.UserControl {

		/// <summary>
		/// The grid's indexer counts columns in the table style's order, not in rawBytes' order,
		/// where addressstart comes after the 32 byte columns.
		/// </summary>
		public System.Windows.Forms.DataGrid HexGrid;
		/// <summary>
		/// Holds rawBytes under an en-US locale. The grid binds to the table directly, not through
		/// this set.
		/// </summary>
		private System.Data.DataSet dataSet;
		/// <summary>
		/// Bound table with 32 byte columns, the addressstart key column, then 32 string columns
		/// added in InitializeComponent. Each row holds one line of bytesPerRow bytes.
		/// </summary>
		private System.Data.DataTable rawBytes;
		private System.Data.DataColumn dataColumn1;
		private System.Data.DataColumn dataColumn2;
		private System.Data.DataColumn dataColumn3;
		private System.Data.DataColumn dataColumn4;
		private System.Data.DataColumn dataColumn5;
		private System.Data.DataColumn dataColumn6;
		private System.Data.DataColumn dataColumn7;
		private System.Data.DataColumn dataColumn8;
		private System.Data.DataColumn dataColumn9;
		private System.Data.DataColumn dataColumn10;
		private System.Data.DataColumn dataColumn11;
		private System.Data.DataColumn dataColumn12;
		private System.Data.DataColumn dataColumn13;
		private System.Data.DataColumn dataColumn14;
		private System.Data.DataColumn dataColumn15;
		private System.Data.DataColumn dataColumn16;
		private System.Windows.Forms.DataGridTableStyle tableStyle;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn1;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn2;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn3;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn4;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn5;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn6;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn7;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn8;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn9;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn10;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn11;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn12;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn13;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn14;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn15;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn16;
		private System.Data.DataColumn dataColumn17;
		private System.Data.DataColumn dataColumn18;
		private System.Data.DataColumn dataColumn19;
		private System.Data.DataColumn dataColumn20;
		private System.Data.DataColumn dataColumn21;
		private System.Data.DataColumn dataColumn22;
		private System.Data.DataColumn dataColumn23;
		private System.Data.DataColumn dataColumn24;
		private System.Data.DataColumn dataColumn25;
		private System.Data.DataColumn dataColumn26;
		private System.Data.DataColumn dataColumn27;
		private System.Data.DataColumn dataColumn28;
		private System.Data.DataColumn dataColumn29;
		private System.Data.DataColumn dataColumn30;
		private System.Data.DataColumn dataColumn31;
		private System.Data.DataColumn dataColumn32;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn17;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn18;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn19;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn20;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn21;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn22;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn23;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn24;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn25;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn26;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn27;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn28;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn29;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn30;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn31;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn32;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn33;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn34;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn35;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn36;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn37;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn38;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn39;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn40;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn41;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn42;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn43;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn44;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn45;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn46;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn47;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn48;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn49;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn50;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn51;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn52;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn53;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn54;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn55;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn56;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn57;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn58;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn59;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn60;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn61;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn62;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn63;
		private System.Windows.Forms.DataGridTextBoxColumn gridColumn64;
		/// <summary>
		/// Int16 primary key holding each row's first offset. Starts up to 63 * 32 = 2016 fit
		/// easily, but a start above 32767 would not fit the type.
		/// </summary>
		private System.Data.DataColumn addressStartColumn;
		/// <summary>
		/// Read-only and formatted X3, so grid column 0 shows addresses such as 7E0 and cannot be
		/// edited in place.
		/// </summary>
		private System.Windows.Forms.DataGridTextBoxColumn addressColumnStyle;
		/// <summary>
		/// Cell last recorded by the mouse handlers. Both conversion handlers act on this cell. It
		/// is not refreshed by keyboard navigation.
		/// </summary>
		private int currentRow;
		private int currentColumn;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// These drive the address numbering, the offset arithmetic and the range checks. The
		/// defaults match the 32 byte columns and 64 rows built by the constructor.
		/// </summary>
		private int bytesPerRow = 32, rowCount = 64;
		/// <summary>
		/// Stays true until the first CurrentCellChanged event. That event is swallowed, and
		/// MouseDown records cells only while this is set.
		/// </summary>
		private bool firstCellChange = true;

		public HexEditor() {
			this.InitializeComponent();

			// Rows are created here, after InitializeComponent has built the columns, so
			// SetDimensions called later does not change how many rows exist.
			for(int row = 0; row < rowCount; row++) {
				// A new row has every byte and character cell set to DBNull until something is
				// written, and the read methods return such cells as 0.
				DataRow datarow = rawBytes.NewRow();
				// Each row's key is its first byte offset. Row 2 gets 2 * 32 = 64, which the X3
				// style shows as 040. These values are distinct multiples, so the unique primary
				// key accepts them.
				datarow["addressstart"] = row * bytesPerRow;
				// Through the binding, each added row appears in the grid as one more line. A
				// repeated addressstart would be refused by the primary key.
				rawBytes.Rows.Add(datarow);
			}
		} /* end constructor */

		/// <summary>
		/// Disposes components only on explicit disposal. The base call runs either way.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		} /* end Dispose */


		/// <summary>
		/// The table style's MappingName equals the table name "rawbytes", so the style applies to
		/// the bound table. Its column list fixes the grid indexes: address, then 32 hex columns
		/// formatted X2, then 32 character columns whose headers repeat the in-row offsets 0 to 1F.
		/// </summary>
		private void InitializeComponent() {
			this.HexGrid = new System.Windows.Forms.DataGrid();
			this.rawBytes = new System.Data.DataTable();
			this.dataColumn1 = new System.Data.DataColumn();
			this.dataColumn2 = new System.Data.DataColumn();
			this.dataColumn3 = new System.Data.DataColumn();
			this.dataColumn4 = new System.Data.DataColumn();
			this.dataColumn5 = new System.Data.DataColumn();
			this.dataColumn6 = new System.Data.DataColumn();
			this.dataColumn7 = new System.Data.DataColumn();
			this.dataColumn8 = new System.Data.DataColumn();
			this.dataColumn9 = new System.Data.DataColumn();
			this.dataColumn10 = new System.Data.DataColumn();
			this.dataColumn11 = new System.Data.DataColumn();
			this.dataColumn12 = new System.Data.DataColumn();
			this.dataColumn13 = new System.Data.DataColumn();
			this.dataColumn14 = new System.Data.DataColumn();
			this.dataColumn15 = new System.Data.DataColumn();
			this.dataColumn16 = new System.Data.DataColumn();
			this.dataColumn17 = new System.Data.DataColumn();
			this.dataColumn18 = new System.Data.DataColumn();
			this.dataColumn19 = new System.Data.DataColumn();
			this.dataColumn20 = new System.Data.DataColumn();
			this.dataColumn21 = new System.Data.DataColumn();
			this.dataColumn22 = new System.Data.DataColumn();
			this.dataColumn23 = new System.Data.DataColumn();
			this.dataColumn24 = new System.Data.DataColumn();
			this.dataColumn25 = new System.Data.DataColumn();
			this.dataColumn26 = new System.Data.DataColumn();
			this.dataColumn27 = new System.Data.DataColumn();
			this.dataColumn28 = new System.Data.DataColumn();
			this.dataColumn29 = new System.Data.DataColumn();
			this.dataColumn30 = new System.Data.DataColumn();
			this.dataColumn31 = new System.Data.DataColumn();
			this.dataColumn32 = new System.Data.DataColumn();
			this.addressStartColumn = new System.Data.DataColumn();
			this.tableStyle = new System.Windows.Forms.DataGridTableStyle();
			this.addressColumnStyle = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn3 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn4 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn5 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn6 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn7 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn8 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn9 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn10 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn11 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn12 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn13 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn14 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn15 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn16 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn17 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn18 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn19 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn20 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn21 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn22 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn23 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn24 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn25 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn26 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn27 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn28 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn29 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn30 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn31 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn32 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn33 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn34 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn35 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn36 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn37 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn38 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn39 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn40 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn41 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn42 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn43 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn44 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn45 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn46 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn47 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn48 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn49 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn50 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn51 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn52 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn53 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn54 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn55 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn56 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn57 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn58 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn59 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn60 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn61 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn62 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn63 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gridColumn64 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataSet = new System.Data.DataSet();
			((System.ComponentModel.ISupportInitialize)(this.HexGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rawBytes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
			this.SuspendLayout();
			// 
			// hexgrid
			// 
			this.HexGrid.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Bold);
			this.HexGrid.CaptionVisible = false;
			this.HexGrid.DataMember = "";
			this.HexGrid.DataSource = this.rawBytes;
			this.HexGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.HexGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.HexGrid.Location = new System.Drawing.Point(0, 0);
			this.HexGrid.Name = "hexgrid";
			this.HexGrid.ParentRowsVisible = false;
			this.HexGrid.RowHeaderWidth = 15;
			this.HexGrid.Size = new System.Drawing.Size(864, 136);
			this.HexGrid.TabIndex = 0;
			this.HexGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																						this.tableStyle});
			this.HexGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HexGrid_MouseDown);
			this.HexGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.HexGrid_KeyUp);
			this.HexGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.HexGrid_MouseUp);
			this.HexGrid.CurrentCellChanged += new System.EventHandler(this.HexGrid_CurrentCellChanged);
			// 
			// rawbytes
			// 
			this.rawBytes.Columns.AddRange(new System.Data.DataColumn[] {
																					 this.dataColumn1,
																					 this.dataColumn2,
																					 this.dataColumn3,
																					 this.dataColumn4,
																					 this.dataColumn5,
																					 this.dataColumn6,
																					 this.dataColumn7,
																					 this.dataColumn8,
																					 this.dataColumn9,
																					 this.dataColumn10,
																					 this.dataColumn11,
																					 this.dataColumn12,
																					 this.dataColumn13,
																					 this.dataColumn14,
																					 this.dataColumn15,
																					 this.dataColumn16,
																					 this.dataColumn17,
																					 this.dataColumn18,
																					 this.dataColumn19,
																					 this.dataColumn20,
																					 this.dataColumn21,
																					 this.dataColumn22,
																					 this.dataColumn23,
																					 this.dataColumn24,
																					 this.dataColumn25,
																					 this.dataColumn26,
																					 this.dataColumn27,
																					 this.dataColumn28,
																					 this.dataColumn29,
																					 this.dataColumn30,
																					 this.dataColumn31,
																					 this.dataColumn32,
																					 this.addressStartColumn});
			this.rawBytes.Constraints.AddRange(new System.Data.Constraint[] {
																						new System.Data.UniqueConstraint("Constraint1", new string[] {
																																						 "addressstart"}, true)});
			this.rawBytes.PrimaryKey = new System.Data.DataColumn[] {
																				this.addressStartColumn};
			this.rawBytes.TableName = "rawbytes";
			// 
			// Column1
			// 
			this.dataColumn1.ColumnName = "Column1";
			this.dataColumn1.DataType = typeof(byte);
			// 
			// Column2
			// 
			this.dataColumn2.ColumnName = "Column2";
			this.dataColumn2.DataType = typeof(byte);
			// 
			// Column3
			// 
			this.dataColumn3.ColumnName = "Column3";
			this.dataColumn3.DataType = typeof(byte);
			// 
			// Column4
			// 
			this.dataColumn4.ColumnName = "Column4";
			this.dataColumn4.DataType = typeof(byte);
			// 
			// Column5
			// 
			this.dataColumn5.ColumnName = "Column5";
			this.dataColumn5.DataType = typeof(byte);
			// 
			// Column6
			// 
			this.dataColumn6.ColumnName = "Column6";
			this.dataColumn6.DataType = typeof(byte);
			// 
			// Column7
			// 
			this.dataColumn7.ColumnName = "Column7";
			this.dataColumn7.DataType = typeof(byte);
			// 
			// Column8
			// 
			this.dataColumn8.ColumnName = "Column8";
			this.dataColumn8.DataType = typeof(byte);
			// 
			// Column9
			// 
			this.dataColumn9.ColumnName = "Column9";
			this.dataColumn9.DataType = typeof(byte);
			// 
			// Column10
			// 
			this.dataColumn10.ColumnName = "Column10";
			this.dataColumn10.DataType = typeof(byte);
			// 
			// Column11
			// 
			this.dataColumn11.ColumnName = "Column11";
			this.dataColumn11.DataType = typeof(byte);
			// 
			// Column12
			// 
			this.dataColumn12.ColumnName = "Column12";
			this.dataColumn12.DataType = typeof(byte);
			// 
			// Column13
			// 
			this.dataColumn13.ColumnName = "Column13";
			this.dataColumn13.DataType = typeof(byte);
			// 
			// Column14
			// 
			this.dataColumn14.ColumnName = "Column14";
			this.dataColumn14.DataType = typeof(byte);
			// 
			// Column15
			// 
			this.dataColumn15.ColumnName = "Column15";
			this.dataColumn15.DataType = typeof(byte);
			// 
			// Column16
			// 
			this.dataColumn16.ColumnName = "Column16";
			this.dataColumn16.DataType = typeof(byte);
			// 
			// Column17
			// 
			this.dataColumn17.ColumnName = "Column17";
			this.dataColumn17.DataType = typeof(byte);
			// 
			// Column18
			// 
			this.dataColumn18.ColumnName = "Column18";
			this.dataColumn18.DataType = typeof(byte);
			// 
			// Column19
			// 
			this.dataColumn19.ColumnName = "Column19";
			this.dataColumn19.DataType = typeof(byte);
			// 
			// Column20
			// 
			this.dataColumn20.ColumnName = "Column20";
			this.dataColumn20.DataType = typeof(byte);
			// 
			// Column21
			// 
			this.dataColumn21.ColumnName = "Column21";
			this.dataColumn21.DataType = typeof(byte);
			// 
			// Column22
			// 
			this.dataColumn22.ColumnName = "Column22";
			this.dataColumn22.DataType = typeof(byte);
			// 
			// Column23
			// 
			this.dataColumn23.ColumnName = "Column23";
			this.dataColumn23.DataType = typeof(byte);
			// 
			// Column24
			// 
			this.dataColumn24.ColumnName = "Column24";
			this.dataColumn24.DataType = typeof(byte);
			// 
			// Column25
			// 
			this.dataColumn25.ColumnName = "Column25";
			this.dataColumn25.DataType = typeof(byte);
			// 
			// Column26
			// 
			this.dataColumn26.ColumnName = "Column26";
			this.dataColumn26.DataType = typeof(byte);
			// 
			// Column27
			// 
			this.dataColumn27.ColumnName = "Column27";
			this.dataColumn27.DataType = typeof(byte);
			// 
			// Column28
			// 
			this.dataColumn28.ColumnName = "Column28";
			this.dataColumn28.DataType = typeof(byte);
			// 
			// Column29
			// 
			this.dataColumn29.ColumnName = "Column29";
			this.dataColumn29.DataType = typeof(byte);
			// 
			// Column30
			// 
			this.dataColumn30.ColumnName = "Column30";
			this.dataColumn30.DataType = typeof(byte);
			// 
			// Column31
			// 
			this.dataColumn31.ColumnName = "Column31";
			this.dataColumn31.DataType = typeof(byte);
			// 
			// Column32
			// 
			this.dataColumn32.ColumnName = "Column32";
			this.dataColumn32.DataType = typeof(byte);
			// 
			// addressstart
			// 
			this.addressStartColumn.AllowDBNull = false;
			this.addressStartColumn.Caption = "address";
			this.addressStartColumn.ColumnName = "addressstart";
			this.addressStartColumn.DataType = typeof(System.Int16);
			for(int i = 33; i <= 64; i++) this.rawBytes.Columns.Add("Column" + i, typeof(string)); // the character columns
			// 
			// tableStyle
			// 
			this.tableStyle.DataGrid = this.HexGrid;
			this.tableStyle.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																											this.addressColumnStyle,
																											this.gridColumn1,
																											this.gridColumn2,
																											this.gridColumn3,
																											this.gridColumn4,
																											this.gridColumn5,
																											this.gridColumn6,
																											this.gridColumn7,
																											this.gridColumn8,
																											this.gridColumn9,
																											this.gridColumn10,
																											this.gridColumn11,
																											this.gridColumn12,
																											this.gridColumn13,
																											this.gridColumn14,
																											this.gridColumn15,
																											this.gridColumn16,
																											this.gridColumn17,
																											this.gridColumn18,
																											this.gridColumn19,
																											this.gridColumn20,
																											this.gridColumn21,
																											this.gridColumn22,
																											this.gridColumn23,
																											this.gridColumn24,
																											this.gridColumn25,
																											this.gridColumn26,
																											this.gridColumn27,
																											this.gridColumn28,
																											this.gridColumn29,
																											this.gridColumn30,
																											this.gridColumn31,
																											this.gridColumn32,
																											this.gridColumn33,
																											this.gridColumn34,
																											this.gridColumn35,
																											this.gridColumn36,
																											this.gridColumn37,
																											this.gridColumn38,
																											this.gridColumn39,
																											this.gridColumn40,
																											this.gridColumn41,
																											this.gridColumn42,
																											this.gridColumn43,
																											this.gridColumn44,
																											this.gridColumn45,
																											this.gridColumn46,
																											this.gridColumn47,
																											this.gridColumn48,
																											this.gridColumn49,
																											this.gridColumn50,
																											this.gridColumn51,
																											this.gridColumn52,
																											this.gridColumn53,
																											this.gridColumn54,
																											this.gridColumn55,
																											this.gridColumn56,
																											this.gridColumn57,
																											this.gridColumn58,
																											this.gridColumn59,
																											this.gridColumn60,
																											this.gridColumn61,
																											this.gridColumn62,
																											this.gridColumn63,
																											this.gridColumn64});
			this.tableStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.tableStyle.MappingName = "rawbytes";
			this.tableStyle.PreferredColumnWidth = 90;
			this.tableStyle.RowHeaderWidth = 15;
			// 
			// addressColumnStyle
			// 
			this.addressColumnStyle.Format = "X3";
			this.addressColumnStyle.FormatInfo = null;
			this.addressColumnStyle.HeaderText = "addr";
			this.addressColumnStyle.MappingName = "addressstart";
			this.addressColumnStyle.NullText = "";
			this.addressColumnStyle.ReadOnly = true;
			this.addressColumnStyle.Width = 40;
			// 
			// Column1
			// 
			this.gridColumn1.Format = "X2";
			this.gridColumn1.FormatInfo = null;
			this.gridColumn1.HeaderText = "0";
			this.gridColumn1.MappingName = "Column1";
			this.gridColumn1.NullText = "";
			this.gridColumn1.Width = 25;
			// 
			// Column2
			// 
			this.gridColumn2.Format = "X2";
			this.gridColumn2.FormatInfo = null;
			this.gridColumn2.HeaderText = "1";
			this.gridColumn2.MappingName = "Column2";
			this.gridColumn2.NullText = "";
			this.gridColumn2.Width = 25;
			// 
			// Column3
			// 
			this.gridColumn3.Format = "X2";
			this.gridColumn3.FormatInfo = null;
			this.gridColumn3.HeaderText = "2";
			this.gridColumn3.MappingName = "Column3";
			this.gridColumn3.NullText = "";
			this.gridColumn3.Width = 25;
			// 
			// Column4
			// 
			this.gridColumn4.Format = "X2";
			this.gridColumn4.FormatInfo = null;
			this.gridColumn4.HeaderText = "3";
			this.gridColumn4.MappingName = "Column4";
			this.gridColumn4.NullText = "";
			this.gridColumn4.Width = 25;
			// 
			// Column5
			// 
			this.gridColumn5.Format = "X2";
			this.gridColumn5.FormatInfo = null;
			this.gridColumn5.HeaderText = "4";
			this.gridColumn5.MappingName = "Column5";
			this.gridColumn5.NullText = "";
			this.gridColumn5.Width = 25;
			// 
			// Column6
			// 
			this.gridColumn6.Format = "X2";
			this.gridColumn6.FormatInfo = null;
			this.gridColumn6.HeaderText = "5";
			this.gridColumn6.MappingName = "Column6";
			this.gridColumn6.NullText = "";
			this.gridColumn6.Width = 25;
			// 
			// Column7
			// 
			this.gridColumn7.Format = "X2";
			this.gridColumn7.FormatInfo = null;
			this.gridColumn7.HeaderText = "6";
			this.gridColumn7.MappingName = "Column7";
			this.gridColumn7.NullText = "";
			this.gridColumn7.Width = 25;
			// 
			// Column8
			// 
			this.gridColumn8.Format = "X2";
			this.gridColumn8.FormatInfo = null;
			this.gridColumn8.HeaderText = "7";
			this.gridColumn8.MappingName = "Column8";
			this.gridColumn8.NullText = "";
			this.gridColumn8.Width = 25;
			// 
			// Column9
			// 
			this.gridColumn9.Format = "X2";
			this.gridColumn9.FormatInfo = null;
			this.gridColumn9.HeaderText = "8";
			this.gridColumn9.MappingName = "Column9";
			this.gridColumn9.NullText = "";
			this.gridColumn9.Width = 25;
			// 
			// Column10
			// 
			this.gridColumn10.Format = "X2";
			this.gridColumn10.FormatInfo = null;
			this.gridColumn10.HeaderText = "9";
			this.gridColumn10.MappingName = "Column10";
			this.gridColumn10.NullText = "";
			this.gridColumn10.Width = 25;
			// 
			// Column11
			// 
			this.gridColumn11.Format = "X2";
			this.gridColumn11.FormatInfo = null;
			this.gridColumn11.HeaderText = "A";
			this.gridColumn11.MappingName = "Column11";
			this.gridColumn11.NullText = "";
			this.gridColumn11.Width = 25;
			// 
			// Column12
			// 
			this.gridColumn12.Format = "X2";
			this.gridColumn12.FormatInfo = null;
			this.gridColumn12.HeaderText = "B";
			this.gridColumn12.MappingName = "Column12";
			this.gridColumn12.NullText = "";
			this.gridColumn12.Width = 25;
			// 
			// Column13
			// 
			this.gridColumn13.Format = "X2";
			this.gridColumn13.FormatInfo = null;
			this.gridColumn13.HeaderText = "C";
			this.gridColumn13.MappingName = "Column13";
			this.gridColumn13.NullText = "";
			this.gridColumn13.Width = 25;
			// 
			// Column14
			// 
			this.gridColumn14.Format = "X2";
			this.gridColumn14.FormatInfo = null;
			this.gridColumn14.HeaderText = "D";
			this.gridColumn14.MappingName = "Column14";
			this.gridColumn14.NullText = "";
			this.gridColumn14.Width = 25;
			// 
			// Column15
			// 
			this.gridColumn15.Format = "X2";
			this.gridColumn15.FormatInfo = null;
			this.gridColumn15.HeaderText = "E";
			this.gridColumn15.MappingName = "Column15";
			this.gridColumn15.NullText = "";
			this.gridColumn15.Width = 25;
			// 
			// Column16
			// 
			this.gridColumn16.Format = "X2";
			this.gridColumn16.FormatInfo = null;
			this.gridColumn16.HeaderText = "F";
			this.gridColumn16.MappingName = "Column16";
			this.gridColumn16.NullText = "";
			this.gridColumn16.Width = 25;
			// 
			// Column17
			// 
			this.gridColumn17.Format = "X2";
			this.gridColumn17.FormatInfo = null;
			this.gridColumn17.HeaderText = "10";
			this.gridColumn17.MappingName = "Column17";
			this.gridColumn17.NullText = "";
			this.gridColumn17.Width = 25;
			// 
			// Column18
			// 
			this.gridColumn18.Format = "X2";
			this.gridColumn18.FormatInfo = null;
			this.gridColumn18.HeaderText = "11";
			this.gridColumn18.MappingName = "Column18";
			this.gridColumn18.NullText = "";
			this.gridColumn18.Width = 25;
			// 
			// Column19
			// 
			this.gridColumn19.Format = "X2";
			this.gridColumn19.FormatInfo = null;
			this.gridColumn19.HeaderText = "12";
			this.gridColumn19.MappingName = "Column19";
			this.gridColumn19.NullText = "";
			this.gridColumn19.Width = 25;
			// 
			// Column20
			// 
			this.gridColumn20.Format = "X2";
			this.gridColumn20.FormatInfo = null;
			this.gridColumn20.HeaderText = "13";
			this.gridColumn20.MappingName = "Column20";
			this.gridColumn20.NullText = "";
			this.gridColumn20.Width = 25;
			// 
			// Column21
			// 
			this.gridColumn21.Format = "X2";
			this.gridColumn21.FormatInfo = null;
			this.gridColumn21.HeaderText = "14";
			this.gridColumn21.MappingName = "Column21";
			this.gridColumn21.NullText = "";
			this.gridColumn21.Width = 25;
			// 
			// Column22
			// 
			this.gridColumn22.Format = "X2";
			this.gridColumn22.FormatInfo = null;
			this.gridColumn22.HeaderText = "15";
			this.gridColumn22.MappingName = "Column22";
			this.gridColumn22.NullText = "";
			this.gridColumn22.Width = 25;
			// 
			// Column23
			// 
			this.gridColumn23.Format = "X2";
			this.gridColumn23.FormatInfo = null;
			this.gridColumn23.HeaderText = "16";
			this.gridColumn23.MappingName = "Column23";
			this.gridColumn23.NullText = "";
			this.gridColumn23.Width = 25;
			// 
			// Column24
			// 
			this.gridColumn24.Format = "X2";
			this.gridColumn24.FormatInfo = null;
			this.gridColumn24.HeaderText = "17";
			this.gridColumn24.MappingName = "Column24";
			this.gridColumn24.NullText = "";
			this.gridColumn24.Width = 25;
			// 
			// Column25
			// 
			this.gridColumn25.Format = "X2";
			this.gridColumn25.FormatInfo = null;
			this.gridColumn25.HeaderText = "18";
			this.gridColumn25.MappingName = "Column25";
			this.gridColumn25.NullText = "";
			this.gridColumn25.Width = 25;
			// 
			// Column26
			// 
			this.gridColumn26.Format = "X2";
			this.gridColumn26.FormatInfo = null;
			this.gridColumn26.HeaderText = "19";
			this.gridColumn26.MappingName = "Column26";
			this.gridColumn26.NullText = "";
			this.gridColumn26.Width = 25;
			// 
			// Column27
			// 
			this.gridColumn27.Format = "X2";
			this.gridColumn27.FormatInfo = null;
			this.gridColumn27.HeaderText = "1A";
			this.gridColumn27.MappingName = "Column27";
			this.gridColumn27.NullText = "";
			this.gridColumn27.Width = 25;
			// 
			// Column28
			// 
			this.gridColumn28.Format = "X2";
			this.gridColumn28.FormatInfo = null;
			this.gridColumn28.HeaderText = "1B";
			this.gridColumn28.MappingName = "Column28";
			this.gridColumn28.NullText = "";
			this.gridColumn28.Width = 25;
			// 
			// Column29
			// 
			this.gridColumn29.Format = "X2";
			this.gridColumn29.FormatInfo = null;
			this.gridColumn29.HeaderText = "1C";
			this.gridColumn29.MappingName = "Column29";
			this.gridColumn29.NullText = "";
			this.gridColumn29.Width = 25;
			// 
			// Column30
			// 
			this.gridColumn30.Format = "X2";
			this.gridColumn30.FormatInfo = null;
			this.gridColumn30.HeaderText = "1D";
			this.gridColumn30.MappingName = "Column30";
			this.gridColumn30.NullText = "";
			this.gridColumn30.Width = 25;
			// 
			// Column31
			// 
			this.gridColumn31.Format = "X2";
			this.gridColumn31.FormatInfo = null;
			this.gridColumn31.HeaderText = "1E";
			this.gridColumn31.MappingName = "Column31";
			this.gridColumn31.NullText = "";
			this.gridColumn31.Width = 25;
			// 
			// Column32
			// 
			this.gridColumn32.Format = "X2";
			this.gridColumn32.FormatInfo = null;
			this.gridColumn32.HeaderText = "1F";
			this.gridColumn32.MappingName = "Column32";
			this.gridColumn32.NullText = "";
			this.gridColumn32.Width = 25;
			// 
			// Column33
			// 
			this.gridColumn33.Format = "";
			this.gridColumn33.FormatInfo = null;
			this.gridColumn33.HeaderText = "0";
			this.gridColumn33.MappingName = "Column33";
			this.gridColumn33.NullText = "";
			this.gridColumn33.Width = 20;
			// 
			// Column34
			// 
			this.gridColumn34.Format = "";
			this.gridColumn34.FormatInfo = null;
			this.gridColumn34.HeaderText = "1";
			this.gridColumn34.MappingName = "Column34";
			this.gridColumn34.NullText = "";
			this.gridColumn34.Width = 20;
			// 
			// Column35
			// 
			this.gridColumn35.Format = "";
			this.gridColumn35.FormatInfo = null;
			this.gridColumn35.HeaderText = "2";
			this.gridColumn35.MappingName = "Column35";
			this.gridColumn35.NullText = "";
			this.gridColumn35.Width = 20;
			// 
			// Column36
			// 
			this.gridColumn36.Format = "";
			this.gridColumn36.FormatInfo = null;
			this.gridColumn36.HeaderText = "3";
			this.gridColumn36.MappingName = "Column36";
			this.gridColumn36.NullText = "";
			this.gridColumn36.Width = 20;
			// 
			// Column37
			// 
			this.gridColumn37.Format = "";
			this.gridColumn37.FormatInfo = null;
			this.gridColumn37.HeaderText = "4";
			this.gridColumn37.MappingName = "Column37";
			this.gridColumn37.NullText = "";
			this.gridColumn37.Width = 20;
			// 
			// Column38
			// 
			this.gridColumn38.Format = "";
			this.gridColumn38.FormatInfo = null;
			this.gridColumn38.HeaderText = "5";
			this.gridColumn38.MappingName = "Column38";
			this.gridColumn38.NullText = "";
			this.gridColumn38.Width = 20;
			// 
			// Column39
			// 
			this.gridColumn39.Format = "";
			this.gridColumn39.FormatInfo = null;
			this.gridColumn39.HeaderText = "6";
			this.gridColumn39.MappingName = "Column39";
			this.gridColumn39.NullText = "";
			this.gridColumn39.Width = 20;
			// 
			// Column40
			// 
			this.gridColumn40.Format = "";
			this.gridColumn40.FormatInfo = null;
			this.gridColumn40.HeaderText = "7";
			this.gridColumn40.MappingName = "Column40";
			this.gridColumn40.NullText = "";
			this.gridColumn40.Width = 20;
			// 
			// Column41
			// 
			this.gridColumn41.Format = "";
			this.gridColumn41.FormatInfo = null;
			this.gridColumn41.HeaderText = "8";
			this.gridColumn41.MappingName = "Column41";
			this.gridColumn41.NullText = "";
			this.gridColumn41.Width = 20;
			// 
			// Column42
			// 
			this.gridColumn42.Format = "";
			this.gridColumn42.FormatInfo = null;
			this.gridColumn42.HeaderText = "9";
			this.gridColumn42.MappingName = "Column42";
			this.gridColumn42.NullText = "";
			this.gridColumn42.Width = 20;
			// 
			// Column43
			// 
			this.gridColumn43.Format = "";
			this.gridColumn43.FormatInfo = null;
			this.gridColumn43.HeaderText = "A";
			this.gridColumn43.MappingName = "Column43";
			this.gridColumn43.NullText = "";
			this.gridColumn43.Width = 20;
			// 
			// Column44
			// 
			this.gridColumn44.Format = "";
			this.gridColumn44.FormatInfo = null;
			this.gridColumn44.HeaderText = "B";
			this.gridColumn44.MappingName = "Column44";
			this.gridColumn44.NullText = "";
			this.gridColumn44.Width = 20;
			// 
			// Column45
			// 
			this.gridColumn45.Format = "";
			this.gridColumn45.FormatInfo = null;
			this.gridColumn45.HeaderText = "C";
			this.gridColumn45.MappingName = "Column45";
			this.gridColumn45.NullText = "";
			this.gridColumn45.Width = 20;
			// 
			// Column46
			// 
			this.gridColumn46.Format = "";
			this.gridColumn46.FormatInfo = null;
			this.gridColumn46.HeaderText = "D";
			this.gridColumn46.MappingName = "Column46";
			this.gridColumn46.NullText = "";
			this.gridColumn46.Width = 20;
			// 
			// Column47
			// 
			this.gridColumn47.Format = "";
			this.gridColumn47.FormatInfo = null;
			this.gridColumn47.HeaderText = "E";
			this.gridColumn47.MappingName = "Column47";
			this.gridColumn47.NullText = "";
			this.gridColumn47.Width = 20;
			// 
			// Column48
			// 
			this.gridColumn48.Format = "";
			this.gridColumn48.FormatInfo = null;
			this.gridColumn48.HeaderText = "F";
			this.gridColumn48.MappingName = "Column48";
			this.gridColumn48.NullText = "";
			this.gridColumn48.Width = 20;
			// 
			// Column49
			// 
			this.gridColumn49.Format = "";
			this.gridColumn49.FormatInfo = null;
			this.gridColumn49.HeaderText = "10";
			this.gridColumn49.MappingName = "Column49";
			this.gridColumn49.NullText = "";
			this.gridColumn49.Width = 18;
			// 
			// Column50
			// 
			this.gridColumn50.Format = "";
			this.gridColumn50.FormatInfo = null;
			this.gridColumn50.HeaderText = "11";
			this.gridColumn50.MappingName = "Column50";
			this.gridColumn50.NullText = "";
			this.gridColumn50.Width = 18;
			// 
			// Column51
			// 
			this.gridColumn51.Format = "";
			this.gridColumn51.FormatInfo = null;
			this.gridColumn51.HeaderText = "12";
			this.gridColumn51.MappingName = "Column51";
			this.gridColumn51.NullText = "";
			this.gridColumn51.Width = 18;
			// 
			// Column52
			// 
			this.gridColumn52.Format = "";
			this.gridColumn52.FormatInfo = null;
			this.gridColumn52.HeaderText = "13";
			this.gridColumn52.MappingName = "Column52";
			this.gridColumn52.NullText = "";
			this.gridColumn52.Width = 18;
			// 
			// Column53
			// 
			this.gridColumn53.Format = "";
			this.gridColumn53.FormatInfo = null;
			this.gridColumn53.HeaderText = "14";
			this.gridColumn53.MappingName = "Column53";
			this.gridColumn53.NullText = "";
			this.gridColumn53.Width = 18;
			// 
			// Column54
			// 
			this.gridColumn54.Format = "";
			this.gridColumn54.FormatInfo = null;
			this.gridColumn54.HeaderText = "15";
			this.gridColumn54.MappingName = "Column54";
			this.gridColumn54.NullText = "";
			this.gridColumn54.Width = 18;
			// 
			// Column55
			// 
			this.gridColumn55.Format = "";
			this.gridColumn55.FormatInfo = null;
			this.gridColumn55.HeaderText = "16";
			this.gridColumn55.MappingName = "Column55";
			this.gridColumn55.NullText = "";
			this.gridColumn55.Width = 18;
			// 
			// Column56
			// 
			this.gridColumn56.Format = "";
			this.gridColumn56.FormatInfo = null;
			this.gridColumn56.HeaderText = "17";
			this.gridColumn56.MappingName = "Column56";
			this.gridColumn56.NullText = "";
			this.gridColumn56.Width = 18;
			// 
			// Column57
			// 
			this.gridColumn57.Format = "";
			this.gridColumn57.FormatInfo = null;
			this.gridColumn57.HeaderText = "18";
			this.gridColumn57.MappingName = "Column57";
			this.gridColumn57.NullText = "";
			this.gridColumn57.Width = 18;
			// 
			// Column58
			// 
			this.gridColumn58.Format = "";
			this.gridColumn58.FormatInfo = null;
			this.gridColumn58.HeaderText = "19";
			this.gridColumn58.MappingName = "Column58";
			this.gridColumn58.NullText = "";
			this.gridColumn58.Width = 18;
			// 
			// Column59
			// 
			this.gridColumn59.Format = "";
			this.gridColumn59.FormatInfo = null;
			this.gridColumn59.HeaderText = "1A";
			this.gridColumn59.MappingName = "Column59";
			this.gridColumn59.NullText = "";
			this.gridColumn59.Width = 18;
			// 
			// Column60
			// 
			this.gridColumn60.Format = "";
			this.gridColumn60.FormatInfo = null;
			this.gridColumn60.HeaderText = "1B";
			this.gridColumn60.MappingName = "Column60";
			this.gridColumn60.NullText = "";
			this.gridColumn60.Width = 18;
			// 
			// Column61
			// 
			this.gridColumn61.Format = "";
			this.gridColumn61.FormatInfo = null;
			this.gridColumn61.HeaderText = "1C";
			this.gridColumn61.MappingName = "Column61";
			this.gridColumn61.NullText = "";
			this.gridColumn61.Width = 20;
			// 
			// Column62
			// 
			this.gridColumn62.Format = "";
			this.gridColumn62.FormatInfo = null;
			this.gridColumn62.HeaderText = "1D";
			this.gridColumn62.MappingName = "Column62";
			this.gridColumn62.NullText = "";
			this.gridColumn62.Width = 20;
			// 
			// Column63
			// 
			this.gridColumn63.Format = "";
			this.gridColumn63.FormatInfo = null;
			this.gridColumn63.HeaderText = "1E";
			this.gridColumn63.MappingName = "Column63";
			this.gridColumn63.NullText = "";
			this.gridColumn63.Width = 20;
			// 
			// Column64
			// 
			this.gridColumn64.Format = "";
			this.gridColumn64.FormatInfo = null;
			this.gridColumn64.HeaderText = "1F";
			this.gridColumn64.MappingName = "Column64";
			this.gridColumn64.NullText = "";
			this.gridColumn64.Width = 20;
			// 
			// NewDataSet
			// 
			this.dataSet.DataSetName = "NewDataSet";
			this.dataSet.Locale = new System.Globalization.CultureInfo("en-US");
			this.dataSet.Tables.AddRange(new System.Data.DataTable[] {
																   this.rawBytes});
			// 
			// HexEdit
			// 
			this.Controls.Add(this.HexGrid);
			this.Name = "HexEdit";
			this.Size = new System.Drawing.Size(864, 136);
			((System.ComponentModel.ISupportInitialize)(this.HexGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rawBytes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Only the two counts change. No rows or columns are added or removed, so offsets computed
		/// afterwards assume the new width over the existing grid.
		/// </summary>
		public void SetDimensions(int columns, int rows) {
			bytesPerRow = columns;
			// ClearCells and the row checks in the handlers use this count, but the grid holds
			// only the 64 rows built in the constructor.
			rowCount = rows;
		} /* end SetDimensions */

		public uint ReadByte(int offset) {
			// Integer division picks the line. With the default width, offsets 0 to 31 are row 0
			// and 32 to 63 are row 1. Nothing checks the offset, so it must lie within the rows
			// that exist.
			int row = offset / bytesPerRow;
			// This equals offset % bytesPerRow + 1, where the +1 skips the address column. For
			// offset 70 with 32 per row: row 70 / 32 = 2, column 71 - 64 = 7, the byte headed 6 at
			// address 040.
			int column = (offset + 1) - (row * bytesPerRow);
			// An empty or cleared cell reads as 0, so a zero byte and an empty cell cannot be told
			// apart.
			if(((HexGrid[row, column] == null) | (HexGrid[row, column] == DBNull.Value))) {
				return 0;
			} else {
				// The hex cells hold bytes, so the result ranges from 0 to 255 even though the
				// return type is uint.
				return (uint)Convert.ToInt32(HexGrid[row, column]);
			}
		} /* end ReadByte */

		public ushort ReadUInt16(int offset) {
			// Both bytes start at 0, so an empty branch below leaves that byte as zero.
			ushort highByte = 0;
			ushort lowByte = 0;
			int row = offset / bytesPerRow;
			int column = (offset + 1) - (row * bytesPerRow);
			if(((HexGrid[row, column] == null) | (HexGrid[row, column] == DBNull.Value))) {
			} else {
				// Convert.ToUInt16 widens the stored byte, and the mask below keeps only its low
				// eight bits.
				highByte = Convert.ToUInt16(HexGrid[row, column]);
			}
			// The second byte's position is recomputed, so a value may span two rows. Start 31
			// reads row 0 column 32, then row 1 column 1.
			row = (offset + 1) / bytesPerRow;
			column = ((offset + 1) + 1) - (row * bytesPerRow);
			if(((HexGrid[row, column] == null) | (HexGrid[row, column] == DBNull.Value))) {
			} else {
				lowByte = Convert.ToUInt16(HexGrid[row, column]);
			}
			// The first byte is the high byte. Bytes 12 and 34 give 0x1234, and an empty cell
			// contributes 0.
			return (ushort)(((highByte << 8) & 0xFF00) + (lowByte & 0x00FF));
		} /* end ReadUInt16 */

		/// <summary>
		/// Only the hex cells are set to DBNull. The address column and the character columns keep
		/// their values.
		/// </summary>
		public void ClearCells() {
			// Visits rows 0 to rowCount - 1 and grid columns 1 to bytesPerRow, which with the
			// defaults is 64 * 32 = 2048 hex cells.
			for(int i = 0; i < rowCount; i++) {
				for(int j = 1; j <= bytesPerRow; j++) {
					HexGrid[i, j] = DBNull.Value;
				}
			}
		} /* end ClearCells */

		private void HexGrid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			// Before the first cell change, the pressed cell is captured here. After that, only
			// MouseUp updates the recorded cell.
			if(firstCellChange) {
				// HitTest turns the pointer position into grid row and column indexes in the same
				// layout the handlers use.
				DataGrid.HitTestInfo target = HexGrid.HitTest(e.X, e.Y);
				// HitTest reports row -1 outside the cells. This check lets that value through,
				// and the negative-row check in CurrentCellChanged rejects it later.
				if(target.Row > rowCount) {
					return;
				}
				// MouseUp later overwrites these values, so a press and a release on different
				// cells leave the released cell recorded.
				currentRow = target.Row;
				currentColumn = target.Column;
			}
		} /* end hexgrid click */

		/// <summary>
		/// Runs after the grid moves its current cell. It converts the cell recorded by the last
		/// mouse event, which has not been updated from the grid at this point.
		/// </summary>
		private void HexGrid_CurrentCellChanged(object sender, EventArgs e) {
			/* ugly gross ASCII / hex conversion shite */

			if(currentRow > rowCount) {
				return;
			}
			if(currentRow < 0) {
				return;
			}

			// HitTest reports column -1 when the pointer was outside the cells, for example over
			// the row header.
			if(currentColumn < 0) {
				return;
			}
			// Column 64 is the last character column (32 + 32 with the defaults), so every hex and
			// character column passes this check.
			if(currentColumn > (bytesPerRow * 2)) {
				return;
			}

			// The range checks come first, so an out-of-range first event leaves this flag set.
			if(firstCellChange) {
				// Clearing the flag here also stops MouseDown from recording cells from now on.
				firstCellChange = false;
				return;
			}

			// Grid columns 1 to 32 are hex cells. The two branches test disjoint ranges, so at
			// most one runs per event.
			if((currentColumn > 0) & (currentColumn < (bytesPerRow + 1))) {
				if((HexGrid[currentRow, currentColumn] == null)) {
					return;
				}
				// A cleared hex cell, for example after ClearCells, is DBNull and leaves its
				// character cell as it was.
				if((HexGrid[currentRow, currentColumn] == DBNull.Value)) {
					return;
				}
				// The cell holds a boxed byte because the bound column type is byte, so the unbox
				// succeeds.
				byte hexValue = (byte)HexGrid[currentRow, currentColumn];
				// The cast keeps the code unchanged, so bytes 0x00 to 0xFF map to chars U+0000 to
				// U+00FF, control codes included.
				char realChar = (char)hexValue;
				// The byte becomes the char with the same code. 0x41 in column 1 writes 'A' into
				// column 1 + 32 = 33.
				HexGrid[currentRow, (currentColumn + bytesPerRow)] = realChar;
			}

			// Columns 33 to 64 are character cells, and the matching hex cell is 32 columns to the
			// left.
			if(currentColumn >= (bytesPerRow + 1)) {
				if((HexGrid[currentRow, currentColumn] == null)) {
					return;
				}
				if((HexGrid[currentRow, currentColumn] == DBNull.Value)) {
					return;
				}
				// The character columns were added as string columns, so a stored char comes back
				// as a string, and its first character is used.
				char realChar = ((string)HexGrid[currentRow, currentColumn])[0];
				// Casting char to byte keeps only the low eight bits, so a char such as U+0141
				// becomes 0x41.
				byte hexValue = (byte)realChar;
				// Column 40, for example, maps to hex column 40 - 32 = 8, the byte headed 7.
				HexGrid[currentRow, (currentColumn - bytesPerRow)] = hexValue;
			}
		} /* end cell in grid changed */

		/// <summary>
		/// Records the released cell unconditionally. This is what later cell-change and Enter
		/// handling act on.
		/// </summary>
		private void HexGrid_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			DataGrid.HitTestInfo target = HexGrid.HitTest(e.X, e.Y);
			// Releasing outside the cells records row -1 or column -1, and the handlers then skip
			// that cell.
			if(target.Row > rowCount) {
				return;
			} else {
				currentRow = target.Row;
				currentColumn = target.Column;
			}
		} /* end hexgrid mouse up */

		/// <summary>
		/// Does the same conversion as CurrentCellChanged, but only on Enter, and handles both
		/// directions for the recorded cell.
		/// </summary>
		private void HexGrid_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
			if(currentRow > rowCount) {
				return;
			}
			if(currentRow < 0) {
				return;
			}
			// Any Alt, Control or Shift combination is ignored, so Shift+Enter does not convert.
			if(e.Alt) {
				return;
			}
			if(e.Control) {
				return;
			}
			if(e.Shift) {
				return;
			}
			// The column is not range-checked here. A recorded column of -1 or 0 satisfies neither
			// branch below, so nothing happens outside the cells or in the address column.
			if(e.KeyCode == Keys.Enter) {
				if((currentColumn > 0) & (currentColumn < (bytesPerRow + 1))) {
					if((HexGrid[currentRow, currentColumn] == null)) {
						return;
					}
					if((HexGrid[currentRow, currentColumn] == DBNull.Value)) {
						return;
					}
					// This is the same unbox as in the cell-change handler, because the bound hex
					// column holds a boxed byte.
					byte hexValue = (byte)HexGrid[currentRow, currentColumn];
					char realChar = (char)hexValue;
					// For example, 0x30 in column 5 writes '0' into column 5 + 32 = 37.
					HexGrid[currentRow, (currentColumn + bytesPerRow)] = realChar;
				}

				if(currentColumn >= (bytesPerRow + 1)) {
					if((HexGrid[currentRow, currentColumn] == null)) {
						return;
					}
					if((HexGrid[currentRow, currentColumn] == DBNull.Value)) {
						return;
					}
					// Takes only the first character of the text in the character cell.
					char realChar = ((string)HexGrid[currentRow, currentColumn])[0];
					byte hexValue = (byte)realChar;
					// 'A' typed in column 33 writes 0x41 into column 33 - 32 = 1.
					HexGrid[currentRow, (currentColumn - bytesPerRow)] = hexValue;
				}
			} /* end if keycode == Return */
		}
	} /* end class HexEditor */
} /* namespace HexEdit */
