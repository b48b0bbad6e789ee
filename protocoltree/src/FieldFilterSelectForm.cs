/*
 * Shows one protocol's message fields as a checkable tree in a tool window, and copies each field
 * the user checks into the next filter item slot. The owner must set filterItems to a
 * FilterItemControl array and currentItemIndex to a boxed int before any box is checked, because
 * the check handler casts both. The Hide button only hides the window, so it can be shown again.
 */
namespace protocoltree
{
	#region Using directives

	using System;
	using System.Windows.Forms;
	#endregion

	/// <summary>
	/// Window listing the fields of a message for selection as filter items.
	/// </summary>
	public class FieldFilterSelectForm : System.Windows.Forms.Form
	{
		#region Field members

		public System.Windows.Forms.TreeView FieldTree;
		private System.Windows.Forms.Button hideButton;
		/// <summary>
		/// Cast to filteritemform.FilterItemControl[] in FieldTree_AfterCheck; checked fields are
		/// written into its elements.
		/// </summary>
		public object filterItems;
		/// <summary>
		/// Boxed int that names the next slot of filterItems to fill, and moves up by one on each
		/// check.
		/// </summary>
		public object currentItemIndex;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private int mouseX = 0;
		private int mouseY = 0;
		#endregion

		#region Constructors, destructor

		public FieldFilterSelectForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		#endregion
	
		#region Methods: core service
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.FieldTree = new System.Windows.Forms.TreeView();
			this.hideButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// fieldtree
			// 
			this.FieldTree.CheckBoxes = true;      
			this.FieldTree.ImageIndex = -1;
			this.FieldTree.Location = new System.Drawing.Point(0, 0);
			this.FieldTree.Name = "fieldtree";
			this.FieldTree.SelectedImageIndex = -1;
			this.FieldTree.Size = new System.Drawing.Size(512, 528);
			this.FieldTree.TabIndex = 0;
			this.FieldTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FieldTree_MouseDown);
			this.FieldTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.FieldTree_AfterCheck);
			// 
			// hidebutton
			// 
			this.hideButton.Location = new System.Drawing.Point(216, 552);
			this.hideButton.Name = "hidebutton";
			this.hideButton.TabIndex = 0;
			this.hideButton.Text = "Hide";
			this.hideButton.Click += new System.EventHandler(this.HideButton_Click);

			// 
			// FieldFilterSelect
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(512, 590);
			this.ControlBox = false;
			this.Controls.Add(this.hideButton);
			this.Controls.Add(this.FieldTree);
			this.Name = "FieldFilterSelect";
			this.Text = "Field Select";
			this.ResumeLayout(false);
		}
		#endregion

		void FieldTree_AfterCheck(Object sender,TreeViewEventArgs e)
		{
			filteritemform.FilterItemControl item;
			int index;
			// Selecting the node whose box changed lets the rest of the method read it through
			// SelectedNode.
			FieldTree.SelectedNode = e.Node;
			index = (int)currentItemIndex;
			item = ((filteritemform.FilterItemControl[])filterItems)[index];
			if (FieldTree.SelectedNode.Checked)
			{
				item.ProtocolNameLabel.Text = ((FieldTreeNode)FieldTree.SelectedNode).Key;
				item.FieldNameLabel.Text = ((FieldTreeNode)FieldTree.SelectedNode).FieldName;
				item.FieldType = ((FieldTreeNode)FieldTree.SelectedNode).FieldType;
				item.Depth = ((FieldTreeNode)FieldTree.SelectedNode).Depth;
				// Only levels 0 through Depth are copied. For a field with Depth 1 and path [2,5],
				// slots 0 and 1 are set and the other eight stay zero.
				item.PathIndices = new int[10];
				for (int level = 0; level <= item.Depth; level++)
				{
					item.PathIndices[level] = ((FieldTreeNode)FieldTree.SelectedNode).PathIndices[level];
				}
				// A Display value of 0 shows "D" on the mode button, and any other value shows
				// "H".
				if (((FieldTreeNode)FieldTree.SelectedNode).Display == 0)
				{
					item.ModeButton.Text = "D";
				}
				else
				{
					item.ModeButton.Text = "H";
				}
				// Unchecking writes nothing and leaves the index alone, so only checks use up
				// slots.
				index++;
				currentItemIndex = index;

			}
		}

		void HideButton_Click(Object sender,EventArgs e)
		{
			Hide();
		}

		void FieldTree_MouseDown(Object sender,MouseEventArgs e)
		{
			// A left or right click selects the node under the pointer. GetNodeAt returns null
			// over empty space, which clears the selection.
			if ( (e.Button == MouseButtons.Right) | (e.Button == MouseButtons.Left))
			{
				mouseX = e.X;
				mouseY = e.Y;
				FieldTree.SelectedNode = FieldTree.GetNodeAt(mouseX ,mouseY);
			}
		}
	
	}
}
