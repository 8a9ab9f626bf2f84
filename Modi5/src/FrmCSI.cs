using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using telvedor.sql;

namespace Modi5
{
    /// <summary>
    /// Edits the description of a free CSI. The list offers the English CSI texts of the text core
    /// (CSIAN or CSIDIG, after the CSI's type) that no other free CSI uses; any other text can be
    /// typed.
    /// </summary>
    public class FrmCSI : Form
    {
        private readonly ComboBox cboDescription;

        private FrmCSI(ClsTc5 tc5, eTextType textType, List<ClsFreeCSI> freeCSIs, ClsFreeCSI freeCSI)
        {
            Text = "Free CSI " + freeCSI.Id;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 72);

            string csiType = freeCSI.Type == eADType.Analog ? "CSIAN" : "CSIDIG";
            cboDescription = new ComboBox { Name = "cboDescription", Location = new Point(12, 12), Width = 336, Text = freeCSI.Description };
            cboDescription.Items.AddRange(tc5.Texts(textType).Where(t => t.LangCode == "EN" && t.Type == csiType).Select(t => t.Text)
                .Except(freeCSIs.Where(csi => csi != freeCSI).Select(csi => csi.Description)).Distinct().ToArray());
            Button btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 40) };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 40) };
            Controls.AddRange(new Control[] { cboDescription, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// True when the description was changed; an empty text keeps the old one.
        /// </summary>
        public static bool EditFreeCSI(ClsTc5 tc5, eTextType textType, List<ClsFreeCSI> freeCSIs, ClsFreeCSI freeCSI)
        {
            using (FrmCSI frm = new FrmCSI(tc5, textType, freeCSIs, freeCSI))
            {
                if (frm.ShowDialog() != DialogResult.OK || string.IsNullOrWhiteSpace(frm.cboDescription.Text)) return false;
                freeCSI.Description = frm.cboDescription.Text.Trim();
                return true;
            }
        }
    }
}
