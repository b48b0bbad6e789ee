/*
 * Shows text from a memory stream in a print preview whose page setup can be changed. ShowText
 * wraps the stream in a reader and gives printDocument1 to the preview. BeginPrint rewinds the
 * reader before each layout pass, and PrintPage reads lines until the page or the text runs out.
 */
namespace printer
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	public class TextPrintPreviewDialog : PrintPreviewDialog
	{
		private Button pagesetupbutton;
		private PageSetupDialog pagesetupdialog1;
		private PrintDialog printDialog1;
		private ToolBarButton pageSetupToolBarButton;
		private Container components = null;

		private PrintDocument printDocument1;
		private MemoryStream textStream;
		private StreamReader reader;		
	
		public TextPrintPreviewDialog()
		{
			
			components = null;
			pageSetupToolBarButton = new ToolBarButton("Page Setup");
			InitializeComponent();
			// Binds the dialog to printDocument1, so margin and paper changes reach the page
			// layout.
			pagesetupdialog1.Document = printDocument1;
		}
	
		///<summary>
		/// Clean up any resources being used.
		///</summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
					components.Dispose();
			
			base.Dispose( disposing );
		}

		
		private void InitializeComponent()
		{
			pagesetupdialog1 = new PageSetupDialog();
			pagesetupbutton = new Button();
			printDialog1 = new PrintDialog();
			printDocument1 = new PrintDocument();

			this.SuspendLayout();
			
			// 
			// pagesetupbutton
			// 
			this.pagesetupbutton.BackColor = System.Drawing.SystemColors.InactiveCaption;
			this.pagesetupbutton.Location = new System.Drawing.Point(264, 2);
			this.pagesetupbutton.Name = "pagesetupbutton";
			this.pagesetupbutton.Size = new System.Drawing.Size(80, 24);
			this.pagesetupbutton.TabIndex = 4;
			this.pagesetupbutton.Text = "Page Setup";
			this.pagesetupbutton.Click += new System.EventHandler(this.pagesetupbutton_Click);
			//
			// printdocument1.PrintPage
			// 
			this.printDocument1.PrintPage+=new PrintPageEventHandler(this.printDocument1_PrintPage);
			this.printDocument1.BeginPrint+=new PrintEventHandler(this.printDocument1_BeginPrint);
			//
			// printer
			// 
			this.ClientSize = new System.Drawing.Size(584, 462);
			this.Controls.Add(this.pagesetupbutton);
			this.Name = "printer";
			this.Controls.SetChildIndex(pagesetupbutton, 0);
			this.ResumeLayout(false);
		}

	private void pagesetupbutton_Click(object sender, System.EventArgs e)
	{
		this.pagesetupdialog1.ShowDialog();
		this.reader.BaseStream.Position = 0;
		this.Document = this.printDocument1;
		this.PrintPreviewControl.InvalidatePreview(); // the preview keeps its old pages until told
	}

	public void ShowText(MemoryStream stream)
	{
	this.textStream=stream;
	this.reader =new StreamReader(this.textStream);
	this.reader.BaseStream.Position =0;
	// Assigning the document makes the preview lay out its pages, firing BeginPrint and then
	// PrintPage once per page.
	this.Document = this.printDocument1;
	this.ShowDialog();
	}

	private void printDocument1_BeginPrint(object sender, PrintEventArgs e)
	{
	if (reader != null)
		{
		reader.BaseStream.Position = 0;
		// The reader may still hold text it read ahead from the old position, so its buffer must
		// be dropped too.
		reader.DiscardBufferedData();
		}
	}

	private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
	{
	Font PrintFont =new Font("Lucida Console",12,FontStyle.Regular,GraphicsUnit.Point,0);
	float linesPerPage =0;
	float yPos =0;
	int count =0;
	
	float leftMargin =e.MarginBounds.Left;
	float topMargin =e.MarginBounds.Top;
	String line=null;
	// Number of lines that fit in the margin height: for example, 1000 / 20 = 50, so count runs
	// from 0 to 49.
	linesPerPage =e.MarginBounds.Height/PrintFont.GetHeight(e.Graphics);

		while(count<linesPerPage && ((line=reader.ReadLine())!=null))
		{
		yPos=topMargin+(count*PrintFont.GetHeight(e.Graphics));
		e.Graphics.DrawString(line,PrintFont,Brushes.Black,leftMargin,yPos,new StringFormat());
		count++;
		} 

		//if more lines exist, print another page.
		if (reader.Peek() !=-1)
		e.HasMorePages=true;
		else
		e.HasMorePages=false; 
		PrintFont.Dispose();
	}
	}
}
