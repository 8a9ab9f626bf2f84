using System.Drawing;
using System.Windows.Forms;

namespace telvedor
{
    /// <summary>
    /// Asks what to do with an edited dataset. Each choice is a button with a line telling what it
    /// does: the first answers No, the second Yes and the last Cancel. A choice without a
    /// description is not offered.
    /// </summary>
    public class FrmSdoMessageBox : Form
    {
        private readonly CheckBox chkRename;

        private FrmSdoMessageBox(string message, string title, string noText, string noDescr, string yesText, string yesDescr, string cancelDescr, bool rename, bool showRename)
        {
            var lblMessage = new Label { Location = new Point(12, 12), Size = new Size(440, 40), Text = message };
            Controls.Add(lblMessage);
            int top = 58;
            foreach (var (text, descr, result) in new[] { (noText, noDescr, DialogResult.No), (yesText, yesDescr, DialogResult.Yes), ("Cancel", cancelDescr, DialogResult.Cancel) })
            {
                if (descr == null) continue;
                var btn = new Button { Location = new Point(12, top), Size = new Size(90, 25), Text = text, DialogResult = result };
                var lbl = new Label { Location = new Point(110, top + 5), Size = new Size(342, 20), Text = descr };
                Controls.AddRange(new Control[] { btn, lbl });
                if (result == DialogResult.Cancel) CancelButton = btn;
                top += 31;
            }
            chkRename = new CheckBox { Location = new Point(12, top + 4), Size = new Size(440, 20), Text = "Rename the base function after its MPL or measurement point", Checked = rename, Visible = showRename };
            Controls.Add(chkRename);
            ClientSize = new Size(464, top + (showRename ? 34 : 6));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = title;
        }

        /// <summary>
        /// Returns the chosen answer and whether the base function is to be renamed.
        /// </summary>
        public static (DialogResult, bool) Show(string message, string title, string noText, string noDescr, string yesText, string yesDescr, string cancelDescr, bool rename, bool showRename)
        {
            using (var frm = new FrmSdoMessageBox(message, title, noText, noDescr, yesText, yesDescr, cancelDescr, rename, showRename))
            {
                return (frm.ShowDialog(), frm.chkRename.Checked);
            }
        }
    }
}
