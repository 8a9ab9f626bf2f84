using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FlexCell;
using telvedor;
using telvedor.Ixnera;
using Xunit;

namespace Telvedor.Tests.Grid
{
	/// <summary>The project's grids on the FlexCell stand-in: Core5Grid's button strip and UcBitmap.</summary>
	public class Core5GridTests
	{
		private sealed class ClickableGrid : Core5Grid
		{
			public void Press(int x, int y) => OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		[Fact]
		public void ButtonStripClick_RaisesButton2Click_OnlyOnUnlockedButtonCellsWhenNotReadOnly()
		{
			using var grid = new ClickableGrid { Rows = 3, Cols = 3, Size = new Size(300, 100) };
			grid.Column(1).Width = 100;
			grid.Cell(1, 1).CellType = CellTypeEnum.Button;
			grid.Cell(2, 1).CellType = CellTypeEnum.Button;
			grid.Cell(2, 1).Locked = true;
			var clicked = new List<string>();
			grid.Button2Click += cell => clicked.Add(cell.Row + "," + cell.Col);
			Rectangle free = grid.Cell(1, 1).Bounds, locked = grid.Cell(2, 1).Bounds;

			grid.Press(free.Right - 5, free.Top + 5);
			grid.Press(free.Right - 30, free.Top + 5);
			grid.Press(locked.Right - 5, locked.Top + 5);
			grid.ReadOnly = true;
			grid.Press(free.Right - 5, free.Top + 5);

			Assert.Equal(new[] { "1,1" }, clicked);
		}

		[Fact]
		public void UcBitmap_Rebuild_ColoursOneCellPerRgb565Pixel_AndNoImageLeavesOneCell()
		{
			using var bitmap = new UcBitmap { ImageDef = new ClsImageDef { W = 2, H = 1, Data = new byte[] { 0x00, 0xF8, 0xE0, 0x07 } } };

			bitmap.Rebuild();

			Assert.Equal(2, bitmap.Rows);
			Assert.Equal(3, bitmap.Cols);
			Assert.Equal(Color.FromArgb(248, 0, 0).ToArgb(), bitmap.Cell(1, 1).BackColor.ToArgb());
			Assert.Equal(Color.FromArgb(0, 252, 0).ToArgb(), bitmap.Cell(1, 2).BackColor.ToArgb());

			bitmap.ImageDef = null;
			bitmap.Rebuild();
			Assert.Equal(1, bitmap.Rows);
			Assert.Equal(1, bitmap.Cols);
		}
	}
}
