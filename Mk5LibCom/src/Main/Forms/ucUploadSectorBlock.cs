using System.Windows.Forms;

namespace Main.Forms
{
    /// <summary>
    /// Progress of one sector block in the upload dialog: its title, the amounts uploaded and to
    /// upload, the estimated time left and a progress bar.
    /// </summary>
    public class ucUploadSectorBlock : UserControl
    {
        private readonly Label lblTitle = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 18 };
        private readonly Label lblBytes = new Label { Dock = DockStyle.Left, AutoSize = true };
        private readonly Label lblTimeLeft = new Label { Dock = DockStyle.Right, AutoSize = true };
        private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Bottom, Height = 18 };
        private string bytesToUpload = "";
        private string bytesUploaded = "";

        public ucUploadSectorBlock()
        {
            Controls.Add(lblBytes);
            Controls.Add(lblTimeLeft);
            Controls.Add(progressBar);
            Controls.Add(lblTitle);
        }

        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        public string TimeLeft
        {
            get { return lblTimeLeft.Text; }
            set { lblTimeLeft.Text = value; }
        }

        public string BytesToUpload
        {
            get { return bytesToUpload; }
            set { bytesToUpload = value; ShowBytes(); }
        }

        public string BytesUploaded
        {
            get { return bytesUploaded; }
            set { bytesUploaded = value; ShowBytes(); }
        }

        /// <summary>Percentage, 0 to 100.</summary>
        public int ProgressValue
        {
            get { return progressBar.Value; }
            set { progressBar.Value = value; }
        }

        private void ShowBytes()
        {
            lblBytes.Text = bytesUploaded + " / " + bytesToUpload;
        }
    }
}
