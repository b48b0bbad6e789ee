namespace ChatView
{
	using System;
	using System.ComponentModel;
	using System.IO;
	using System.Windows.Forms;
	using DBS;

	/// <summary>
	/// The main window: one decoder for the run, shared by the filter, select, packet and database pages.
	/// </summary>
	public class MainWindow : Form
	{
		private const int PageSize = 20;
		public PacketDecoder Decoder;
		public TabControl Pages;
		public PacketFilter.PacketFilterPanel FilterPanel;
		public PacketSelect.PacketSelectPanel SelectPanel;
		public datatables.DataTablesControl DataTables;
		public ListBox PacketList;
		public TreeView PacketTree;
		public HexEdit.HexEditor HexEditor;
		public StatusBar StatusBar;
		public ProgressBar ProgressBar;
		public OpenFileDialog OpenDialog;
		private BinaryReader reader;
		private FileStream stream;
		private string fileName;
		private long position;
		private IntSequence packets;
		private int pageStart;
		private int pageEnd;

		public MainWindow()
		{
			InitializeComponent();
			Decoder = new PacketDecoder();
			if(File.Exists(Application.StartupPath + "\\protocols.db1"))
			{
				Decoder.LoadDatabases();
			}
			FilterPanel.SetDocument(Decoder);
			SelectPanel.SetDatabase(Decoder);
			DataTables.AssignDatabase(Decoder, new System.Drawing.Printing.PrintDocument());
			if(PacketDecoder.IsLoaded)
			{
				FilterPanel.SetFiltersEnabled(true);
			}
		}

		private void InitializeComponent()
		{
			this.Pages = new TabControl();
			this.FilterPanel = new PacketFilter.PacketFilterPanel();
			this.SelectPanel = new PacketSelect.PacketSelectPanel();
			this.DataTables = new datatables.DataTablesControl();
			this.PacketList = new ListBox();
			this.PacketTree = new TreeView();
			this.HexEditor = new HexEdit.HexEditor();
			this.StatusBar = new StatusBar();
			this.ProgressBar = new ProgressBar();
			this.OpenDialog = new OpenFileDialog();
			Button previousButton = new Button();
			Button nextButton = new Button();
			Panel listPanel = new Panel();
			Splitter splitter = new Splitter();
			TabPage[] tabs = { new TabPage("Filter"), new TabPage("Select"), new TabPage("Packets"), new TabPage("Database") };
			Control[] contents = { this.FilterPanel, this.SelectPanel, null, this.DataTables };
			for(int i = 0; i < tabs.Length; i++)
			{
				if(contents [i] != null)
				{
					contents [i].Dock = DockStyle.Fill;
					tabs [i].Controls.Add(contents [i]);
				}
			}
			this.SuspendLayout();
			// 
			// packet page: the selected packets, a page at a time, their decode tree and bytes
			// 
			previousButton.Text = "Previous";
			previousButton.Dock = DockStyle.Top;
			previousButton.Click += new EventHandler(this.PreviousButton_Click);
			nextButton.Text = "Next";
			nextButton.Dock = DockStyle.Bottom;
			nextButton.Click += new EventHandler(this.NextButton_Click);
			this.PacketList.Dock = DockStyle.Fill;
			this.PacketList.SelectedIndexChanged += new EventHandler(this.PacketList_SelectedIndexChanged);
			listPanel.Dock = DockStyle.Left;
			listPanel.Width = 360;
			listPanel.Controls.Add(this.PacketList);
			listPanel.Controls.Add(previousButton);
			listPanel.Controls.Add(nextButton);
			this.PacketTree.Dock = DockStyle.Fill;
			this.HexEditor.Dock = DockStyle.Bottom;
			this.HexEditor.Height = 300;
			splitter.Dock = DockStyle.Left;
			tabs [2].Controls.Add(this.PacketTree);
			tabs [2].Controls.Add(splitter);
			tabs [2].Controls.Add(listPanel);
			tabs [2].Controls.Add(this.HexEditor);
			this.Pages.Dock = DockStyle.Fill;
			this.Pages.TabPages.AddRange(tabs);
			this.Pages.SelectedIndexChanged += new EventHandler(this.Pages_SelectedIndexChanged);
			this.Pages.Deselected += new TabControlEventHandler(this.Pages_Deselected);
			// 
			// status bar: read, selected, state, errors; the read's progress beside it
			// 
			this.StatusBar.ShowPanels = true;
			for(int i = 0; i < 4; i++)
			{
				StatusBarPanel panel = new StatusBarPanel();
				panel.Width = 160;
				this.StatusBar.Panels.Add(panel);
			}
			this.ProgressBar.Dock = DockStyle.Bottom;
			// 
			// menu
			// 
			MenuItem openItem = new MenuItem("Open packet file...", new EventHandler(this.OpenMenuItem_Click));
			MenuItem exitItem = new MenuItem("Exit", new EventHandler(this.ExitMenuItem_Click));
			this.Menu = new MainMenu(new MenuItem[] { new MenuItem("File", new MenuItem[] { openItem, exitItem }) });
			// 
			// MainWindow
			// 
			this.ClientSize = new System.Drawing.Size(1000, 760);
			this.Controls.Add(this.Pages);
			this.Controls.Add(this.ProgressBar);
			this.Controls.Add(this.StatusBar);
			this.Text = "Protocol Analyser";
			this.Closing += new CancelEventHandler(this.MainWindow_Closing);
			this.Closed += new EventHandler(this.MainWindow_Closed);
			this.ResumeLayout(false);
		}

		[STAThread]
		static void Main()
		{
			Application.Run(new MainWindow());
		}

		private void OpenMenuItem_Click(object sender, EventArgs e)
		{
			FilterPanel.SaveFilters();
			position = 0L;
			Decoder.OpenPacketFile(OpenDialog, ref reader, ref stream, ref fileName, ref position);
			if(position == 0L)
			{
				return;
			}
			long sinceUpdate = 0L;
			long updateInterval = 65536L;
			ProgressBar.Maximum = (int) (stream.Length / 2048L) + 1;
			Decoder.ReadRecordsWithProgress(StatusBar, ProgressBar, ref reader, FilterPanel.StartValue, FilterPanel.LimitValue, ref stream, ref position, ref sinceUpdate, ref updateInterval);
			SelectPanel.isPopulated = false;
			SelectPanel.BuildTree();
			Decoder.RuleCount = 0;
			packets = null;
			ShowPackets(0);
		}

		// lists a page of the packets that pass the decoder's rule, from the selected node's records or from all
		private void ShowPackets(int start)
		{
			if(Decoder.RuleCount > 0 && Decoder.ProtocolRules [0].Children != null)
			{
				packets = Decoder.ProtocolRules [0].Children;
			}
			else if(packets == null)
			{
				packets = new IntSequence();
				for(int i = 0; i < Decoder.Counters.Selected; i++)
				{
					packets.Append(i);
				}
			}
			FillList(0, packets.FilterForward(Decoder, start, PageSize));
		}

		private void FillList(int first, int last)
		{
			PacketList.Items.Clear();
			for(int i = first; i < last; i++)
			{
				Decoder.LoadRecordIndex(packets.Values [i]);
				string text = packets.Values [i].ToString() + ":";
				for(int n = 0; n < Decoder.ActiveFields; n++)
				{
					text += " " + Decoder.Record.Fields [n].Name;
				}
				PacketList.Items.Add(text);
			}
			if(last > first)
			{
				pageStart = packets.Positions [first];
				pageEnd = packets.Positions [last - 1];
			}
		}

		private void Pages_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(Pages.SelectedIndex == 2 && Decoder.Counters.Selected > 0)
			{
				ShowPackets(0);
			}
		}

		// leaving the database page: the filter page's protocol tree is built from the database as it now stands
		private void Pages_Deselected(object sender, TabControlEventArgs e)
		{
			if(e.TabPageIndex == 3 && PacketDecoder.IsLoaded)
			{
				FilterPanel.SetFiltersEnabled(true);
			}
		}

		private void NextButton_Click(object sender, EventArgs e)
		{
			if(packets != null)
			{
				ShowPackets(pageEnd + 1);
			}
		}

		private void PreviousButton_Click(object sender, EventArgs e)
		{
			if(packets != null)
			{
				int slot = packets.FilterBackward(Decoder, pageStart, PageSize);
				FillList(slot == PageSize ? 0 : slot + 1, PageSize);
			}
		}

		private void PacketList_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(PacketList.SelectedIndex < 0)
			{
				return;
			}
			string text = (string) PacketList.SelectedItem;
			Decoder.LoadRecordIndex(int.Parse(text.Substring(0, text.IndexOf(':'))));
			Decoder.ReadDataRecord();
			Decoder.StartRecordDecode(true);
			Decoder.BuildTree(ref PacketTree);
			PacketTree.ExpandAll();
			HexEditor.ClearCells();
			for(int i = 0; i < Decoder.RecordData.Length && i < 2048; i++)
			{
				HexEditor.HexGrid [i / 32, i % 32 + 1] = Decoder.RecordData [i];
			}
			HexEditor.HexGrid.Refresh();
		}

		private void ExitMenuItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void MainWindow_Closing(object sender, CancelEventArgs e)
		{
			ExitConfirmDialog dialog = new ExitConfirmDialog();
			e.Cancel = dialog.ShowDialog(this) != DialogResult.Yes;
		}

		private void MainWindow_Closed(object sender, EventArgs e)
		{
			Decoder.CloseTempFiles();
		}
	}
}
