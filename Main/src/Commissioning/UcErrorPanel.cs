/*
 * Shows a list of relations as clickable rows in a scrolling panel and highlights the one the user
 * picks. ShowErrors rebuilds the rows only when the list changes, every control in a row carries
 * its relation in Tag, and Error_Click uses that Tag to move the flashing from the previous
 * relation to the clicked one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using telvedor;

namespace Main.Commissioning
{
    public partial class UcErrorPanel : UserControl
    {
        /// <summary>
        /// Relation whose fields are flashing, or null; its flashing is switched off before another
        /// relation's is switched on.
        /// </summary>
        aClsRelation SelectedRel = null;

        public UcErrorPanel()
        {
            InitializeComponent();
        }

        public void ClearErrors()
        {
            if (SelectedRel != null)
                SelectedRel.FlashFields(false, null);
            flow1.Controls.Clear();
        }

        public void ShowErrors(List<aClsRelation> Rels)
        {
            // Rows are kept only if each panel's Tag is the same object as the relation at the
            // same index, so the same two relations in swapped order still cause a rebuild.
            bool Areequal = Rels.Count == flow1.Controls.Count;
            for (int i = 0; Areequal && i < Rels.Count; i++)
            {
                if (flow1.Controls[i].Tag != Rels[i])
                    Areequal = false;
            }
            if (Areequal)
                return;
            ClearErrors();
            foreach (aClsRelation rel in Rels)
            {
                Panel p = new Panel()
                {
                    Cursor = Cursors.Hand,
                    Margin = new Padding(3),
                    BackColor = System.Drawing.Color.White,
                    Tag = rel,
                    AutoSize = true,
                };
                PictureBox pb = new PictureBox()
                {
                    Cursor = Cursors.Hand,
                    Image = Properties.Resources.Close,
                    Tag = rel,
                    SizeMode = PictureBoxSizeMode.AutoSize,
                };
                Label l = new Label()
                {
                    Height = 5,
                    Left = 30,
                    Cursor = Cursors.Hand,
                    Text = rel.ToString(),
                    Tag = rel,
                    AutoSize = true,
                };
                
                // All three controls share one handler, so a click anywhere on the row selects it.
                l.Click += Error_Click;
                p.Click += Error_Click;
                pb.Click += Error_Click;
                p.Controls.Add(pb);
                p.Controls.Add(l);
                l.Width = p.Width - 50;
                flow1.Controls.Add(p);
                flow1.SetFlowBreak(p, true);
            }
        }

        void Error_Click(object sender, EventArgs e)
        {
            if (sender is Control)
            {
                object t = ((Control)sender).Tag;
                if (t is aClsRelation)
                {
                    if (SelectedRel != null)
                        SelectedRel.FlashFields(false, null);
                    SelectedRel = (aClsRelation)t;
                    SelectedRel.FlashFields(true, null);
                }
            }
        }
    }
}
