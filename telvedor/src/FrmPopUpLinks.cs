using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace telvedor
{
    /// <summary>
    /// Note that lists the datasets linked to a parameter. Clicking one asks the grid to jump to
    /// it; the note closes when it loses focus.
    /// </summary>
    public class FrmPopUpLinks : Form
    {
        public FrmPopUpLinks(string title, string documentation, List<ClsSdo> sdos, UcSdoObj ucSdoObj)
        {
            var panel = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, FlowDirection = FlowDirection.TopDown, Location = new Point(6, 6), MaximumSize = new Size(600, 0) };
            panel.Controls.Add(new Label { AutoSize = true, MaximumSize = new Size(590, 0), Text = title, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) });
            if (!string.IsNullOrEmpty(documentation))
            {
                panel.Controls.Add(new Label { AutoSize = true, MaximumSize = new Size(590, 0), Text = documentation });
            }
            panel.Controls.Add(new Label { AutoSize = true, Text = sdos.Count == 0 ? "No linked datasets." : "Linked datasets:" });
            foreach (ClsSdo sdo in sdos)
            {
                string function = sdo.ParentFunction?.Text;
                var link = new LinkLabel { AutoSize = true, Text = string.IsNullOrEmpty(function) ? sdo.Text : function + " - " + sdo.Text };
                link.LinkClicked += (s, e) =>
                {
                    Close();
                    ucSdoObj.TryToJumpTo(sdo);
                };
                panel.Controls.Add(link);
            }
            Controls.Add(panel);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackColor = SystemColors.Info;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Location = Cursor.Position;
            Padding = new Padding(0, 0, 6, 6);
            Deactivate += (s, e) => Close();
        }
    }
}
