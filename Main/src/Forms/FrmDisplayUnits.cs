using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using telvedor;
using telvedor.Ixnera;

namespace Main.Forms
{
    /// <summary>
    /// Chooses the display units of a units dataset: one list per selection field, holding the
    /// items of its listing. OK sets the chosen items in the dataset; Cancel leaves it as it was.
    /// </summary>
    public class FrmDisplayUnits : Form
    {
        public FrmDisplayUnits(ClsSdoAnaInputUnit units)
        {
            Text = "Display units";
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
            var choices = new Dictionary<aClsField, ComboBox>();
            foreach (aClsField field in units.GetFields().Values.Where(f => f is IFieldSl))
            {
                var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
                combo.Items.AddRange(((IFieldSl)field).Listing.Cast<object>().ToArray());
                combo.SelectedItem = ((IFieldSl)field).GetSelectedListingItem();
                table.Controls.Add(new Label { Text = field.Name, AutoSize = true, Anchor = AnchorStyles.Left });
                table.Controls.Add(combo);
                choices[field] = combo;
            }
            var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            btnOk.Click += (s, e) =>
            {
                foreach (var choice in choices.Where(c => c.Value.SelectedItem != null))
                {
                    choice.Key.Value = ((ClsListingItem)choice.Value.SelectedItem).Nr;
                }
            };
            Controls.Add(table);
            Controls.Add(btnOk);
            AcceptButton = btnOk;
            ClientSize = new Size(420, 300);
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
