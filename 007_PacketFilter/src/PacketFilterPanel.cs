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
        public int LimitValue;
        public int StartValue;
        public bool IsActive = false;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage protocolsPage;
        private System.Windows.Forms.TabPage filtersPage;
        private FilterDocument document;
        private System.Windows.Forms.ContextMenu fieldMenu;
        private System.Windows.Forms.MenuItem deleteMenuItem;
        private System.Windows.Forms.MenuItem repeatMenuItem;
        private System.Windows.Forms.Panel optionsPanel;
        private System.Windows.Forms.Splitter splitter;
        public int FilterCount;
        private bool filtersEnabled;
        public bool SelectionDirty;
        public int SelectedDepth;
        public string[] SelectedLabels;
        public int[] SelectedIndices;

        public void SetDocument(FilterDocument filterDocument)
		{ 
			document = filterDocument;
			z.__na3edc5d44ff6bc0c1278799f(filterDocument);
        }

        public PacketFilterPanel()
		{
            ba55cd5a31aec50a=new filteritemform.FilterItemForm[16];
            FilterCount=0;
            filtersEnabled=true;
            SelectionDirty=false;
            SelectedLabels=new string[8];
            SelectedIndices=new int[8];
            InitializeComponent();
            z.__n8761624031bff3edcfbffa75.__n91532e7acd2482c77b68c69e=ba55cd5a31aec50a;
            z.__n8761624031bff3edcfbffa75.__n31c226d3db509728add8fb72=FilterCount;
            ba55cd5a31aec50a[0]=eca5c892f6cc736d;
            ba55cd5a31aec50a[1]=n;
            ba55cd5a31aec50a[2]=f7cebe8ce781d104;
            ba55cd5a31aec50a[3]=o;
            ba55cd5a31aec50a[4]=p;
            ba55cd5a31aec50a[5]=e988b24c67c47911;
            ba55cd5a31aec50a[6]=a2a162edd6da986a;
            ba55cd5a31aec50a[7]=q;
            ba55cd5a31aec50a[8]=r;
            ba55cd5a31aec50a[9]=s;
            ba55cd5a31aec50a[10]=t;
            ba55cd5a31aec50a[11]=u;
            ba55cd5a31aec50a[12]=v;
            ba55cd5a31aec50a[13]=w;
            ba55cd5a31aec50a[14]=x;
            ba55cd5a31aec50a[15]=y;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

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
            this.z = new protocoltree.__nbb1b9920acfeda484bf62e0c();
            this.splitter = new System.Windows.Forms.Splitter();
            this.optionsPanel = new System.Windows.Forms.Panel();
            this.filtersPage = new System.Windows.Forms.TabPage();
            this.y = new filteritemform.FilterItemForm();
            this.x = new filteritemform.FilterItemForm();
            this.w = new filteritemform.FilterItemForm();
            this.v = new filteritemform.FilterItemForm();
            this.u = new filteritemform.FilterItemForm();
            this.t = new filteritemform.FilterItemForm();
            this.s = new filteritemform.FilterItemForm();
            this.r = new filteritemform.FilterItemForm();
            this.q = new filteritemform.FilterItemForm();
            this.a2a162edd6da986a = new filteritemform.FilterItemForm();
            this.e988b24c67c47911 = new filteritemform.FilterItemForm();
            this.p = new filteritemform.FilterItemForm();
            this.o = new filteritemform.FilterItemForm();
            this.f7cebe8ce781d104 = new filteritemform.FilterItemForm();
            this.n = new filteritemform.FilterItemForm();
            this.eca5c892f6cc736d = new filteritemform.FilterItemForm();
            this.fieldMenu = new System.Windows.Forms.ContextMenu();
            this.deleteMenuItem = new System.Windows.Forms.MenuItem();
            this.repeatMenuItem = new System.Windows.Forms.MenuItem();
            this.tabControl.SuspendLayout();
            this.protocolsPage.SuspendLayout();
            this.optionsPanel.SuspendLayout();
            this.filtersPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // label99
            // 
            this.stopLabel.Location = new System.Drawing.Point(32, 120);
            this.stopLabel.Name = "label99";
            this.stopLabel.Size = new System.Drawing.Size(40, 16);
            this.stopLabel.TabIndex = 145;
            this.stopLabel.Text = "Stop:";
            this.stopLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label98
            // 
            this.startLabel.Location = new System.Drawing.Point(24, 56);
            this.startLabel.Name = "label98";
            this.startLabel.Size = new System.Drawing.Size(40, 16);
            this.startLabel.TabIndex = 144;
            this.startLabel.Text = "Start:";
            this.startLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // packetstart
            // 
            this.PacketStartBox.Location = new System.Drawing.Point(32, 88);
            this.PacketStartBox.Name = "packetstart";
            this.PacketStartBox.Size = new System.Drawing.Size(80, 20);
            this.PacketStartBox.TabIndex = 143;
            this.PacketStartBox.Text = "0";
            this.PacketStartBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.PacketStartBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnStartValidating);
            // 
            // packetlimit
            // 
            this.PacketLimitBox.Location = new System.Drawing.Point(32, 160);
            this.PacketLimitBox.Name = "packetlimit";
            this.PacketLimitBox.Size = new System.Drawing.Size(80, 20);
            this.PacketLimitBox.TabIndex = 127;
            this.PacketLimitBox.Text = "0";
            this.PacketLimitBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.PacketLimitBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnLimitValidating);
            // 
            // label9
            // 
            this.limitLabel.Location = new System.Drawing.Point(16, 24);
            this.limitLabel.Name = "label9";
            this.limitLabel.Size = new System.Drawing.Size(80, 16);
            this.limitLabel.TabIndex = 122;
            this.limitLabel.Text = "Limit Packets:";
            // 
            // errorProvider1
            // 
            this.errorProvider.ContainerControl = this;
            this.errorProvider.DataMember = "";
            // 
            // tabControl1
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
            // tabPage1
            // 
            this.protocolsPage.Controls.Add(this.z);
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
            this.z.Dock = System.Windows.Forms.DockStyle.Fill;
            this.z.Location = new System.Drawing.Point(0, 0);
            this.z.Name = "protocolTree1";
            this.z.Size = new System.Drawing.Size(776, 646);
            this.z.TabIndex = 146;
            this.z.Validated += new System.EventHandler(this.OnTreeValidated);
            // 
            // splitter1
            // 
            this.splitter.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter.Location = new System.Drawing.Point(776, 0);
            this.splitter.Name = "splitter1";
            this.splitter.Size = new System.Drawing.Size(8, 646);
            this.splitter.TabIndex = 148;
            this.splitter.TabStop = false;
            // 
            // panel1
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
            // tabPage2
            // 
            this.filtersPage.Controls.Add(this.y);
            this.filtersPage.Controls.Add(this.x);
            this.filtersPage.Controls.Add(this.w);
            this.filtersPage.Controls.Add(this.v);
            this.filtersPage.Controls.Add(this.u);
            this.filtersPage.Controls.Add(this.t);
            this.filtersPage.Controls.Add(this.s);
            this.filtersPage.Controls.Add(this.r);
            this.filtersPage.Controls.Add(this.q);
            this.filtersPage.Controls.Add(this.a2a162edd6da986a);
            this.filtersPage.Controls.Add(this.e988b24c67c47911);
            this.filtersPage.Controls.Add(this.p);
            this.filtersPage.Controls.Add(this.o);
            this.filtersPage.Controls.Add(this.f7cebe8ce781d104);
            this.filtersPage.Controls.Add(this.n);
            this.filtersPage.Controls.Add(this.eca5c892f6cc736d);
            this.filtersPage.Location = new System.Drawing.Point(4, 22);
            this.filtersPage.Name = "tabPage2";
            this.filtersPage.Size = new System.Drawing.Size(920, 646);
            this.filtersPage.TabIndex = 1;
            this.filtersPage.Text = "Filters";
            // 
            // filteritemform16
            // 
            this.y.Location = new System.Drawing.Point(8, 608);
            this.y.Name = "filteritemform16";
            this.y.Size = new System.Drawing.Size(768, 32);
            this.y.TabIndex = 15;
            // 
            // filteritemform15
            // 
            this.x.Location = new System.Drawing.Point(8, 568);
            this.x.Name = "filteritemform15";
            this.x.Size = new System.Drawing.Size(768, 32);
            this.x.TabIndex = 14;
            // 
            // filteritemform14
            // 
            this.w.Location = new System.Drawing.Point(8, 528);
            this.w.Name = "filteritemform14";
            this.w.Size = new System.Drawing.Size(768, 32);
            this.w.TabIndex = 13;
            // 
            // filteritemform13
            // 
            this.v.Location = new System.Drawing.Point(8, 488);
            this.v.Name = "filteritemform13";
            this.v.Size = new System.Drawing.Size(768, 32);
            this.v.TabIndex = 12;
            // 
            // filteritemform12
            // 
            this.u.Location = new System.Drawing.Point(8, 448);
            this.u.Name = "filteritemform12";
            this.u.Size = new System.Drawing.Size(768, 32);
            this.u.TabIndex = 11;
            // 
            // filteritemform11
            // 
            this.t.Location = new System.Drawing.Point(8, 408);
            this.t.Name = "filteritemform11";
            this.t.Size = new System.Drawing.Size(768, 32);
            this.t.TabIndex = 10;
            // 
            // filteritemform10
            // 
            this.s.Location = new System.Drawing.Point(8, 368);
            this.s.Name = "filteritemform10";
            this.s.Size = new System.Drawing.Size(768, 32);
            this.s.TabIndex = 9;
            // 
            // filteritemform9
            // 
            this.r.Location = new System.Drawing.Point(8, 328);
            this.r.Name = "filteritemform9";
            this.r.Size = new System.Drawing.Size(768, 32);
            this.r.TabIndex = 8;
            // 
            // filteritemform8
            // 
            this.q.Location = new System.Drawing.Point(8, 288);
            this.q.Name = "filteritemform8";
            this.q.Size = new System.Drawing.Size(768, 32);
            this.q.TabIndex = 7;
            // 
            // filteritemform7
            // 
            this.a2a162edd6da986a.Location = new System.Drawing.Point(8, 248);
            this.a2a162edd6da986a.Name = "filteritemform7";
            this.a2a162edd6da986a.Size = new System.Drawing.Size(768, 32);
            this.a2a162edd6da986a.TabIndex = 6;
            // 
            // filteritemform6
            // 
            this.e988b24c67c47911.Location = new System.Drawing.Point(8, 208);
            this.e988b24c67c47911.Name = "filteritemform6";
            this.e988b24c67c47911.Size = new System.Drawing.Size(768, 32);
            this.e988b24c67c47911.TabIndex = 5;
            // 
            // filteritemform5
            // 
            this.p.Location = new System.Drawing.Point(8, 168);
            this.p.Name = "filteritemform5";
            this.p.Size = new System.Drawing.Size(768, 32);
            this.p.TabIndex = 4;
            // 
            // filteritemform4
            // 
            this.o.Location = new System.Drawing.Point(8, 128);
            this.o.Name = "filteritemform4";
            this.o.Size = new System.Drawing.Size(768, 32);
            this.o.TabIndex = 3;
            // 
            // filteritemform3
            // 
            this.f7cebe8ce781d104.Location = new System.Drawing.Point(8, 88);
            this.f7cebe8ce781d104.Name = "filteritemform3";
            this.f7cebe8ce781d104.Size = new System.Drawing.Size(768, 32);
            this.f7cebe8ce781d104.TabIndex = 2;
            // 
            // filteritemform2
            // 
            this.n.Location = new System.Drawing.Point(8, 48);
            this.n.Name = "filteritemform2";
            this.n.Size = new System.Drawing.Size(768, 32);
            this.n.TabIndex = 1;
            // 
            // filteritemform1
            // 
            this.eca5c892f6cc736d.Location = new System.Drawing.Point(8, 8);
            this.eca5c892f6cc736d.Name = "filteritemform1";
            this.eca5c892f6cc736d.Size = new System.Drawing.Size(768, 32);
            this.eca5c892f6cc736d.TabIndex = 0;
            // 
            // contextMenu1
            // 
            this.fieldMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.deleteMenuItem,
            this.repeatMenuItem});
            // 
            // menuItem1
            // 
            this.deleteMenuItem.Index = 0;
            this.deleteMenuItem.Text = "Delete Field Filter";
            this.deleteMenuItem.Click += new System.EventHandler(this.OnDeleteFieldFilter);
            // 
            // menuItem2
            // 
            this.repeatMenuItem.Index = 1;
            this.repeatMenuItem.Text = "Repeat Field Filter";
            this.repeatMenuItem.Click += new System.EventHandler(this.OnRepeatFieldFilter);
            // 
            // PacketFilter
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
			z.__n85d358a63d48f70f2ddd8762.CheckBoxes=false;
		}

        private void OnTreeValidated(object sender, System.EventArgs e)
		{
			if (z.__n85d358a63d48f70f2ddd8762.CheckBoxes==false)
				UpdateSelection();
		}

		private void UpdateSelection()
		{
            SelectionDirty=true;
			ProtocolNode node = (ProtocolNode) z.__n85d358a63d48f70f2ddd8762.SelectedNode;
			if (node==null)
			{
				SelectedDepth=1;
                SelectedLabels[0]="E802.3";
			}
			else
			{
				SelectedDepth=1;
				while (node.b6a159a84cb992d6!="")
				{
					SelectedDepth=SelectedDepth+1;
					node = (ProtocolNode) node.Parent;
				}
				node = (ProtocolNode) z.__n85d358a63d48f70f2ddd8762.SelectedNode;
				for (int level=SelectedDepth-1; level>=0 ; level--)
				{
					SelectedLabels[level]=node.c15bd84e01929885;
					if (level>0) SelectedIndices[level-1]=node.__n3ff7fa37d713a458d61c04b4;
					node = (ProtocolNode) node.Parent;
				}
			}
		}

		public void SetFiltersEnabled(bool enabled)
		{
			filtersEnabled=enabled;
			z.__n93e8f6257ca48f1562087b69();
			if (filtersEnabled==false)
			{
				this.PacketStartBox.Hide();
				this.PacketLimitBox.Hide();
				this.limitLabel.Hide();
				this.startLabel.Hide();
				this.stopLabel.Hide();
				for (int row=10 ; row<16 ; row++)
                    ba55cd5a31aec50a[row].Hide();
				for (int row=0 ; row<10 ; row++)
				{
                    ba55cd5a31aec50a[row].__n609b966b9a082a8625279a23.Hide();
                    ba55cd5a31aec50a[row].__nfb522a4e4667e3b0a1fb57af.Hide();
                    ba55cd5a31aec50a[row].b3b1f1cc12aff119.Hide();
                    fieldMenu.MenuItems[0].Text="Add Field";
				}
			}
		}

		public void SaveFilters()
		{
            z.__n125fdc792b29f2fd24995de6();
            document.__n69a69388eb60277a07f56a08=FilterCount;
			for (int item=1; item<=FilterCount; item++)
			{
				document.__n79b166eecb7d4bea974a39d6.f8b54ce7724a27f2[item-1].a3cdc19a1a52a499 = FilterDocument.TextParser.__n1174f108c779f4f032582ed7(ba55cd5a31aec50a[item-1].__n274ca7e1945e15c17292a51b.Text,14);
				document.__n79b166eecb7d4bea974a39d6.f8b54ce7724a27f2[item-1].c8a7a42f60ef3b8d = FilterDocument.TextParser.__n1174f108c779f4f032582ed7(ba55cd5a31aec50a[item-1].__ncfd15193caa3a2f0a9c0d11f.Text,20);
				document.__n79b166eecb7d4bea974a39d6.f8b54ce7724a27f2[item-1].__n518f9121ca437f27d60334d2=(ba55cd5a31aec50a[item-1].b3b1f1cc12aff119.Text=="H");
				document.__n79b166eecb7d4bea974a39d6.f8b54ce7724a27f2[item-1].__nba9a292173e99daded898463=ba55cd5a31aec50a[item-1].__nba9a292173e99daded898463;
				document.__n79b166eecb7d4bea974a39d6.f8b54ce7724a27f2[item-1].d74041011a57f774=ba55cd5a31aec50a[item-1].d74041011a57f774;
				document.__n79b166eecb7d4bea974a39d6.f8b54ce7724a27f2[item-1].a8accc1df8119d82=ba55cd5a31aec50a[item-1].cea71f495ebd164b;
				if (ba55cd5a31aec50a[item-1].__nba9a292173e99daded898463 == 0)
				{
					int count=CountDots(ba55cd5a31aec50a[item-1].__n609b966b9a082a8625279a23.Text);
					string text = ba55cd5a31aec50a[item-1].__n609b966b9a082a8625279a23.Text;
					for (int part=0; part<count; part++)
					{
						string segment = TakeSegment(ref text);
						document.__n79b166eecb7d4bea974a39d6.f8b54ce7724a27f2[item-1].__n5ebe615a25f643fd40fe3ca5[0] = uint.Parse(segment);
					}
					count=CountDots(ba55cd5a31aec50a[item-1].__nfb522a4e4667e3b0a1fb57af.Text);
					text = ba55cd5a31aec50a[item-1].__nfb522a4e4667e3b0a1fb57af.Text;
					for (int part=0; part<count; part++)
					{
						string segment = TakeSegment(ref text);
						document.__n79b166eecb7d4bea974a39d6.f8b54ce7724a27f2[item-1].b43ff50aabf787fa[0] = uint.Parse(segment);
					}
				}
				else if (ba55cd5a31aec50a[item-1].__nba9a292173e99daded898463 == 1)
				{
					int count=CountDots(ba55cd5a31aec50a[item-1].__n609b966b9a082a8625279a23.Text);
					string text = ba55cd5a31aec50a[item-1].__n609b966b9a082a8625279a23.Text;
					for (int part=0; part<count; part++)
					{
						string segment = TakeSegment(ref text);
						document.__n79b166eecb7d4bea974a39d6.f8b54ce7724a27f2[item-1].__n5ee8e21860312afa974995b5[0] = int.Parse(segment);
					}
					count=CountDots(ba55cd5a31aec50a[item-1].__nfb522a4e4667e3b0a1fb57af.Text);
					text = ba55cd5a31aec50a[item-1].__nfb522a4e4667e3b0a1fb57af.Text;
					for (int part=0; part<count; part++)
					{
						string segment = TakeSegment(ref text);
						document.__n79b166eecb7d4bea974a39d6.f8b54ce7724a27f2[item-1].__nc2f686ea405e1d02fd408037[0] = int.Parse(segment);
					}
				}
				else if (ba55cd5a31aec50a[item-1].__nba9a292173e99daded898463 == 2 | ba55cd5a31aec50a[item-1].__nba9a292173e99daded898463 == 5 | ba55cd5a31aec50a[item-1].__nba9a292173e99daded898463 == 6 | ba55cd5a31aec50a[item-1].__nba9a292173e99daded898463 == 7)
				{
					document.__n79b166eecb7d4bea974a39d6.f8b54ce7724a27f2[item-1].__n609b966b9a082a8625279a23 = ba55cd5a31aec50a[item-1].__n609b966b9a082a8625279a23.Text;
					document.__n79b166eecb7d4bea974a39d6.f8b54ce7724a27f2[item-1].__nfb522a4e4667e3b0a1fb57af = ba55cd5a31aec50a[item-1].__nfb522a4e4667e3b0a1fb57af.Text;
				}
			}
			return;
		}

		private string TakeSegment(ref string text)
		{
			string original=text;
			int dot= text.IndexOf(".");
			if (dot < 0) dot = text.Length;
			text.Remove(0,dot);
			return (original.Substring(0,dot));
		}

		private int CountDots(string text)
		{
			int count=0,position=0;
			while ((position=text.IndexOf(".",position)) > 0)
			{
				count++;
				position++;
			}
			return (count);
		}


		private void OnLimitValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try 
			{
    			if (this.PacketLimitBox.Text.Length > 0) 
				{
					LimitValue=int.Parse(this.PacketLimitBox.Text);
					if (LimitValue < 0 | LimitValue > 10000000) throw (null);
				}
                errorProvider.SetError(this.PacketLimitBox, "");
				return;
			}
			catch (Exception)
			{
                errorProvider.SetError(this.PacketLimitBox, "Must be an integer value between 0 and 10000000");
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
					StartValue=int.Parse(this.PacketStartBox.Text);
					if (StartValue < 0 | StartValue > 10000000) throw (null);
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

		private void OnDeleteFieldFilter(object sender, System.EventArgs e)
		{
		int index = ((filteritemform.FilterItemForm) fieldMenu.SourceControl).TabIndex;
        ba55cd5a31aec50a[index].__n274ca7e1945e15c17292a51b.Text="";
        ba55cd5a31aec50a[index].__ncfd15193caa3a2f0a9c0d11f.Text="";
        ba55cd5a31aec50a[index].__n609b966b9a082a8625279a23.Text="";
        ba55cd5a31aec50a[index].__nfb522a4e4667e3b0a1fb57af.Text="";
        ba55cd5a31aec50a[index].b3b1f1cc12aff119.Text="D";
        ba55cd5a31aec50a[index].__nbf6f791fe10b3562b6ab57b7.Checked=false;
        ba55cd5a31aec50a[index].__nba9a292173e99daded898463=0;
        ba55cd5a31aec50a[index].d74041011a57f774=0;
        ba55cd5a31aec50a[index].cea71f495ebd164b=new int[10];
		for (int row=index; row < 15; row++)
		{
            ba55cd5a31aec50a[row].__n274ca7e1945e15c17292a51b.Text=ba55cd5a31aec50a[(row+1)].__n274ca7e1945e15c17292a51b.Text;
            ba55cd5a31aec50a[row].__ncfd15193caa3a2f0a9c0d11f.Text=ba55cd5a31aec50a[(row+1)].__ncfd15193caa3a2f0a9c0d11f.Text;
            ba55cd5a31aec50a[row].__n609b966b9a082a8625279a23.Text=ba55cd5a31aec50a[(row+1)].__n609b966b9a082a8625279a23.Text;
            ba55cd5a31aec50a[row].__nfb522a4e4667e3b0a1fb57af.Text=ba55cd5a31aec50a[(row+1)].__nfb522a4e4667e3b0a1fb57af.Text;
            ba55cd5a31aec50a[row].b3b1f1cc12aff119.Text=ba55cd5a31aec50a[(row+1)].b3b1f1cc12aff119.Text;
            ba55cd5a31aec50a[row].__nbf6f791fe10b3562b6ab57b7.Checked=ba55cd5a31aec50a[(row+1)].__nbf6f791fe10b3562b6ab57b7.Checked;
            ba55cd5a31aec50a[row].__nba9a292173e99daded898463=ba55cd5a31aec50a[(row+1)].__nba9a292173e99daded898463;
            ba55cd5a31aec50a[row].d74041011a57f774=ba55cd5a31aec50a[(row+1)].d74041011a57f774;
			for (int slot = 0; slot < 10; slot++)
                ba55cd5a31aec50a[row].cea71f495ebd164b[slot]=ba55cd5a31aec50a[(row+1)].cea71f495ebd164b[slot];
		}
		}

		private void OnRepeatFieldFilter(object sender, System.EventArgs e)
		{
			int index = ((filteritemform.FilterItemForm) fieldMenu.SourceControl).TabIndex;
			for (int row=14; row>index; row--)
			{
                ba55cd5a31aec50a[row].__n274ca7e1945e15c17292a51b.Text=ba55cd5a31aec50a[(row-1)].__n274ca7e1945e15c17292a51b.Text;
                ba55cd5a31aec50a[row].__ncfd15193caa3a2f0a9c0d11f.Text=ba55cd5a31aec50a[(row-1)].__ncfd15193caa3a2f0a9c0d11f.Text;
                ba55cd5a31aec50a[row].__n609b966b9a082a8625279a23.Text=ba55cd5a31aec50a[(row-1)].__n609b966b9a082a8625279a23.Text;
                ba55cd5a31aec50a[row].__nfb522a4e4667e3b0a1fb57af.Text=ba55cd5a31aec50a[(row-1)].__nfb522a4e4667e3b0a1fb57af.Text;
                ba55cd5a31aec50a[row].b3b1f1cc12aff119.Text=ba55cd5a31aec50a[(row-1)].b3b1f1cc12aff119.Text;
                ba55cd5a31aec50a[row].__nbf6f791fe10b3562b6ab57b7.Checked=ba55cd5a31aec50a[(row-1)].__nbf6f791fe10b3562b6ab57b7.Checked;
                ba55cd5a31aec50a[row].__nba9a292173e99daded898463=ba55cd5a31aec50a[(row-1)].__nba9a292173e99daded898463;
                ba55cd5a31aec50a[row].d74041011a57f774=ba55cd5a31aec50a[(row-1)].d74041011a57f774;
				for (int slot = 0; slot < 10; slot++)
                    ba55cd5a31aec50a[row].cea71f495ebd164b[slot]=ba55cd5a31aec50a[(row-1)].cea71f495ebd164b[slot];
			}
		}
    }
}
