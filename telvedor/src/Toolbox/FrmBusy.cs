using System.Drawing;
using System.Windows.Forms;

namespace telvedor
{
    /// <summary>
    /// Small window shown while a long job runs: a title, a line of text and a progress bar that
    /// runs as a marquee unless the caller sets its style and values.
    /// </summary>
    public class FrmBusy : Form
    {
        public Label lblText;
        public ProgressBar progressBar1;

        public FrmBusy()
        {
            lblText = new Label { Location = new Point(12, 12), Size = new Size(360, 36) };
            progressBar1 = new ProgressBar { Location = new Point(12, 54), Size = new Size(360, 20), Style = ProgressBarStyle.Marquee };
            Controls.Add(lblText);
            Controls.Add(progressBar1);
            ClientSize = new Size(384, 86);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            Text = "Busy";
        }

        public FrmBusy(string title, string text) : this()
        {
            Text = title;
            lblText.Text = text;
        }

        public string BusyText
        {
            get => lblText.Text;
            set
            {
                lblText.Text = value;
                lblText.Refresh();
            }
        }

        public void UpdateBusyText(string text)
        {
            BusyText = text;
        }
    }
}
