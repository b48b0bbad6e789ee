/*
 * Shows a fixed-size dialog asking whether to exit, reporting the answer as DialogResult Yes or
 * No.
 */
namespace ChatView
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Data.SqlTypes;
	
	public class ExitConfirmDialog : Form
	{
		private Label messageLabel;
		private Button yesButton;
		private Button noButton;
		private System.ComponentModel.Container components=null;

		public ExitConfirmDialog()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) 
		{
			if(disposing && components!=null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout by hand; removing the control box and fixing the border leaves the two
		/// buttons as the visible way to answer.
		/// </summary>
		private void InitializeComponent()
		{
	
			this.messageLabel = new Label();
			this.yesButton = new Button();
			this.noButton = new Button();

			this.SuspendLayout();
			
			this.messageLabel.Location = new System.Drawing.Point(56,56);
			this.messageLabel.Name = "label1";
			this.messageLabel.Size = new System.Drawing.Size(416, 24);
			this.messageLabel.TabIndex = 0;
			this.messageLabel.Text = "Are you sure you wish to exit ProtocolView?";
			
			this.yesButton.Location = new System.Drawing.Point(112, 104);
			this.yesButton.Name = "yes";
			this.yesButton.Size = new System.Drawing.Size(128,32);
			this.yesButton.TabIndex = 1;
			this.yesButton.Text = "YES";
			this.yesButton.Click += new EventHandler(yesButton_Click);

			this.noButton.Location = new System.Drawing.Point(312,104);
			this.noButton.Name ="no";
			this.noButton.Size=new System.Drawing.Size(120,32);
			this.noButton.TabIndex=2;
			this.noButton.Text = "No";
			this.noButton.Click += new EventHandler(noButton_Click);

			this.AutoScaleBaseSize = new System.Drawing.Size(5,13);
			this.ClientSize = new System.Drawing.Size(544,174);
			
			this.ControlBox=false;
			this.Controls.AddRange(new Control[]{
				this.noButton,this.yesButton,this.messageLabel});
			this.FormBorderStyle=System.Windows.Forms.FormBorderStyle.FixedDialog;
			
			this.Name="exit_program";
			this.Text="Protocol View: exit";
			this.ResumeLayout(false);
		}	

		private void yesButton_Click(object sender,System.EventArgs e)
		{
			this.Close();
			DialogResult=DialogResult.Yes;
		}

		private void noButton_Click(object sender,System.EventArgs e)
		{
			this.Close();
			DialogResult=DialogResult.No;
		}

	}
}
