using System.Drawing;
using System.Windows.Forms;

namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// Wait dialog shown while the controller's connection is checked.
    /// </summary>
    public class FrmConnectingController : Form
    {
        private FrmConnectingController(string controllerIp)
        {
            Text = "Connecting...";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 60);
            Controls.Add(new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = "Connecting to controller " + controllerIp + "..." });
        }

        /// <summary>
        /// Logs in on the controller from the network card (FTP) while the dialog is shown; true
        /// when the controller answers.
        /// </summary>
        public static bool CheckConnection(IWin32Window owner, string controllerIp, string cardIp)
        {
            using (FrmConnectingController frm = new FrmConnectingController(controllerIp))
            {
                frm.Show(owner);
                frm.Refresh();
                return Mk5FtpSender.Login(controllerIp, cardIp);
            }
        }
    }
}
