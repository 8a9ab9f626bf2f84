using System;
using System.Linq;
using System.Windows.Forms;
using FlexCell;
using telvedor;
using telvedor.Ixnera;
using Xunit;

namespace Telvedor.Tests.Grid
{
	/// <summary>The dataset editor UcSdoObj: a value typed into its grid reaches the dataset's field.</summary>
	public class SdoGridTests
	{
		private sealed class SdoGrid : UcSdoObj
		{
			public SdoGrid(ClsSdo sdo) : base(sdo, new ClsUnitSettings(), null, null) { }

			public void Type(string text)
			{
				foreach (char key in text) OnKeyPress(new KeyPressEventArgs(key));
			}

			public void Click(Cell cell) => OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, cell.Bounds.X + 2, cell.Bounds.Y + 2, 0));

			public int RowOf(string name) => Enumerable.Range(0, Rows).First(r => Cell(r, Col.Name).Text == name + ": ");
		}

		/// <summary>A dataset of two U16 fields: "Unload" anyone online may set, "Load" only an expert.</summary>
		private static ClsSdo NewSdo()
		{
			var dc5 = new ClsDc5(new UcListings(), "tester", true);
			var def = new ClsSdoDef(dc5, "Pressure settings", "2650", eSdoType.Normal, "tester") { Version = 1 };
			def.ParamInfos.Add(new ClsParamInfo(def, "Unload", eParamType.U16));
			def.ParamInfos.Add(new ClsParamInfo(def, "Load", eParamType.U16));
			def.VisualInfo.Add(new ClsVisInfoPar(0, def) { AccesLevel = eAccessLevel.Online, AccessProperty = 1 });
			def.VisualInfo.Add(new ClsVisInfoPar(2, def) { AccesLevel = eAccessLevel.Expert });
			def.Released = true;
			dc5.SdoDefs.Add(def);
			return ClsDc5.CreateNewSdo(def, 0, null, null, null, null);
		}

		[Fact]
		public void ValueTypedIntoTheGrid_IsSetOnTheDatasetField_AndAnExpertFieldStaysLocked()
		{
			ClsSdo sdo = NewSdo();
			using var grid = new SdoGrid(sdo);
			grid.Rebuild();
			int unload = grid.RowOf("Unload"), load = grid.RowOf("Load");

			grid.Cell(unload, UcSdoObj.Col.Val).SetFocus();
			grid.Type("2");
			grid.Controls.OfType<TextBox>().Single().AppendText("50");
			grid.Click(grid.Cell(load, UcSdoObj.Col.Val));
			grid.Type("7");

			Assert.Equal(250, Convert.ToInt32(sdo["Unload", true].Value));
			Assert.Equal("250", grid.Cell(unload, UcSdoObj.Col.Val).Text);
			Assert.True(grid.Changed);
			Assert.False(grid.Controls.OfType<TextBox>().Single().Visible);
			Assert.Equal(0, Convert.ToInt32(sdo["Load", true].Value));
		}
	}
}
