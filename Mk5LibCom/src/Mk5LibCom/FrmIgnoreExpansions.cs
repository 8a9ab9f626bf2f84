/*
 * Drives a controller through a fixed UDP sequence to switch its expansion modules off or on. The
 * controller is first taken to the inoperative state, by a MakeInOp command if it reports
 * Operative or by a Reset otherwise. Next, 1 (ignore) or 0 (activate) is written to sub-index 21
 * of object 0x3400 and read back. Finally, the controller is made operative again. Each step hides
 * its icon and shows a marquee bar while it runs, then shows an Ok or Remove image. Download
 * starts the sequence, and Cancel raises a flag that each step checks before showing its error
 * box.
 */
using obritia.be.Mk5LibCom;
using obritia.be.Mk5msg;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Mk5LibCom
{
    public partial class FrmIgnoreExpansions : Form
    {
        /// <summary>
        /// Sends every command and read in the sequence. It is supplied by the caller and kept for
        /// the form's lifetime.
        /// </summary>
        private Mk5UdpSender udpSender;
        /// <summary>
        /// Chooses the value written to 0x3400/21: true writes 1, false writes 0.
        /// </summary>
        private bool ignore;
        /// <summary>
        /// Set by Cancel. Once true, later step failures change only their icon and show no message
        /// box.
        /// </summary>
        private bool cancel;

        public FrmIgnoreExpansions(Mk5UdpSender UdpSender, bool ignore)
        {
            InitializeComponent();
            this.udpSender = UdpSender;
            this.ignore = ignore;
            // The window title and the middle step's label get the same text, so both name the
            // chosen action.
            this.Text = lblExpansions.Text = ignore ?  "Ignoring Expansions" : "Activating Expansions";
            this.DialogResult = DialogResult.OK;
        }

        private async Task ExecuteAsync()
        {
            // The controller's current state decides how it is brought to Inoperative. If that
            // fails, the write is skipped, but the controller is still asked to go operative
            // before returning.
            if ((await this.udpSender.GetStatusAsync()) == eMk5MainLoop.Operative)
            {
                if (!(await this.MakeInOperativeAsync()))
                {
                    await this.MakeOperativeAsync();
                    return;
                }
            }
            else
            {
                if (!await this.ResettingAsync())
                {
                    await MakeOperativeAsync();
                    return;
                }
            }
            // The result of the write step is not checked here, so MakeOperativeAsync runs whether
            // or not the write succeeded.
            if (this.ignore)
            {
                await IgnoreExpansionsAsync();
            }
            else
            {
                await ActivateExpansionsAsync();
            }
            await this.MakeOperativeAsync();
        }

        private async Task<bool> ResettingAsync()
        {
            picInOperative.Visible = false;
            pbInoperative.Visible = true;
            // Sends Reset and waits for the Inoperative state. The state that comes back is then
            // matched against the list below.
            switch (await this.udpSender.SendCommandAndWaitOnAsync(eMk5Cmd.Reset, eMk5MainLoop.Inoperative))
            {
                // Besides Inoperative, the three failed states also count as success. Any other
                // returned state falls to the default branch.
                case eMk5MainLoop.Inoperative:
                case eMk5MainLoop.ConfiguringFailed:
                case eMk5MainLoop.PreInoperativeFailed:
                case eMk5MainLoop.StartupFailed:
                    pbInoperative.Visible = false;
                    picInOperative.Image = Properties.Resources.Ok;
                    picInOperative.Visible = true;
                    // Repaints at once, so the new icon is visible before the modal message box or
                    // the next step.
                    Refresh();
                    return true;

                default:
                    pbInoperative.Visible = false;
                    picInOperative.Image = Properties.Resources.Remove;
                    picInOperative.Visible = true;
                    Refresh();
                    if (!cancel) MessageBox.Show("The controller refuses to reset. \nMake sure the controller is not running.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
            }
        }

        private async Task<bool> MakeInOperativeAsync()
        {
            picInOperative.Visible = false;
            pbInoperative.Visible = true;
            // Succeeds only if the state returned after MakeInOp is exactly Inoperative. Unlike
            // ResettingAsync, no failed states are accepted.
            if ((await this.udpSender.SendCommandAndWaitOnAsync(eMk5Cmd.MakeInOp, eMk5MainLoop.Inoperative)) == eMk5MainLoop.Inoperative)
            {
                pbInoperative.Visible = false;
                picInOperative.Image = Properties.Resources.Ok;
                picInOperative.Visible = true;
                Refresh();
                return true;
            }
            else
            {
                pbInoperative.Visible = false;
                picInOperative.Image = Properties.Resources.Remove;
                picInOperative.Visible = true;
                Refresh();
                if (!cancel) MessageBox.Show("The controller refuses to go inoperative. \nMake sure the controller is not running, nor in 'Remote Control'.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        private async Task<bool> IgnoreExpansionsAsync()
        {
            picExpansions.Visible = false;
            pbExpansions.Visible = true;
            // The last argument is the value written: 1 here and 0 in ActivateExpansionsAsync. The
            // write is then confirmed by reading the same sub-index back.
            await this.udpSender.CreateMessageAndSendAsync(ePsiFunc.Question, eACFunc.write, 0x3400, 21, 0, 0, 0, 1);
            Mk5UdpMessage resultMessage = await this.udpSender.ReadSubIndexAsync(0x3400, 21);
            // A null reply or a reply with no records counts as failure. For example, a first
            // record whose first byte is 0 means the write did not take, and the Remove icon is
            // shown.
            if (resultMessage != null && resultMessage.Records.Count > 0 && resultMessage.Records[0].byteValues[0] == (byte)1)
            {
                pbExpansions.Visible = false;
                picExpansions.Image = Properties.Resources.Ok;
                picExpansions.Visible = true;
                Refresh();
                return true;
            }
            else
            {
                pbExpansions.Visible = false;
                picExpansions.Image = Properties.Resources.Remove;
                picExpansions.Visible = true;
                Refresh();
                if (!cancel) MessageBox.Show("The controller refuses to ignore the expansion modules.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        private async Task<bool> ActivateExpansionsAsync()
        {
            picExpansions.Visible = false;
            pbExpansions.Visible = true;
            await this.udpSender.CreateMessageAndSendAsync(ePsiFunc.Question, eACFunc.write, 0x3400, 21, 0, 0, 0, 0);
            Mk5UdpMessage resultMessage = await this.udpSender.ReadSubIndexAsync(0x3400, 21);
            // Mirrors IgnoreExpansionsAsync, except that success requires the read-back byte to be
            // 0.
            if (resultMessage != null && resultMessage.Records.Count > 0 && resultMessage.Records[0].byteValues[0] == (byte)0)
            {
                pbExpansions.Visible = false;
                picExpansions.Image = Properties.Resources.Ok;
                picExpansions.Visible = true;
                Refresh();
                return true;
            }
            else
            {
                pbExpansions.Visible = false;
                picExpansions.Image = Properties.Resources.Remove;
                picExpansions.Visible = true;
                Refresh();
                if (!cancel) MessageBox.Show("The controller refuses to activate the expansion modules.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        private async Task<bool> MakeOperativeAsync()
        {
            picOperative.Visible = false;
            pbOperative.Visible = true;
            // The outcome comes entirely from the sender's own MakeOperativeAsync: true gives the
            // Ok icon, and anything else gives Remove plus an error box.
            if ((await this.udpSender.MakeOperativeAsync(true)) == true)
            {
                pbOperative.Visible = false;
                picOperative.Image = Properties.Resources.Ok;
                picOperative.Visible = true;
                Refresh();
                return true;
            }
            else
            {
                pbOperative.Visible = false;
                picOperative.Image = Properties.Resources.Remove;
                picOperative.Visible = true;
                Refresh();
                if (!cancel) MessageBox.Show("The controller refuses to go operative.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        private async void btnDownload_Click(object sender, EventArgs e)
        {
            // Disabled before awaiting, so a second click can't start an overlapping run of the
            // sequence.
            btnDownload.Enabled = false;
            await ExecuteAsync();
            // Reports OK whatever the individual steps returned; their failures show only through
            // icons and message boxes.
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Set before Close, so any step still awaiting shows no error box when it finishes.
            cancel = true;
            Close();
        }
    }
}
