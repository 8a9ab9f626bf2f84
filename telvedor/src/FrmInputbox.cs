using System.Drawing;
using System.Windows.Forms;

namespace telvedor
{
    /// <summary>
    /// Asks for one line of text. Cancel gives null.
    /// </summary>
    public class FrmInputbox : Form
    {
        private readonly TextBox txtAnswer;

        private FrmInputbox(string question, string title, string defaultAnswer, bool warning, bool password)
        {
            var lblQuestion = new Label { Location = new Point(12, 12), Size = new Size(360, 36), Text = question, ForeColor = warning ? Color.Red : SystemColors.ControlText };
            txtAnswer = new TextBox { Location = new Point(12, 52), Size = new Size(360, 20), Text = defaultAnswer ?? "", UseSystemPasswordChar = password };
            var btnOK = new Button { Location = new Point(216, 82), Size = new Size(75, 25), Text = "OK", DialogResult = DialogResult.OK };
            var btnCancel = new Button { Location = new Point(297, 82), Size = new Size(75, 25), Text = "Cancel", DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { lblQuestion, txtAnswer, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(384, 115);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = title;
        }

        private static string Ask(string question, string title, string defaultAnswer, bool warning, bool password)
        {
            using (var frm = new FrmInputbox(question, title, defaultAnswer, warning, password))
            {
                return frm.ShowDialog() == DialogResult.OK ? frm.txtAnswer.Text : null;
            }
        }

        /// <summary>
        /// With warning set the question is shown in red, for answers that can do harm.
        /// </summary>
        public static string AskString(string question, string title, string defaultAnswer = "", bool warning = false)
        {
            return Ask(question, title, defaultAnswer, warning, false);
        }

        public static string AskPassword(string question, string title)
        {
            return Ask(question, title, "", false, true);
        }
    }
}
