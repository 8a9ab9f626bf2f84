using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using obritia.be.Mk5LibCom;
using Mk5LibCom.Handlers;
using telvedor.Common.Constants;

namespace Main.Forms
{
    /// <summary>
    /// Shows the GUID of a machine, the object 0x2614 of its settings (Guid.ToByteArray over its
    /// subindexes), and sets a new one: OK writes it into the settings block.
    /// </summary>
    public class frmChangeMachineGUID : Form
    {
        private readonly TextBox txtGuid;

        public frmChangeMachineGUID(downloadBlocks dlBlocks)
        {
            Text = "Machine GUID";
            Mk5FtpSender.SectorStruct od = ODHandler.GetOdData(dlBlocks, sectorTypes.od2000);
            od.indexes.TryGetValue((ushort)SDO2000.GUID, out Mk5FtpSender.IxStruct guidObject);
            byte[] current = guidObject?.subindexes.Values.SelectMany(subindex => subindex.data).ToArray();
            txtGuid = new TextBox { Location = new Point(12, 12), Size = new Size(280, 20), Text = current?.Length == 16 ? new Guid(current).ToString() : string.Empty };
            var btnNew = new Button { Location = new Point(297, 10), Size = new Size(75, 25), Text = "New" };
            btnNew.Click += (s, e) => txtGuid.Text = Guid.NewGuid().ToString();
            var btnOk = new Button { Location = new Point(216, 44), Size = new Size(75, 25), Text = "OK" };
            var btnCancel = new Button { Location = new Point(297, 44), Size = new Size(75, 25), Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOk.Click += (s, e) =>
            {
                if (guidObject == null || !Guid.TryParse(txtGuid.Text, out Guid guid))
                {
                    MessageBox.Show(guidObject == null ? "The settings hold no GUID." : "This is no GUID.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                byte[] bytes = guid.ToByteArray();
                int position = 0;
                foreach (Mk5FtpSender.SIStruct subindex in guidObject.subindexes.Values)
                {
                    subindex.data = bytes.Skip(position).Take(subindex.data.Length).ToArray();
                    position += subindex.data.Length;
                }
                dlBlocks.block[sectorTypes.od2000].stream = od.GetStream();
                DialogResult = DialogResult.OK;
            };
            Controls.AddRange(new Control[] { txtGuid, btnNew, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(384, 78);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
