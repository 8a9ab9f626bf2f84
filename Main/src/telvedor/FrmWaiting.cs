using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace telvedor
{
    /// <summary>
    /// Shown while waiting on a controller: what is waited for, a marquee, and, when aborting is
    /// allowed, an Abort button that sets Abort and raises AbortClicked.
    /// </summary>
    public class FrmWaiting : Form
    {
        public Label lblWaitingFor;

        public bool Abort { get; private set; }

        public event Func<Task> AbortClicked;

        public FrmWaiting(string title, string waitingFor, bool canAbort = true, bool topMost = false)
        {
            Text = title;
            TopMost = topMost;
            lblWaitingFor = new Label { Location = new Point(12, 12), Size = new Size(360, 36), Text = waitingFor };
            var progress = new ProgressBar { Location = new Point(12, 54), Size = new Size(canAbort ? 279 : 360, 20), Style = ProgressBarStyle.Marquee };
            var btnAbort = new Button { Location = new Point(297, 52), Size = new Size(75, 25), Text = "Abort", Visible = canAbort };
            btnAbort.Click += async (s, e) =>
            {
                Abort = true;
                if (AbortClicked != null) await AbortClicked();
            };
            Controls.AddRange(new Control[] { lblWaitingFor, progress, btnAbort });
            ClientSize = new Size(384, 86);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
