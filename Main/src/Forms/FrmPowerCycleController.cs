using System.Net.NetworkInformation;
using obritia.be.Mk5LibCom;

namespace Main.Forms
{
    /// <summary>
    /// Asks to switch the machine power off and on again: OK is enabled once the controller,
    /// after having stopped answering pings, answers again. Abort gives DialogResult.Abort.
    /// </summary>
    public class FrmPowerCycleController : FrmSwitchPowerDown
    {
        private bool poweredDown;

        public FrmPowerCycleController(string cardName, string controllerIp) : base(cardName, controllerIp)
        {
            Text = "Power cycle the controller";
        }

        protected override void PingerCompleted(object sender, PingCompletedEventArgs e)
        {
            bool answers = e.Reply?.Status == IPStatus.Success;
            if (!answers && !poweredDown)
            {
                poweredDown = true;
                lblMainText.Text = "Please switch on machine power again!";
            }
            btnOk.Enabled = poweredDown && answers;
        }
    }
}
