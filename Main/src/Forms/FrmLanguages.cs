using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using telvedor.sql;

namespace Main.Forms
{
    /// <summary>Chooses languages of the text core; the answer is their names joined by "; ".</summary>
    public class FrmLanguages : Form
    {
        private readonly CheckedListBox lstLanguages = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        private FrmLanguages(ClsTc5 tc5, string languages)
        {
            Text = "Guaranteed languages";
            var chosen = languages.Replace("; ", ";").Split(';');
            foreach (ClsLanguage language in tc5.Languages)
            {
                lstLanguages.Items.Add(language.Name, chosen.Contains(language.Name));
            }
            var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(lstLanguages);
            Controls.Add(btnOk);
            AcceptButton = btnOk;
            ClientSize = new Size(260, 400);
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>The languages chosen, starting from those in languages; unchanged when cancelled.</summary>
        public static string GetLanguages(ClsTc5 tc5, string languages)
        {
            using (var frm = new FrmLanguages(tc5, languages ?? string.Empty))
            {
                return frm.ShowDialog() == DialogResult.OK ? string.Join("; ", frm.lstLanguages.CheckedItems.Cast<string>()) : languages;
            }
        }
    }
}
