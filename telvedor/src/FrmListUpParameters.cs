using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace telvedor
{
    /// <summary>
    /// Lists the general settings and special alarm parameters an I/O can be linked to; the ones
    /// already linked are marked "(used)".
    /// </summary>
    public class FrmListUpParameters : Form
    {
        private readonly ListBox lstLinks = new ListBox { Location = new Point(12, 12), Size = new Size(400, 300), DisplayMember = "Text" };

        public ClsLinkToParameter CurrentLink => (lstLinks.SelectedItem as Item)?.Link;

        private class Item
        {
            public ClsLinkToParameter Link;
            public string Text => Link.LinkName + (Link.Used ? " (used)" : "");
        }

        public FrmListUpParameters(List<ClsLinkToParameter> links, string title)
        {
            foreach (ClsLinkToParameter link in links)
            {
                lstLinks.Items.Add(new Item { Link = link });
            }
            var btnOK = new Button { Location = new Point(256, 320), Size = new Size(75, 25), Text = "OK", DialogResult = DialogResult.OK, Enabled = false };
            var btnCancel = new Button { Location = new Point(337, 320), Size = new Size(75, 25), Text = "Cancel", DialogResult = DialogResult.Cancel };
            lstLinks.SelectedIndexChanged += (s, e) => btnOK.Enabled = lstLinks.SelectedIndex >= 0;
            lstLinks.DoubleClick += (s, e) => { if (lstLinks.SelectedIndex >= 0) DialogResult = DialogResult.OK; };
            Controls.AddRange(new Control[] { lstLinks, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(424, 357);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = title;
        }
    }
}
