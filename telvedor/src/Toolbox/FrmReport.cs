using System.Drawing;
using System.Windows.Forms;

namespace telvedor
{
    /// <summary>
    /// Shows a long text report (lines separated by "\r\n") in a read-only, scrollable box.
    /// </summary>
    public class FrmReport : Form
    {
        private FrmReport(string title, string text)
        {
            var txtReport = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Both,
                WordWrap = false,
                Dock = DockStyle.Fill,
                Font = new Font(FontFamily.GenericMonospace, 9F),
                Text = text,
            };
            Controls.Add(txtReport);
            ClientSize = new Size(700, 450);
            StartPosition = FormStartPosition.CenterScreen;
            Text = title;
        }

        public static void Show(string title, string text)
        {
            new FrmReport(title, text).Show();
        }

        public static DialogResult ShowDialog(string title, string text)
        {
            using (var frm = new FrmReport(title, text))
            {
                return frm.ShowDialog();
            }
        }
    }
}
