using System.Drawing;
using System.Windows.Forms;

namespace Main
{
    /// <summary>
    /// The start-up window FrmApp shows while the cores and databases load: product name, version
    /// and description, the step being done and a progress bar the database loading fills.
    /// </summary>
    public class FrmSplash : Form
    {
        private readonly Label lblStatus;
        public readonly ProgressBar progressBar;

        public FrmSplash(string productName, string productVersion, string productDescription)
        {
            var lblProduct = new Label { Text = productName + " " + productVersion, Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold), Location = new Point(12, 12), AutoSize = true };
            var lblDescription = new Label { Text = productDescription, Location = new Point(12, 42), Size = new Size(400, 20) };
            lblStatus = new Label { Location = new Point(12, 72), Size = new Size(400, 20) };
            progressBar = new ProgressBar { Location = new Point(12, 100), Size = new Size(400, 10), Style = ProgressBarStyle.Continuous };

            Controls.AddRange(new Control[] { lblProduct, lblDescription, lblStatus, progressBar });
            ClientSize = new Size(425, 125);
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            Text = "Starting " + productName + "...";
        }

        public string StatusText
        {
            get => lblStatus.Text;
            set { lblStatus.Text = value; lblStatus.Refresh(); }
        }
    }
}
