/*
 * Shows an image in a FlexCell grid, with one coloured cell per pixel, by decoding ImageDef's
 * bytes in Rebuild. The context menu changes the cell size through DefaultRowHeight and toggles
 * grid lines, and each size choice calls Rebuild again.
 */
using System;
using FlexCell;

namespace telvedor
{
    public partial class UcBitmap : Grid
    {
        public UcBitmap()
        {
            InitializeComponent();
            this.mnuGridLines.Checked = !this.HideGridLines;
            // Row 0 and column 0 stay hidden, so pixel (x, y) is drawn in cell (y + 1, x + 1).
            this.Row(0).Visible = this.Column(0).Visible = false;
        }
        public void Rebuild()
        {
            // When AutoRedraw is off or there is no image, the grid shrinks to just the hidden
            // header cell.
            if (!this.AutoRedraw || this.ImageDef == null)
            {
                this.Rows = 1;
                this.Cols = 1;
                return;
            }

            this.AutoRedraw = false;
            this.Rows = ImageDef.H + 1;
            this.Cols = ImageDef.W + 1;

            int p = 0;
            for (int x = 1; x < ImageDef.W + 1; x++)
                this.Column(x).Width = DefaultRowHeight;
            for (int y = 0; y < ImageDef.H; y++)
            {
                for (int x = 1; x < ImageDef.W + 1; x++)
                {
                    // Each pixel takes two bytes, low byte first, read row by row, so Data needs
                    // at least W * H * 2 bytes.
                    int ix = (ImageDef.Data[p]) + (ImageDef.Data[p + 1] << 8);
                    // The value is split into 5-6-5 bit fields, and each field is shifted to the
                    // top of a byte. For example, 0xF800 gives r = 248, g = 0, b = 0.
                    int r = (ix >> 8) & Convert.ToInt32("11111000", 2);
                    int g = (ix >> 3) & Convert.ToInt32("11111100", 2);
                    int b = ((ix) & Convert.ToInt32("11111", 2)) << 3;
                    this.Cell(y + 1, x).BackColor = System.Drawing.Color.FromArgb(r, g, b);
                    p += 2;
                }
            }
            this.AutoRedraw = true;
            this.Refresh();
        }
        private void mnuGridLines_Click(object sender, EventArgs e)
        {
            this.HideGridLines = !mnuGridLines.Checked;
        }

        private void mnuSize10_Click(object sender, EventArgs e)
        {
            this.DefaultRowHeight = 10;
            this.Rebuild();
        }
        private void mnuSize5_Click(object sender, EventArgs e)
        {
            this.DefaultRowHeight = 5;
            this.Rebuild();
        }
        private void mnuSize3_Click(object sender, EventArgs e)
        {
            this.DefaultRowHeight = 3;
            this.Rebuild();
        }
        private void mnuSize1_Click(object sender, EventArgs e)
        {
            this.DefaultRowHeight = 1;
            // Turns grid lines off and unchecks the menu item so the menu still matches the grid.
            this.mnuGridLines.Checked = false;
            this.HideGridLines = true;
            this.Rebuild();
        }
    }
}
