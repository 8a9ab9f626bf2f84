using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using telvedor.sql;

namespace telvedor.Tc5
{
    /// <summary>Chooses the info text of a controller: its current text or one of the info core.</summary>
    public class FrmChooseInfoText : Form
    {
        private readonly ListBox lstTexts = new ListBox { Location = new Point(12, 12), Size = new Size(360, 160) };

        private FrmChooseInfoText(string currentText)
        {
            Text = "Choose info text";
            lstTexts.Items.Add(new ClsHelpText { Name = "Current", Value = currentText ?? string.Empty });
            lstTexts.Items.AddRange((ClsInfoCore.LoadDefault()?.HelpTexts ?? new ClsHelpTextList()).Cast<object>().ToArray());
            lstTexts.SelectedIndex = 0;
            var btnOk = new Button { Location = new Point(216, 180), Size = new Size(75, 25), Text = "OK", DialogResult = DialogResult.OK };
            var btnCancel = new Button { Location = new Point(297, 180), Size = new Size(75, 25), Text = "Cancel", DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { lstTexts, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(384, 214);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>The text chosen, and its name; both null when cancelled.</summary>
        public static string getInfoText(ClsTc5 tc5, eTextType textType, string currentText, out string name)
        {
            using (var frm = new FrmChooseInfoText(currentText))
            {
                var chosen = frm.ShowDialog() == DialogResult.OK ? frm.lstTexts.SelectedItem as ClsHelpText : null;
                name = chosen?.Name;
                return chosen?.Value;
            }
        }
    }
}
