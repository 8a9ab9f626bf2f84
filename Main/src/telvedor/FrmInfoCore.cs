using System.Drawing;
using System.Windows.Forms;
using telvedor.sql;

namespace telvedor.Tc5
{
    /// <summary>
    /// Edits the help (info) texts of the info core: add, change and remove them; OK saves the
    /// info core.
    /// </summary>
    public class FrmInfoCore : Form
    {
        private readonly ClsInfoCore infoCore = ClsInfoCore.LoadDefault() ?? new ClsInfoCore();
        private readonly ListBox lstTexts = new ListBox { Location = new Point(12, 12), Size = new Size(180, 260) };
        private readonly TextBox txtName = new TextBox { Location = new Point(204, 12), Size = new Size(268, 20) };
        private readonly TextBox txtValue = new TextBox { Location = new Point(204, 40), Size = new Size(268, 200), Multiline = true };

        public FrmInfoCore(ClsTc5 tc5, eTextType textType)
        {
            Text = "Info texts";
            lstTexts.DataSource = infoCore.HelpTexts;
            lstTexts.SelectedIndexChanged += (s, e) =>
            {
                var helpText = lstTexts.SelectedItem as ClsHelpText;
                txtName.Text = helpText?.Name;
                txtValue.Text = helpText?.Value;
            };
            var btnSet = new Button { Location = new Point(204, 248), Size = new Size(85, 25), Text = "Add/Change" };
            btnSet.Click += (s, e) =>
            {
                ClsHelpText helpText = infoCore.GetHelpText(txtName.Text);
                if (helpText == null) infoCore.HelpTexts.Add(helpText = new ClsHelpText { Name = txtName.Text });
                helpText.Value = txtValue.Text;
                Rebind();
            };
            var btnRemove = new Button { Location = new Point(295, 248), Size = new Size(75, 25), Text = "Remove" };
            btnRemove.Click += (s, e) =>
            {
                infoCore.HelpTexts.Remove(lstTexts.SelectedItem as ClsHelpText);
                Rebind();
            };
            var btnOk = new Button { Location = new Point(316, 282), Size = new Size(75, 25), Text = "OK", DialogResult = DialogResult.OK };
            btnOk.Click += (s, e) => infoCore.Save();
            var btnCancel = new Button { Location = new Point(397, 282), Size = new Size(75, 25), Text = "Cancel", DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { lstTexts, txtName, txtValue, btnSet, btnRemove, btnOk, btnCancel });
            CancelButton = btnCancel;
            ClientSize = new Size(484, 316);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }

        private void Rebind()
        {
            lstTexts.DataSource = null;
            lstTexts.DataSource = infoCore.HelpTexts;
        }
    }
}
