using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using FlexCell;
using telvedor;
using telvedor.Ixnera;
using Xunit;

namespace Telvedor.Tests.Grid
{
	/// <summary>UcUnitSettings, a Core5Grid filled from the data core's unit definitions.</summary>
	public class UnitSettingsGridTests
	{
		private sealed class UnitGrid : UcUnitSettings
		{
			public void Click(Cell cell) => OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, cell.Bounds.X + 2, cell.Bounds.Y + 2, 0));
		}

		private static UnitGrid ShowGrid(Form form, ClsUnitSettings settings, bool acceptEmptyUnits)
		{
			var dc5 = new ClsDc5(new UcListings(), "test", false);
			var length = new ClsUnitBase { TypeName = "Length", TypeCode = "L" };
			length.Units.Add(new ClsUnitDef2(length) { Unit = "mm" });
			length.Units.Add(new ClsUnitDef2(length) { Unit = "m" });
			dc5.UnitDefs.UnitBases.Add(length);
			var grid = new UnitGrid { Dc5 = dc5, UnitSettings = settings, AcceptEmptyUnits = acceptEmptyUnits, Dock = DockStyle.Fill };
			form.Controls.Add(grid);
			form.Show();
			grid.Rebuild();
			return grid;
		}

		/// <summary>
		/// Clicks the unit cell, picks an item of the list it drops down and returns the items listed; the
		/// pick ends with SetFocus, as the unit grid's ComboClick handler ends it.
		/// </summary>
		private static object[] Pick(UnitGrid grid, Cell cell, string unit)
		{
			grid.Click(cell);
			var list = grid.Controls.OfType<System.Windows.Forms.ComboBox>().Single(c => c.Visible);
			object[] items = list.Items.Cast<object>().ToArray();
			list.SelectedIndex = list.Items.IndexOf(unit);
			grid.ActiveCell.SetFocus();
			return items;
		}

		[Fact]
		public void ShowsEachUnitTypeWithItsUnit_AndAPickedUnitBecomesThePreferredOne()
		{
			using var form = new Form();
			var settings = new ClsUnitSettings();
			settings.SetPreferedUnit("L - mm");
			var grid = ShowGrid(form, settings, false);
			Assert.Equal("Length", grid.Cell(1, 0).Text);
			Assert.Equal("mm", grid.Cell(1, 1).Text);

			Assert.Equal(new object[] { "mm", "m" }, Pick(grid, grid.Cell(1, 1), "m"));

			Assert.Equal("L - m", settings.GetNewUnit("L"));
			Assert.Equal("m", grid.Cell(1, 1).Text);
		}

		[Fact]
		public void WithEmptyUnitsAccepted_TheEmptyChoiceComesFirst_AndPickingItClearsTheUnitAndGreysTheRow()
		{
			using var form = new Form();
			var settings = new ClsUnitSettings();
			settings.SetPreferedUnit("L - mm");
			var grid = ShowGrid(form, settings, true);

			Assert.Equal(new object[] { "", "mm", "m" }, Pick(grid, grid.Cell(1, 1), ""));

			Assert.Equal("", settings.GetNewUnit("L"));
			Assert.Equal(SystemColors.Control, grid.Cell(1, 1).BackColor);
		}
	}
}
