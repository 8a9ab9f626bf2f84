/*
 * Shows free CSI entries in a two-column grid of Id and description, and lets expert-level users
 * edit one by double-clicking it. Rebuild redraws the rows from FreeCSIs and refills GridLink,
 * which maps each grid row to its entry. The double-click handler looks up that map, opens the
 * editor, then rebuilds. FreeCSIs and AppSettings must be set before use.
 */
using telvedor;
using telvedor.sql;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Modi5
{
    public partial class UcCSIGrid : Core5Grid
    {
        private IContainer components = null;

        public telvedor.sql.eADType ADType { get; set; }

        /// <summary>
        /// Keyed by grid row, starting at 1 because row 0 is the header; cleared and refilled by
        /// each Rebuild.
        /// </summary>
        public Dictionary<int, ClsFreeCSI> GridLink { get; set; } = new Dictionary<int, ClsFreeCSI>();

        public List<ClsFreeCSI> FreeCSIs { get; set; }

        public ClsTc5 Tc5 { get; set; }

        public ClsAppSettings AppSettings { get; set; }

        public eTextType TextType { get; set; }

        public UcCSIGrid()
        {
            InitializeComponent();
            Cell(0, 0).Text = "CSI";
            Cell(0, 1).Text = "Description";
            Column(0).Width = 70;
        }

        public void Rebuild()
        {
            if (FreeCSIs == null)
            {
                return;
            }

            Cell(0, 0).ForeColor = Color.LightYellow;
            Cell(0, 1).ForeColor = Color.White;

            // One row per entry plus the header, so three entries give Rows = 4.
            Rows = FreeCSIs.Count + 1;

            if (Rows > 1)
            {
                // Data rows are unlocked while they are cleared and refilled, then locked again at
                // the end.
                Range(1, 0, Rows - 1, Cols - 1).Locked = false;
            }

            if (Rows > 1)
            {
                Range(1, 0, Rows - 1, Cols - 1).ClearAll();
            }

            int i = 0;
            GridLink.Clear();

            foreach (ClsFreeCSI c in FreeCSIs)
            {
                ++i;
                Cell(i, 0).Text = c.Id.ToString();
                Cell(i, 1).Text = c.Description;
                GridLink.Add(i, c);
                Cell(i, 0).BackColor = Color.LightYellow;
            }

            if (Rows > 1)
            {
                Range(1, 0, Rows - 1, Cols - 1).Locked = true;
            }
        }

        private void UcCSIGrid_DoubleClick(object Sender, System.EventArgs e)
        {
            if (AppSettings.AccessLevel != telvedor.Ixnera.eAccessLevel.Expert)
            {
                return;
            }

            // Row 0 is the header and has no entry, so only data rows open the editor.
            if (ActiveCell.Row > 0 && GridLink.ContainsKey(ActiveCell.Row))
            {
                FrmCSI.EditFreeCSI(Tc5, TextType, FreeCSIs, GridLink[ActiveCell.Row]);
                // Redraws the grid so that changes the editor made to FreeCSIs or to the entry
                // show up.
                Rebuild();
            }
        }

        private void UcCSIGrid_OwnerDrawCell(object Sender, FlexCell.Grid.OwnerDrawCellEventArgs e)
        {
            if (e.Row == 0)
            {
                telvedor.Core5Grid.DrawCellHeader(e, 1);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
