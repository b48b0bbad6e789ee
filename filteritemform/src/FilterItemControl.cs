/*
 * Builds one filter row in a 768 by 32 pixel strip holding two labels, a mode button, a From/To
 * checkbox and two value boxes. The checkbox controls whether the second box can be edited, and
 * the button's own text is the only mode state the row keeps.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace filteritemform {
	public class FilterItemControl : System.Windows.Forms.UserControl {
		public System.Windows.Forms.Label ProtocolNameLabel;
		public System.Windows.Forms.Label FieldNameLabel;
		public System.Windows.Forms.TextBox FromTextBox; 
		public System.Windows.Forms.TextBox ToTextBox;
		public System.Windows.Forms.CheckBox FromToCheckBox;
		public System.Windows.Forms.Button ModeButton;
		private System.ComponentModel.Container components = null;
		public int[] PathIndices = new int[10];
		public int FieldType=0;
		public int Depth;

		public FilterItemControl() {
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if (disposing)
				if (components != null)
					components.Dispose();
			base.Dispose(disposing);
			}

		private void InitializeComponent() {
			ProtocolNameLabel = new System.Windows.Forms.Label();
			FieldNameLabel = new System.Windows.Forms.Label();
			FromToCheckBox = new System.Windows.Forms.CheckBox();
			FromTextBox = new System.Windows.Forms.TextBox();
			ToTextBox = new System.Windows.Forms.TextBox();
			ModeButton = new System.Windows.Forms.Button();
			SuspendLayout();
			ProtocolNameLabel.Location = new System.Drawing.Point(8, 8);
			ProtocolNameLabel.Name = "pname";
			ProtocolNameLabel.Size = new System.Drawing.Size(72, 16);
			ProtocolNameLabel.TabIndex = 2;
			FieldNameLabel.Location = new System.Drawing.Point(88, 8);
			FieldNameLabel.Name = "fname";
			FieldNameLabel.Size = new System.Drawing.Size(88, 16);
			FieldNameLabel.TabIndex = 3;
			FromToCheckBox.Location = new System.Drawing.Point(208, 8);
			FromToCheckBox.Name = "fromtocheck";
			FromToCheckBox.Size = new System.Drawing.Size(72, 16);
			FromToCheckBox.TabIndex = 4;
			FromToCheckBox.Text = "From/To";
			FromToCheckBox.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			FromToCheckBox.CheckedChanged += new System.EventHandler(FromToCheckBox_CheckedChanged);
			FromTextBox.Location = new System.Drawing.Point(288, 8);
			FromTextBox.Name = "from";
			FromTextBox.Size = new System.Drawing.Size(208, 20);
			FromTextBox.TabIndex = 5;
			FromTextBox.Text = "";
			ToTextBox.Enabled = false;
			ToTextBox.Location = new System.Drawing.Point(504, 8);
			ToTextBox.Name = "to";
			ToTextBox.Size = new System.Drawing.Size(224, 20);
			ToTextBox.TabIndex = 6;
			ToTextBox.Text = "";
			ModeButton.Location = new System.Drawing.Point(184, 8);
			ModeButton.Name = "HD";
			ModeButton.Size = new System.Drawing.Size(16, 16);
			ModeButton.TabIndex = 7;
			ModeButton.Text = "D";
			ModeButton.Click += new System.EventHandler(ModeButton_Click);
			Controls.Add(ModeButton);
			Controls.Add(ToTextBox);
			Controls.Add(FromTextBox);
			Controls.Add(FromToCheckBox);
			Controls.Add(FieldNameLabel);
			Controls.Add(ProtocolNameLabel);
			Name = "filteritemform";
			Size = new System.Drawing.Size(768, 32);
			ResumeLayout(false);
		}
	private void FromToCheckBox_CheckedChanged(object sender,System.EventArgs e) {
		// The second box starts disabled, so an upper bound can be typed only while the box is
		// checked.
		if (FromToCheckBox.Checked) {
			ToTextBox.Enabled=true;
		} else {
			ToTextBox.Enabled=false;
		}
	}

	private void ModeButton_Click(object sender,System.EventArgs e) {
		// Any text other than "H", including the starting "D", turns into "H", so repeated clicks
		// alternate between the two.
		if (ModeButton.Text=="H") {
			ModeButton.Text="D";
		} else {
			ModeButton.Text="H";
		}
	}
	}
}
