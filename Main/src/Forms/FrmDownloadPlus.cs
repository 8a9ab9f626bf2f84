using System.Drawing;
using System.Windows.Forms;

namespace Main.Forms
{
    /// <summary>
    /// The dialog of a values download (counters, SPM values, LSS values): the old and new values
    /// side by side, Load file takes the new values from a file, OK writes them to the controller
    /// and Cancel writes nothing.
    /// </summary>
    public class FrmDownloadPlus : Form
    {
        protected Button btnOk;
        protected Button btnCancel;
        protected Button btnLoadFile;

        public FrmDownloadPlus()
        {
            ClientSize = new Size(624, 447);
            btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Size = new Size(110, 30), Location = new Point(367, 398), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Size = new Size(110, 30), Location = new Point(489, 398), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnLoadFile = new Button { Text = "Load file...", Size = new Size(110, 30), Location = new Point(12, 398), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            Controls.AddRange(new Control[] { btnOk, btnCancel, btnLoadFile });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
