using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using obritia.be.Mk5LibCom;
using telvedor;

namespace Main
{
    /// <summary>
    /// Chooses the value of each feature, option and parameter the family uses, starting from the
    /// value in the passport. SelectedFeatureValues holds the choices after OK.
    /// </summary>
    public class FrmSelectFeatureValues : Form
    {
        private readonly Dictionary<string, ComboBox> choices = new Dictionary<string, ComboBox>();

        public Dictionary<string, string> SelectedFeatureValues =>
            choices.Where(c => c.Value.SelectedItem != null).ToDictionary(c => c.Key, c => ((ClsDsetFV)c.Value.SelectedItem).FV);

        public FrmSelectFeatureValues(Mk5Passport passport, ClsUsedFOs usedFOs, ClsUsedFOs usedParams, ClsFOs familyFeatures, ClsFeatureList productFeatures)
        {
            Text = "Select feature values";
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
            foreach (ClsUsedFO used in usedParams.FOs.Values.Concat(usedFOs.FOs.Values).Where(fo => !choices.ContainsKey(fo.FO) && fo.FO != "MODEL"))
            {
                var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 240, DisplayMember = nameof(ClsDsetFV.CboString) };
                combo.Items.AddRange(used.FeatureValues.Cast<object>().ToArray());
                combo.SelectedItem = passport.FFvDic.TryGetValue(used.FO, out string value) ? used.GetFV(value) : null;
                table.Controls.Add(new Label { Text = familyFeatures[used.FO]?.Description ?? used.FO, AutoSize = true, Anchor = AnchorStyles.Left });
                table.Controls.Add(combo);
                choices[used.FO] = combo;
            }
            var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(table);
            Controls.Add(btnOk);
            AcceptButton = btnOk;
            ClientSize = new Size(440, 400);
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
