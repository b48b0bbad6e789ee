using System.Windows.Forms;

namespace datatables
{
    public class ProgressForm : Form
    {
        public Label label1;
        public ProgressBar progressBar1;

        public ProgressForm()
        {
            label1 = new Label();
            progressBar1 = new ProgressBar();
            label1.Location = new System.Drawing.Point(16, 16);
            label1.Size = new System.Drawing.Size(264, 23);
            progressBar1.Location = new System.Drawing.Point(16, 48);
            progressBar1.Size = new System.Drawing.Size(264, 23);
            progressBar1.Maximum = 4000;
            ClientSize = new System.Drawing.Size(296, 88);
            Controls.Add(label1);
            Controls.Add(progressBar1);
            Text = "Progress";
        }
    }
}
