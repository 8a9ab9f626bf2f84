using System.Collections;
using System.Drawing;
using telvedor;
using Xunit;

namespace Telvedor.Tests.Grid
{
	public class CharGridTests
	{
		[Fact]
		public void DrawChar_PaintsBitXPlusYTimesWidthBlack_OnAGridSizedToTheGlyph()
		{
			using var grid = new ucCharGrid();
			var bits = new BitArray(8 * 2);
			bits[3 + 1 * 8] = true;

			grid.DrawChar(2, 8, bits);

			Assert.Equal(3, grid.Rows);
			Assert.Equal(9, grid.Cols);
			Assert.Equal(Color.Black, grid.Cell(2, 4).BackColor);
			Assert.Equal(Color.White, grid.Cell(1, 4).BackColor);
			Assert.Equal(Color.White, grid.Cell(2, 5).BackColor);
		}
	}
}
