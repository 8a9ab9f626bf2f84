using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using telvedor.Ixnera;

namespace telvedor
{
    /// <summary>
    /// Edits a function area field: one check box per named function area of the application,
    /// bit i of the field for area i.
    /// </summary>
    public class FrmEditFA : Form
    {
        private readonly CheckedListBox lstAreas = new CheckedListBox { Location = new Point(6, 6), Size = new Size(300, 300), CheckOnClick = true };

        private FrmEditFA()
        {
            var btnOK = new Button { Location = new Point(150, 312), Size = new Size(75, 25), Text = "OK", DialogResult = DialogResult.OK };
            var btnCancel = new Button { Location = new Point(231, 312), Size = new Size(75, 25), Text = "Cancel", DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { lstAreas, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(312, 343);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Function areas";
        }

        /// <summary>
        /// Returns true when the user confirmed; the field then holds the checked areas. Bits
        /// without a named area keep their value.
        /// </summary>
        public static bool EditFA(FieldFA _FA)
        {
            ClsAppDefFunctionArea areas = _FA.Sdo.Mk5Src.App.FunctionArea;
            BitArray bits = new BitArray((BitArray)_FA.Value);
            using (var frm = new FrmEditFA())
            {
                var bitOfItem = new System.Collections.Generic.List<int>();
                for (int i = 0; i < areas.Count && i < bits.Length; i++)
                {
                    if (string.IsNullOrEmpty(areas[i])) continue;
                    frm.lstAreas.Items.Add(areas[i], bits[i]);
                    bitOfItem.Add(i);
                }
                if (frm.ShowDialog() != DialogResult.OK) return false;
                for (int j = 0; j < bitOfItem.Count; j++)
                {
                    bits[bitOfItem[j]] = frm.lstAreas.GetItemChecked(j);
                }
            }
            _FA.Value = bits;
            return true;
        }
    }
}
