using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using telvedor.Ixnera;

namespace telvedor
{
    /// <summary>
    /// Picks one of the stored datasets to put in place of the current one, showing the chosen
    /// dataset's values. With nothing to pick it says so and ends with Cancel at once.
    /// </summary>
    public class FrmAddExistDset : Form
    {
        public ComboBox cboDsetLoaders;
        private readonly Panel pnlSdo;
        private readonly ClsUnitSettings unitSettings;

        public FrmAddExistDset(List<ClsSdo> sdos, ClsUnitSettings unitSettings)
        {
            this.unitSettings = unitSettings;
            cboDsetLoaders = new ComboBox { Location = new Point(12, 12), Size = new Size(560, 21), DropDownStyle = ComboBoxStyle.DropDownList, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            pnlSdo = new Panel { Location = new Point(12, 40), Size = new Size(560, 380), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };
            var btnOK = new Button { Location = new Point(416, 428), Size = new Size(75, 25), Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            var btnCancel = new Button { Location = new Point(497, 428), Size = new Size(75, 25), Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Controls.AddRange(new Control[] { cboDsetLoaders, pnlSdo, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(584, 461);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Add existing dataset";

            cboDsetLoaders.SelectedIndexChanged += (s, e) => ShowSdo((ClsSdo)cboDsetLoaders.SelectedItem);
            cboDsetLoaders.Items.AddRange(sdos.ToArray());
            if (sdos.Count == 0)
            {
                MessageBox.Show("There are no other datasets of this type in the database.", Text);
                DialogResult = DialogResult.Cancel;
                return;
            }
            cboDsetLoaders.SelectedIndex = 0;
        }

        private void ShowSdo(ClsSdo sdo)
        {
            pnlSdo.Controls.Clear();
            pnlSdo.Controls.Add(new UcSdoObj(sdo, unitSettings, null, null) { Dock = DockStyle.Fill, Enabled = false });
        }
    }
}
