using System.Drawing;
using System.Windows.Forms;

namespace telvedor
{
    /// <summary>
    /// Small editor for an IPv4 address: four numbers 0..255. OK is only possible with a valid
    /// address.
    /// </summary>
    public class FrmEditIP : Form
    {
        private readonly NumericUpDown[] octets = new NumericUpDown[4];

        private FrmEditIP(string ip)
        {
            string[] parts = (ip ?? "").Split('.');
            for (int i = 0; i < octets.Length; i++)
            {
                octets[i] = new NumericUpDown { Location = new Point(6 + i * 56, 8), Size = new Size(50, 20), Maximum = 255, TextAlign = HorizontalAlignment.Right };
                if (parts.Length == octets.Length && byte.TryParse(parts[i], out byte b))
                {
                    octets[i].Value = b;
                }
                octets[i].Enter += (s, e) => ((NumericUpDown)s).Select(0, 3);
                Controls.Add(octets[i]);
            }
            var btnOK = new Button { Location = new Point(72, 36), Size = new Size(75, 25), Text = "OK", DialogResult = DialogResult.OK };
            var btnCancel = new Button { Location = new Point(153, 36), Size = new Size(75, 25), Text = "Cancel", DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(234, 67);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Location = Cursor.Position;
            Text = "IP address";
        }

        private string IP => string.Join(".", System.Array.ConvertAll(octets, o => ((int)o.Value).ToString()));

        /// <summary>
        /// Edits the address in the text box, opened just below it. Returns null when cancelled.
        /// </summary>
        public static string GetIP(TextBox textBox)
        {
            using (var frm = new FrmEditIP(textBox.Text))
            {
                Core5Funcs.SetposFromTextbox(textBox, frm);
                return frm.ShowDialog(textBox) == DialogResult.OK ? frm.IP : null;
            }
        }

        /// <summary>
        /// Edits the given address. Returns null when cancelled.
        /// </summary>
        public static string GetIP(string ip, IWin32Window owner)
        {
            using (var frm = new FrmEditIP(ip))
            {
                return frm.ShowDialog(owner) == DialogResult.OK ? frm.IP : null;
            }
        }
    }
}
