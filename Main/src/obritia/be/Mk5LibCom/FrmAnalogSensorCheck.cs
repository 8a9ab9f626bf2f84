using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using telvedor;

namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// Before the sensor test: the analog sensors of the passport's test inputs must read as
    /// disconnected, a value outside their test range. The list shows those that still read
    /// within it; the check passes once none does, and fails when the user aborts.
    /// </summary>
    public class FrmAnalogSensorCheck : Form
    {
        private const ushort AnalogInputsIndex = 12290;
        private readonly Mk5UdpSender udpSender;
        private readonly List<ClsTestInput> inputs;
        private readonly ListBox lstConnected = new ListBox { Location = new Point(12, 36), Size = new Size(360, 160) };
        private readonly Timer tmrPoll = new Timer { Interval = 500 };

        private FrmAnalogSensorCheck(Mk5UdpSender udpSender, List<ClsTestInput> inputs)
        {
            this.udpSender = udpSender;
            this.inputs = inputs;
            Text = "Analog sensor check";
            var lblText = new Label { Location = new Point(12, 12), Size = new Size(360, 20), Text = "Disconnect these analog sensors:" };
            var btnAbort = new Button { Location = new Point(297, 204), Size = new Size(75, 25), Text = "Abort", DialogResult = DialogResult.Abort };
            Controls.AddRange(new Control[] { lblText, lstConnected, btnAbort });
            CancelButton = btnAbort;
            ClientSize = new Size(384, 238);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            tmrPoll.Tick += async (s, e) => await PollAsync();
            Shown += (s, e) => tmrPoll.Start();
            FormClosed += (s, e) => tmrPoll.Stop();
        }

        private async Task PollAsync()
        {
            tmrPoll.Stop();
            var connected = new List<string>();
            foreach (ClsTestInput input in inputs)
            {
                var answer = await udpSender.ReadSubIndexAsync(AnalogInputsIndex, input.RTSubIndex);
                short value = answer?.RecordsAreUsable == true ? answer.Records[0].IOValue : short.MinValue;
                if (value >= input.TestMinimum && value <= input.TestMaximum) connected.Add($"{input.Name} ({value} {input.Unit})");
            }
            if (IsDisposed) return;
            lstConnected.DataSource = connected;
            if (connected.Count == 0) DialogResult = DialogResult.OK;
            else tmrPoll.Start();
        }

        public static async Task<bool> DoAnalogInputCheckAsync(Mk5UdpSender udpSender, List<ClsTestInput> testIOs)
        {
            var inputs = testIOs.Where(io => io.Type == eTestInputType.Analog).ToList();
            if (inputs.Count == 0) return true;
            using (var frm = new FrmAnalogSensorCheck(udpSender, inputs))
            {
                return frm.ShowDialog() == DialogResult.OK;
            }
        }
    }
}
