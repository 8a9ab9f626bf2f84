using System;
using System.Drawing;
using System.Windows.Forms;

namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// The automatic relay test: the controller runs its test sequence, which switches every
    /// output in turn; afterwards the user tells whether all relays switched. OK is a pass;
    /// Restart runs the sequence again, unless restarting is not allowed.
    /// </summary>
    public class FrmRelaisTestAutomatic : Form
    {
        private readonly Mk5UdpSender udpSender;
        private readonly Label lblText = new Label { Location = new Point(12, 12), Size = new Size(360, 40) };
        private readonly Button btnOk = new Button { Location = new Point(135, 60), Size = new Size(75, 25), Text = "OK", DialogResult = DialogResult.OK, Enabled = false };
        private readonly Button btnRestart = new Button { Location = new Point(216, 60), Size = new Size(75, 25), Text = "Restart", Enabled = false };

        public FrmRelaisTestAutomatic(bool restartDisabled, Mk5UdpSender udpSender)
        {
            this.udpSender = udpSender;
            Text = "Relay test";
            btnRestart.Visible = !restartDisabled;
            var btnAbort = new Button { Location = new Point(297, 60), Size = new Size(75, 25), Text = "Abort", DialogResult = DialogResult.Abort };
            btnRestart.Click += (s, e) => RunTest();
            Controls.AddRange(new Control[] { lblText, btnOk, btnRestart, btnAbort });
            CancelButton = btnAbort;
            ClientSize = new Size(384, 94);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Shown += (s, e) => RunTest();
        }

        private async void RunTest()
        {
            btnOk.Enabled = btnRestart.Enabled = false;
            lblText.Text = "The relays are switched one by one...";
            bool ended = await udpSender.SendCommandAsync(eMk5Cmd.NormalTestSeq) && await udpSender.WaitOnEndRelaysTestAsync();
            if (IsDisposed) return;
            lblText.Text = ended ? "Did every relay switch? OK when they did." : "The controller did not run the relay test.";
            btnOk.Enabled = ended;
            btnRestart.Enabled = true;
        }
    }
}
