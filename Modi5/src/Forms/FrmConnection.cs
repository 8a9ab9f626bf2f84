using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using obritia.be.Mk5LibCom;

namespace Modi5.Forms
{
    /// <summary>
    /// Asks for the controller's address and the address of the network card it is reached
    /// through; OK keeps both in the settings (ContIp, NetworkCard) and gives the card's address
    /// to the FTP sender.
    /// </summary>
    public class FrmConnection : Form
    {
        private readonly TextBox txtControllerIp;
        private readonly ComboBox cboNetworkCard;

        public FrmConnection()
        {
            Text = "Connect to controller";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 100);

            txtControllerIp = new TextBox { Name = "txtControllerIp", Location = new Point(110, 12), Width = 198, Text = Properties.Settings.Default.ContIp };
            // The list offers this machine's cards; any other address can be typed.
            cboNetworkCard = new ComboBox { Name = "cboNetworkCard", Location = new Point(110, 40), Width = 198, Text = Properties.Settings.Default.NetworkCard };
            cboNetworkCard.Items.AddRange(ScanListener.GetAllNetWorkCards().Where(nic => nic.IpAddress?.AddressFamily == AddressFamily.InterNetwork).Select(nic => nic.IpAddress.ToString()).ToArray());
            Button btnOK = new Button { Name = "btnOK", Text = "OK", Location = new Point(152, 68) };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(233, 68) };
            btnOK.Click += btnOK_Click;
            Controls.AddRange(new Control[]
            {
                new Label { Text = "Controller IP", Location = new Point(12, 15), AutoSize = true }, txtControllerIp,
                new Label { Text = "Network card IP", Location = new Point(12, 43), AutoSize = true }, cboNetworkCard,
                btnOK, btnCancel
            });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!IPAddress.TryParse(txtControllerIp.Text.Trim(), out _) || !IPAddress.TryParse(cboNetworkCard.Text.Trim(), out _))
            {
                MessageBox.Show("Please enter valid IP addresses.");
                return;
            }
            Properties.Settings.Default.ContIp = txtControllerIp.Text.Trim();
            Properties.Settings.Default.NetworkCard = cboNetworkCard.Text.Trim();
            Properties.Settings.Default.Save();
            Mk5FtpSender.NetworkCardIPAddress = Properties.Settings.Default.NetworkCard;
            DialogResult = DialogResult.OK;
        }
    }
}
