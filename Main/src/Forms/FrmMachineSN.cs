using System.Drawing;
using System.Windows.Forms;
using obritia.be.Mk5LibCom;
using telvedor.Ixnera;
using telvedor.sql;

namespace Main.Forms
{
    /// <summary>
    /// Asks the new serial number of a machine, between the minimum and maximum length. OK puts it
    /// in the passport of the blocks, with a log entry of the change.
    /// </summary>
    public class FrmMachineSN : Form
    {
        private readonly TextBox txtSerialNumber;

        public FrmMachineSN(ClsDc5 dc5, ClsTc5 tc5, downloadBlocks dlBlocks, ePasspProgram program, string programVersion, string serialNumber, int minLength, int maxLength)
        {
            Text = "Machine serial number";
            var lblSerialNumber = new Label { Location = new Point(12, 12), Size = new Size(360, 20), Text = $"Serial number ({minLength} to {maxLength} characters):" };
            txtSerialNumber = new TextBox { Location = new Point(12, 36), Size = new Size(360, 20), Text = serialNumber, MaxLength = maxLength };
            var btnOk = new Button { Location = new Point(216, 66), Size = new Size(75, 25), Text = "OK" };
            var btnCancel = new Button { Location = new Point(297, 66), Size = new Size(75, 25), Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOk.Click += (s, e) =>
            {
                string newSerialNumber = txtSerialNumber.Text.Trim();
                if (newSerialNumber.Length < minLength || newSerialNumber.Length > maxLength)
                {
                    MessageBox.Show($"The serial number must have {minLength} to {maxLength} characters.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                dlBlocks.passport.AddLog(new Mk5PassportLog
                {
                    Dc5Version = dc5.History.Version,
                    Tc5Edition = (ushort)tc5.Info.Edition,
                    Tc5Revision = (ushort)tc5.Info.Revision,
                    Program = program,
                    ProgramVersion = programVersion,
                    Comment = "SN " + dlBlocks.passport.Serialnumber + " => " + newSerialNumber
                });
                dlBlocks.passport.Serialnumber = newSerialNumber;
                DialogResult = DialogResult.OK;
            };
            Controls.AddRange(new Control[] { lblSerialNumber, txtSerialNumber, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(384, 100);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
