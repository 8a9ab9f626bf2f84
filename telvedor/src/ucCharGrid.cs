/*
 * Draws one character's bitmap into a grid as black or white cells, one per pixel. The hidden row
 * 0 and column 0 shift the first pixel to cell (1, 1).
 */
using System;
using System.Collections;
using FlexCell;

namespace telvedor
{
    public partial class ucCharGrid : Grid
    {
        public ucCharGrid()
        {
            InitializeComponent();
            this.Column(0).Visible = false;
            this.Row(0).Visible = false;
        }
        public void DrawChar(ClsCharSetData Cs, int Index)
        {
            DrawChar(Convert.ToInt32(Cs.ByCharHeight), Convert.ToInt32(Cs.TheChars[Index].ByWidth), Cs.TheChars[Index].Pixels);
        }
        public void DrawChar(int _iHeight, int _iWidth, BitArray _BA)
        {
            this.AutoRedraw = false;
            this.Rows = 1;
            this.Cols = _iWidth + 1;
            this.Rows = _iHeight + 1;
            for (int x = 0; x < _iWidth; x++)
            {
                this.Column(x + 1).Width = DefaultRowHeight;
                for (int y = 0; y < _iHeight; y++)
                {
                    // Bits run row by row. With width 5, pixel (2, 1) reads bit 7, and a set bit
                    // draws black.
                    this.Cell(y + 1, x + 1).BackColor = _BA.Get(x + (y * _iWidth)) ? System.Drawing.Color.Black : System.Drawing.Color.White;
                }
            }
            this.AutoRedraw = true;
            this.Refresh();
        }
    }
}
