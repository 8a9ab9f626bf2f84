using System.Collections.Generic;
using System.Reflection;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Main.Forms;
using telvedor;
using telvedor.Common.CANModule;
using telvedor.Ixnera;
using Xunit;

namespace Telvedor.Tests.DevExpress
{
    /// <summary>
    /// FrmCANModule's grid (the DevExpress stand-in): it shows the modules side by side and the New
    /// values typed into it are the ones the form writes to the controller.
    /// </summary>
    [Collection("DevExpress forms")]
    public class GridTests
    {
        private static CANModule Module(int id, uint serial) => new CANModule
        {
            ModuleID = id,
            Type = eExpansions.CANIO,
            LSS = new LSSData { SerialNr = serial, VendorId = 5 },
            Sensors = { new CANSensor { Name = "P" + id, Type = AnalogInputTypes.Pressure_mBar } }
        };

        [Fact]
        public void FrmCANModule_ShowsEachModule_AndATypedNewValueLandsInItsRow()
        {
            using (var form = new FrmCANModule(new List<CANModule> { Module(1, 100), Module(2, 200) }, new List<CANModule> { Module(1, 111) }))
            {
                form.Show();
                var grid = (GridControl)typeof(FrmCANModule).GetField("gridControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                var view = (GridView)grid.MainView;
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal(111u, view.GetRowCellValue(0, "NewSerialNr"));
                // Module 2 is only in the old program, so its New side shows zeros.
                Assert.Equal(0u, view.GetRowCellValue(1, "NewSerialNr"));
                Assert.True(grid.Columns["oldSerialNr"].ReadOnly);

                grid.CurrentCell = grid.Rows[1].Cells["newSerialNr"];
                Assert.True(grid.BeginEdit(true));
                grid.EditingControl.Text = "222";
                grid.CurrentCell = grid.Rows[0].Cells["newSerialNr"];

                Assert.Equal(222u, view.GetRowCellValue(1, "NewSerialNr"));
                Assert.Equal(200u, view.GetRowCellValue(1, "OldSerialNr"));
            }
        }
    }
}
