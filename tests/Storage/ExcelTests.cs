using System;
using System.Linq;
using System.Reflection;
using Main.Classes;
using NPOI.XSSF.UserModel;
using telvedor;
using telvedor.Common;
using telvedor.Helpers;
using telvedor.Ixnera;
using telvedor.sql;
using Telvedor.Tests.Model;
using Xunit;

namespace Telvedor.Tests.Storage
{
    [Collection("Storage")]
    public class ExcelTests
    {
        private static void WriteSheet(string path, params string[][] rows)
        {
            using (var excel = new ExcelWriter())
            {
                excel.CreateSheet("Sheet1");
                for (int row = 0; row < rows.Length; row++)
                {
                    excel.AddTableEntry("Sheet1", row, rows[row], ExcelWriter.eTableEntryType.normal, 0, rows[row].Length - 1,
                        false, false, ExcelWriter.eCellAlignmentType.left, false);
                }
                excel.SaveExcel(path);
            }
        }

        [Fact]
        public void ExcelWriter_SheetIsReadBackByExcelReader()
        {
            using (var temp = new TempFolder())
            {
                WriteSheet(temp.File("log.xlsx"), new[] { "TimeStamp", "Editor", "SdoName" }, new[] { "2024-05-01 10:00:00", "tester", "Pressure" });

                using (var reader = new ExcelReader(temp.File("log.xlsx")))
                {
                    Assert.Equal("Editor", reader.GetValue(0, 1));
                    Assert.Equal("Pressure", reader.GetValue("Sheet1", 1, 2));
                    Assert.Equal(1, reader.GetLastRowNumWithValue());
                    Assert.Equal(3, reader.GetEndColumn(1));
                }
            }
        }

        [Fact]
        public void Import2554_ReadsRecordsOfTwoRowsUntilABlankRecord()
        {
            using (var temp = new TempFolder())
            {
                WriteSheet(temp.File("2554.xlsx"),
                    new[] { "8193", "1", "4" }, new[] { "1,5" },
                    new[] { "8194", "2", "1" }, new[] { "70000" },
                    new[] { "8195", "300", "3" }, new[] { "12" },
                    new[] { "", "", "" }, new[] { "" },
                    new[] { "8196", "1", "4" }, new[] { "5" });
                var sizes = new ClsListing("Sizes");
                sizes.Add(1, "16 bit", "");
                sizes.Add(4, "32 bit", "");

                using (var reader = new ExcelReader(temp.File("2554.xlsx")))
                {
                    var rows = Import2554Helper.ConvertAndValidateImport2554Data(reader, sizes).ToList();

                    Assert.Equal(3, rows.Count);
                    Assert.True(rows[0].RowIsValid);
                    Assert.Equal((ushort)8193, rows[0].OpenId);
                    Assert.Equal(BitConverter.ToUInt32(BitConverter.GetBytes(1.5f), 0), rows[0].Value);
                    // Size 1 takes 16-bit values only.
                    Assert.Equal(3, rows[1].RowNumber);
                    Assert.False(rows[1].ValueIsValid);
                    Assert.True(rows[1].SizeIsValid);
                    Assert.False(rows[2].OpenIdSubIndexIsValid);
                    Assert.False(rows[2].SizeIsValid);
                }
            }
        }

        [Fact]
        public void AddressMap_InternalDatas_OnlyForTheirRegulationAndMachineTypePairs()
        {
            using (var model = new ModelFixture())
            {
                // one active internal data (MPL 5) on a Mk5 controller
                ClsDc5 dc5 = model.Dc5;
                foreach (string name in new[] { "Counter Status", "IData Type" })
                {
                    var listing = new ClsListing(name);
                    listing.Add(0, "Off", "");
                    listing.Add(1, "On", "");
                    dc5.Listings.Add(listing);
                }
                dc5.IDatas.Add(new ClsIDataDef(dc5) { Mpl = 5 });
                model.App.IDatas.Add(new ClsAppIData(dc5) { Mpl = 5 });
                ClsAppSettings settings = model.Settings;
                var source = new aClsMk5Source(model.App, settings, "Controller", eControllerType.Mk5, eFamilyType.Unknown, eTextType.Mk5);
                var idata = new ClsSdoIData(new ClsSdoDef(dc5, "IData", "2619", eSdoType.Normal, "tester"), source, source.IDatas);
                idata.Init();
                idata["Status_pfmobject_1", true].Value = 1;
                source.IDatas.Add(idata);
                MethodInfo addIData = typeof(ExcelHandler).GetMethod("AddIData", BindingFlags.Instance | BindingFlags.NonPublic);

                foreach (var (regulation, machine, written) in new[] { (78, 22, true), (78, 1, false), (1, 22, false) })
                {
                    using var excel = new ExcelHandler();
                    var workbook = new XSSFWorkbook();
                    typeof(ExcelHandler).GetField("workbook", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(excel, workbook);
                    var sheet = workbook.CreateSheet();
                    aClsField rt = new FieldU8(), mt = new FieldU8();
                    rt.Value = regulation;
                    mt.Value = machine;
                    addIData.Invoke(excel, new object[] { sheet, 0, source, ExcelHandler.eCANProfile.Mk5, false, settings, settings.Cores.Tc5, dc5, rt, mt });

                    Assert.Equal(written, sheet.GetRow(1)?.GetCell(0)?.StringCellValue == "Internal Datas");
                }
            }
        }
    }
}
