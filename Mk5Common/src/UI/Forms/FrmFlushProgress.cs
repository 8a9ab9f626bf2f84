using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using telvedor.Common.ServiceFileUploader;

namespace Mk5Common.UI.Forms
{
    /// <summary>
    /// Shown while the downloads recorded so far are handed to the uploader, for example when the
    /// program closes; it closes itself once they all are.
    /// </summary>
    public class FrmFlushProgress : Form
    {
        private readonly DownloadDataTracker _tracker;

        public FrmFlushProgress(DownloadDataTracker tracker)
        {
            _tracker = tracker;
            Controls.Add(new Label { Location = new Point(12, 12), Size = new Size(360, 20), Text = "Handing the recorded downloads to the uploader..." });
            Controls.Add(new ProgressBar { Location = new Point(12, 38), Size = new Size(360, 20), Style = ProgressBarStyle.Marquee });
            ClientSize = new Size(384, 70);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Please wait";
        }

        /// <summary>
        /// Shows the form over owner and completes, closing it, when the tracker's pending
        /// hand-overs are done.
        /// </summary>
        public async Task ShowAndWaitAsync(IWin32Window owner)
        {
            Show(owner);
            try
            {
                await _tracker.FlushAsync();
            }
            finally
            {
                Close();
            }
        }
    }
}
