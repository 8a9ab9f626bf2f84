using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace telvedor
{
    /// <summary>
    /// Read-only window listing a dataset's definition, its fields with value and bytes, and the
    /// bytes of the whole dataset.
    /// </summary>
    public class FrmDebugSdo : Form
    {
        private FrmDebugSdo(ClsSdo sdo)
        {
            var sb = new StringBuilder();
            sb.AppendLine(sdo.GetInfo());
            sb.AppendLine();
            foreach (var field in sdo.GetFieldsAndExtraFields())
            {
                sb.AppendLine(field.Key + " (" + field.Value.GetType().Name + ") = " + field.Value + "   [" + Convert2.ArrayToHexString(field.Value.BytesValue).ToUpperInvariant() + "]");
            }
            sb.AppendLine();
            sb.AppendLine("Bytes: " + Convert2.ArrayToHexString(sdo.ToBytes()).ToUpperInvariant());
            Controls.Add(new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9F), Text = sb.ToString() });
            ClientSize = new Size(700, 500);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Debug " + sdo.Text;
        }

        public static void Show(ClsSdo sdo)
        {
            new FrmDebugSdo(sdo).Show();
        }
    }
}
