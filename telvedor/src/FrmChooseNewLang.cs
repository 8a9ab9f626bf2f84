using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// Chooses the edit language among the languages of a controller's resource memory.
    /// </summary>
    public class FrmChooseNewLang : Form
    {
        private readonly ComboBox cboLanguages = new ComboBox { Location = new Point(12, 52), Size = new Size(300, 21), DropDownStyle = ComboBoxStyle.DropDownList };

        private FrmChooseNewLang(string controllerName, string editLanguage)
        {
            var lblText = new Label { Location = new Point(12, 12), Size = new Size(300, 36), Text = "Choose the language to edit the texts of " + controllerName + " in (now " + editLanguage + "):" };
            var btnOK = new Button { Location = new Point(237, 82), Size = new Size(75, 25), Text = "OK", DialogResult = DialogResult.OK };
            Controls.AddRange(new Control[] { lblText, cboLanguages, btnOK });
            AcceptButton = btnOK;
            ClientSize = new Size(324, 115);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Edit language";
        }

        /// <summary>
        /// Keeps the edit language when the resource memory holds it; otherwise, or always when
        /// askLanguageAlways is set, the user picks one of its languages. With a single language
        /// that one is taken without asking.
        /// </summary>
        public static void SetLangCompatible(ClsAppSettings appSettings, aClsResMem resMem, string controllerName, bool askLanguageAlways)
        {
            var languages = resMem.UniqueLanguages.Values.Where(l => l.Language.Code != "XX").ToList();
            if (languages.Count == 0) return;
            bool compatible = languages.Any(l => l.Language.Code == appSettings.EditLanguage);
            if (compatible && !askLanguageAlways) return;
            if (languages.Count == 1)
            {
                appSettings.EditLanguage = languages[0].Language.Code;
                return;
            }
            using (var frm = new FrmChooseNewLang(controllerName, appSettings.EditLanguage))
            {
                frm.cboLanguages.Items.AddRange(languages.Select(l => l.Language).ToArray());
                frm.cboLanguages.SelectedIndex = compatible ? languages.FindIndex(l => l.Language.Code == appSettings.EditLanguage) : 0;
                frm.ShowDialog();
                appSettings.EditLanguage = ((sql.ClsLanguage)frm.cboLanguages.SelectedItem).Code;
            }
        }
    }
}
