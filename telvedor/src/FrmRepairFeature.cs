using System.Drawing;
using System.Windows.Forms;

namespace telvedor
{
    /// <summary>
    /// Shows two clashing entries of a product connect file; the user ticks the ones to remove.
    /// OK removes the ticked entries, "Remove whole feature" (hidden unless the caller shows it)
    /// answers Yes, Cancel stops the repair.
    /// </summary>
    public class FrmRepairFeature : Form
    {
        public CheckBox chk1;
        public CheckBox chk2;
        public Button btnRemoveWholeFeature;

        public FrmRepairFeature(string problem, string item1, string item2)
        {
            var lblProblem = new Label { Location = new Point(12, 12), Size = new Size(460, 40), Text = problem };
            var lblRemove = new Label { Location = new Point(12, 56), Size = new Size(460, 18), Text = "Remove:" };
            chk1 = new CheckBox { Location = new Point(12, 78), Size = new Size(460, 22), Text = item1 };
            chk2 = new CheckBox { Location = new Point(12, 104), Size = new Size(460, 22), Text = item2, Checked = true };
            btnRemoveWholeFeature = new Button { Location = new Point(12, 140), Size = new Size(150, 25), Text = "Remove whole feature", DialogResult = DialogResult.Yes, Visible = false };
            var btnOK = new Button { Location = new Point(316, 140), Size = new Size(75, 25), Text = "OK", DialogResult = DialogResult.OK };
            var btnCancel = new Button { Location = new Point(397, 140), Size = new Size(75, 25), Text = "Cancel", DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { lblProblem, lblRemove, chk1, chk2, btnRemoveWholeFeature, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(484, 177);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Repair product connect file";
        }
    }
}
