/*
 * Builds an editable documentation list for the parameters of Dc5's current SDO definition,
 * keeping only visual, non-empty, non-CA parameters sorted by name. Each one becomes a painted
 * panel holding a name label, a Courier New checkbox and a multiline text box. The checkbox and
 * text box carry the parameter in Tag, so edits go straight back into its Documentation. Rebuild
 * runs when the control becomes visible and hooks itself to CurrentSdo_Changed, so a new current
 * SDO rebuilds the list.
 */
using telvedor.Ixnera;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace telvedor
{
    public partial class UcTooltips2 : UserControl
    {
        public ClsDc5 Dc5 { get; set; }
        private bool m_locked;

        public Boolean Locked
        {
            get => m_locked;
            set {
                // Applies the lock to controls that already exist: text boxes become read-only and
                // checkboxes are disabled. Only children one level inside each panel are touched,
                // and labels are left as they are.
                foreach (Control c in flpToolTips.Controls)
                {
                    if (c is Panel)
                    {
                        foreach (Control c2 in c.Controls)
                        {
                            if (c2 is TextBox)
                                ((TextBox)c2).ReadOnly = value;
                            else if (c2 is CheckBox)
                                c2.Enabled = !value;
                        }
                    }
                }
                // The stored flag is read by Rebuild, so panels built later start in the same lock
                // state.
                m_locked = value;
            }
        }

        public UcTooltips2()
        {
            InitializeComponent();
        }

        public void Rebuild()
        {
            // A hidden control does nothing here; the VisibleChanged handler calls this again once
            // it is shown.
            if (!Visible || Dc5 == null || Dc5.CurrSdoDef == null)
                return;
            // Removing before adding leaves exactly one subscription, however often Rebuild runs.
            Dc5.CurrentSdo_Changed -= Rebuild;
            Dc5.CurrentSdo_Changed += Rebuild;
            var lisPIs = new List<ClsParamInfo>();
            foreach (ClsParamInfo pi in Dc5.CurrSdoDef.ParamInfos)
            {
                if (!pi.IsEmptyType && !pi.IsCA && pi.CanBeVisual)
                    lisPIs.Add(pi);
            }
            // string.CompareTo compares by the current culture, not ordinally.
            lisPIs.Sort((p1, p2) => p1.Name.CompareTo(p2.Name));
            flpToolTips.SuspendLayout();
            flpToolTips.Controls.Clear();
            foreach (ClsParamInfo pi in lisPIs)
            {
                var lbl = new Label
                {
                    Width = 600,
                    Text = pi.Name,
                    Top = 2,
                    Height = 15,
                    BackColor = Color.Transparent,
                    ForeColor = Color.FromArgb(120, 60, 60)
                };
                var cb = new CheckBox
                {
                    Text = "Courier New",
                    Margin = new Padding(0),
                    Padding = new Padding(0),
                    Checked = pi.Documentation.Courier,
                    Tag = pi,
                    AutoSize = false,
                    Top = 2,
                    Width = 120,
                    Left = 610,
                    Height = lbl.Height,
                    BackColor = Color.Transparent,
                    Enabled = !Locked,
                    ForeColor = Color.FromArgb(120, 60, 60),
                    TextAlign = ContentAlignment.TopLeft
                };
                // Sizes come from this control's width at build time. At 558 wide, the text box is
                // 533 and the panel 535, and a later resize does not change them.
                var tb = new TextBox
                {
                    Left = 1,
                    Top = 17,
                    Height = 43,
                    Width = Width - 25,
                    Multiline = true,
                    Text = pi.Documentation.Text,
                    ScrollBars = ScrollBars.Vertical,
                    AcceptsTab = true,
                    Tag = pi,
                    BackColor = Color.LightYellow,
                    ForeColor = Color.FromArgb(0, 150, 130),
                    ReadOnly = Locked,
                    BorderStyle = BorderStyle.None
                };
                // A height of 60 matches the text box's top of 17 plus its height of 43.
                var pan = new Panel
                {
                    Height = 60,
                    Width = Width - 23,
                    BackColor = Color.Yellow,
                    Margin = new Padding(0)
                };
                pan.Controls.Add(lbl);
                pan.Controls.Add(cb);
                pan.Controls.Add(tb);
                flpToolTips.Controls.Add(pan);
                // The flow break keeps each panel on its own row.
                flpToolTips.SetFlowBreak(pan, true);
                tb.TextChanged += this.tbHelpText_TextChanged;
                cb.CheckedChanged += this.cbCourier_CheckedChanged;
                pan.Paint += p_Paint;
            }
            flpToolTips.ResumeLayout();
        }

        /// <summary>
        /// Changes only the panels' Enabled state, which disables their children as a whole, and
        /// does not change Locked.
        /// </summary>
        public void Enable(Boolean enabled)
        {
            foreach (Control c in flpToolTips.Controls.Cast<Control>())
                c.Enabled = enabled;
        }

        private void p_Paint(object sender, PaintEventArgs e)
        {
            // A gradient header band, 20 pixels tall, is drawn behind the label. The height is
            // fixed, so only a zero-width panel stops the painting.
            System.Drawing.Rectangle r = new System.Drawing.Rectangle(0, -1, ((Control)sender).Width, 20);
            if (r.Height == 0 || r.Width == 0)
                return;
            e.Graphics.FillRectangle(new System.Drawing.Drawing2D.LinearGradientBrush(r,
                Color.Tan, Color.Khaki, 270), r);
            r = new System.Drawing.Rectangle(0, 0, ((Control)sender).Width - 1, ((Control)sender).Height - 1);
            e.Graphics.DrawRectangle(Pens.Tan, r);
        }

        private void cbCourier_CheckedChanged(object sender, EventArgs e)
        {
            var cb = (CheckBox)sender;
            var pi = (ClsParamInfo)cb.Tag;
            // Writes at once, so the documentation follows the checkbox with no separate save
            // step.
            pi.Documentation.Courier = cb.Checked;
        }

        private void tbHelpText_TextChanged(object sender, EventArgs e)
        {
            var tb = (TextBox)sender;
            var pi = (ClsParamInfo)tb.Tag;
            // Fires on every keystroke, so each edit updates the documentation right away.
            pi.Documentation.Text = tb.Text;
        }

        private void UcTooltips2_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
                Rebuild();
        }
    }
}
