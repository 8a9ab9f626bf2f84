using System.Drawing;
using System.Windows.Forms;

namespace telvedor.Toolbox
{
    /// <summary>
    /// A warning that must not be overlooked: large red text beside a warning sign, closed with OK.
    /// </summary>
    public class ScaryWarning : Form
    {
        public ScaryWarning(string warning, string title)
        {
            var picWarning = new PictureBox { Location = new Point(12, 12), Size = new Size(32, 32), Image = SystemIcons.Warning.ToBitmap() };
            var lblWarning = new Label
            {
                Location = new Point(56, 12),
                Size = new Size(516, 200),
                ForeColor = Color.Red,
                Font = new Font(FontFamily.GenericSansSerif, 11F, FontStyle.Bold),
                Text = warning,
            };
            var btnOK = new Button { Location = new Point(497, 220), Size = new Size(75, 25), Text = "OK", DialogResult = DialogResult.OK };
            Controls.AddRange(new Control[] { picWarning, lblWarning, btnOK });
            AcceptButton = btnOK;
            ClientSize = new Size(584, 257);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = title;
        }
    }
}
