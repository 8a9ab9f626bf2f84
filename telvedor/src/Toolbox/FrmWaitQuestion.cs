using System.Drawing;
using System.Windows.Forms;

namespace telvedor
{
    /// <summary>
    /// Asks to confirm a risky change. OK is enabled only after a short wait, so the question is
    /// read before it can be answered; Cancel is available at once.
    /// </summary>
    public class FrmWaitQuestion : Form
    {
        private const int WaitSeconds = 3;

        public FrmWaitQuestion(string question, string title)
        {
            var lblQuestion = new Label { Location = new Point(12, 12), Size = new Size(460, 100), Text = question };
            var btnOK = new Button { Location = new Point(316, 120), Size = new Size(75, 25), Text = "OK (" + WaitSeconds + ")", DialogResult = DialogResult.OK, Enabled = false };
            var btnCancel = new Button { Location = new Point(397, 120), Size = new Size(75, 25), Text = "Cancel", DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { lblQuestion, btnOK, btnCancel });
            CancelButton = btnCancel;
            ClientSize = new Size(484, 157);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = title;

            int secondsLeft = WaitSeconds;
            var timer = new Timer { Interval = 1000 };
            timer.Tick += (s, e) =>
            {
                secondsLeft--;
                btnOK.Text = secondsLeft > 0 ? "OK (" + secondsLeft + ")" : "OK";
                if (secondsLeft > 0) return;
                btnOK.Enabled = true;
                timer.Stop();
            };
            Shown += (s, e) => timer.Start();
            FormClosed += (s, e) => timer.Dispose();
        }
    }
}
