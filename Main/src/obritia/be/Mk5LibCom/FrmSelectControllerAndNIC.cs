using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// Chooses the network card and the controller on it: the controllers a scan of the card
    /// finds are listed, and an address can also be typed.
    /// </summary>
    public class FrmSelectControllerAndNIC : Form
    {
        private readonly ComboBox cbCard = new ComboBox { Location = new Point(12, 12), Size = new Size(279, 21), DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox cbController = new ComboBox { Location = new Point(12, 44), Size = new Size(279, 21) };

        private FrmSelectControllerAndNIC(string cardName, string controllerIp)
        {
            Text = "Select controller";
            cbCard.Items.AddRange(ScanListener.GetAllNetWorkCards().Select(card => card.CardName).ToArray());
            cbCard.SelectedItem = cardName;
            cbController.Text = controllerIp;
            var btnScan = new Button { Location = new Point(297, 42), Size = new Size(75, 25), Text = "Scan" };
            btnScan.Click += (s, e) =>
            {
                Cursor = Cursors.WaitCursor;
                cbController.Items.Clear();
                cbController.Items.AddRange(ScanListener.GetAllControllers(cbCard.Text).Select(ip => ip.ToString()).ToArray());
                if (cbController.Items.Count > 0) cbController.SelectedIndex = 0;
                Cursor = Cursors.Default;
            };
            var btnOk = new Button { Location = new Point(216, 76), Size = new Size(75, 25), Text = "OK", DialogResult = DialogResult.OK };
            var btnCancel = new Button { Location = new Point(297, 76), Size = new Size(75, 25), Text = "Cancel", DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { cbCard, cbController, btnScan, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(384, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>The card and controller chosen; null when cancelled or the card has no address.</summary>
        public static ClsConnSetts AskController(string cardName, string controllerIp)
        {
            using (var frm = new FrmSelectControllerAndNIC(cardName, controllerIp))
            {
                if (frm.ShowDialog() != DialogResult.OK) return null;
                string cardIp = ScanListener.GetIpOfNetworkCard(frm.cbCard.Text)?.ToString();
                return cardIp == null ? null : new ClsConnSetts { CardName = frm.cbCard.Text, CardIp = cardIp, ControllerIp = frm.cbController.Text.Trim() };
            }
        }
    }
}
