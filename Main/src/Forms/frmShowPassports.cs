using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using obritia.be.Mk5LibCom;
using telvedor.Ixnera;

namespace Main
{
    /// <summary>
    /// Shows passports side by side, each under its name. With buttons the user answers with the
    /// two button texts given (Cancel, OK); without, the form only closes. Its callers give no text
    /// core, so each passport shows its base info and features, not its languages.
    /// </summary>
    public class frmShowPassports : Form
    {
        public frmShowPassports(string title, List<Mk5Passport> passports, ClsDc5 dc5, bool withButtons)
            : this(title, passports, passports.Select(p => p.Serialnumber).ToList(), dc5, withButtons, "Cancel", "OK")
        {
        }

        public frmShowPassports(string title, List<Mk5Passport> passports, List<string> names, ClsDc5 dc5, bool withButtons, string cancelText, string okText)
        {
            Text = title;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = passports.Count, RowCount = 1 };
            for (int i = 0; i < passports.Count; i++)
            {
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / passports.Count));
                table.Controls.Add(new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Font = new Font(FontFamily.GenericMonospace, 8.25f),
                    Text = names[i] + "\r\n\r\n" + (passports[i].ToString(dc5, null, 1) + passports[i].ToString(dc5, null, 3)).Replace("\r\n", "\n").Replace("\n", "\r\n") });
            }
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var btnOk = new Button { Text = withButtons ? okText : "Close", DialogResult = DialogResult.OK, AutoSize = true };
            buttons.Controls.Add(btnOk);
            if (withButtons) buttons.Controls.Add(new Button { Text = cancelText, DialogResult = DialogResult.Cancel, AutoSize = true });
            Controls.Add(table);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            ClientSize = new Size(400 * passports.Count, 600);
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
