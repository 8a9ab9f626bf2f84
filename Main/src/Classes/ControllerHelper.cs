/*
 * Switches an Mk5 controller among operative, pre-operative and inoperative states through a UDP
 * sender. Each switch shows a busy dialog while the awaited request runs, then returns a success
 * flag and a message for the user. The dialog is created in a using block, so it is disposed on
 * every return path. The operative and pre-operative switches point Mk5FtpSender's static progress
 * bar at the dialog before the request and set it back to null afterwards.
 */
using obritia.be.Mk5LibCom;
using telvedor;
using System.Threading.Tasks;
using System.Windows.Forms;
using static obritia.be.Mk5LibCom.Mk5UdpSender;

namespace Main.Classes
{
    internal class ControllerHelper
    {
        public async static Task<(bool succes,string message)> SetControllerOperativeAsync(Mk5UdpSender udpSender)
        {
            using (FrmBusy fBusy = new FrmBusy("Set Controller Operative", "Setting machine operative..."))
            {
                fBusy.Show();
                // Mk5FtpSender.pbar is a static field, so this dialog's bar is what that class
                // reports progress to until the dialog is closed.
                Mk5FtpSender.pbar = fBusy.progressBar1;
                // Continuous style makes the bar show the progress values reported to it rather
                // than a marquee animation.
                fBusy.progressBar1.Style = ProgressBarStyle.Continuous;
                bool res = await udpSender.MakeOperativeAsync(false);
                // If the awaited call throws, Close and the reset of pbar are skipped, but the
                // using block still disposes the dialog.
                fBusy.Close();
                // Clearing the static reference stops later progress reports from reaching this
                // dialog's bar once the dialog is gone.
                Mk5FtpSender.pbar = null;
                if (res)
                {
                    return (true, "Controller succesfully set into operative state!");
                }
                return (false, "Controller failed to go operative!");
            }
        }

        public async static Task<(bool succes,string message)> SetControllerPreOperativeAsync(Mk5UdpSender udpSender)
        {
            using (FrmBusy fBusy = new FrmBusy("Set Controller Pre Operative", "Setting machine pre operative..."))
            {
                fBusy.Show();
                Mk5FtpSender.pbar = fBusy.progressBar1;
                fBusy.progressBar1.Style = ProgressBarStyle.Continuous;
                // MakePreOperativeAsync returns a bool, and it alone decides which of the two
                // messages is returned.
                bool res = await udpSender.MakePreOperativeAsync();
                fBusy.Close();
                Mk5FtpSender.pbar = null;
                if (res)
                {
                    return (true, "Controller succesfully set into pre operative state!");
                }
                return (false, "Controller failed to go pre operative!");
            }
        }

        public async static Task<(bool succes,string message)> SetControllerInOperativeAsync(Mk5UdpSender udpSender)
        {
            using (FrmBusy fBusy = new FrmBusy("Busy", "Setting controller inoperative..."))
            {
                // Unlike the other two switches, this one does not set Mk5FtpSender.pbar.
                fBusy.Show();
                // Stop is sent until the main loop reports Inoperative; any other returned loop state is
                // reported as a refusal.
                eMk5MainLoop loopResult = await udpSender.SendCommandContinuouslyAndWaitOnAsync(eMk5Cmd.MakeInOp, eMk5MainLoop.Inoperative);
                // Here Close is never called, so the dialog is removed only by disposal when the
                // using block ends, after either return.
                if (loopResult == eMk5MainLoop.Inoperative)
                {
                    return (true, "Set controller successfully inoperative.");
                }
                return (false, "Controller refused to go inoperative.");
            }
        }
    }
}
