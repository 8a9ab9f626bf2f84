using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using telvedor;
using telvedor.sql;
using Xunit;

namespace Telvedor.Tests.Model
{
    [Collection("Model")]
    public class ControllerTests
    {
        // Options 5, Mode 1, Unload 150 in the first word (downloaded last field first), Load -2.
        private static readonly byte[] Setting = ModelFixture.OdEntry(0x2601, 5, 1, 150, 0, 0xFE, 0xFF, 0xFF, 0xFF);
        private static readonly byte[] Guid = ModelFixture.OdEntry(0x2614, 0x78, 0x56, 0x34, 0x12);

        private static MemoryStream Od() => new MemoryStream(Setting.Concat(Guid).Concat(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }).ToArray());

        private static ClsMk5Standard NewController(ModelFixture model, Stream sector0 = null)
        {
            var controller = new ClsMk5Standard(model.App, model.Settings, new List<ClsFreeCSI>(), "GA30", Od(), null,
                new Dictionary<string, List<aClsMk5Source.ClsResMem.ClsMplOti>>(), new List<string>(), false, sector0);
            controller.Source.SolveErrorHandling = aClsMk5Source.eSolveErrorHandling.ThrowErrors;
            return controller;
        }

        [Fact]
        public void Mk5Standard_BuildsTheObjectDictionaryFromItsSolvedProgram()
        {
            using (var model = new ModelFixture())
            {
                ClsMk5Standard controller = NewController(model);
                Assert.Equal(150L, controller.GetSdoField("2601", "Unload").Int64Value);
                controller.GetSdoField("2601", "Unload").Value = 120;

                Assert.Equal(true, controller.Solve("help", "brand"));
                byte[] od = controller.GetODData("brand").ToArray();

                // The master's module definition first, then the datasets, then the GUID.
                byte[] moduleDef = od.Take(4 + 12).ToArray();
                Assert.Equal(new byte[] { 3, 0, 0x01, 0x20 }, moduleDef.Take(4));
                int moduleType = model.Dc5.SdoDefs["2001", 0].ParamInfos["Module Type"].GetDlAddress();
                Assert.Equal((byte)controller.Source.Hardware.Master.ModuleTypeCode, moduleDef[4 + moduleType]);
                Assert.Equal(ModelFixture.OdEntry(0x2601, 5, 1, 120, 0, 0xFE, 0xFF, 0xFF, 0xFF).Concat(Guid), od.Skip(16));
            }
        }

        [Fact]
        public void OdRecords_AreExportedAsJson()
        {
            using (var model = new ModelFixture())
            {
                var sector0 = new MemoryStream(ModelFixture.OdEntry(0x1000, 0x96, 0x01, 0, 0, 4, 0, 0, 0));
                ClsMk5Standard controller = NewController(model, sector0);

                var export = new ExportData { Name = "GA30", CanAttributes = controller.ToOdRecords(Od()) };
                // a second export of the same controller gives the sector 0 records again
                Assert.Equal(export.CanAttributes.Select(r => $"{r.Index}/{r.SubIndex}={r.Value}"),
                    controller.ToOdRecords(Od()).Select(r => $"{r.Index}/{r.SubIndex}={r.Value}"));
                JsonElement json = JsonDocument.Parse(JsonSerializer.Serialize(export)).RootElement;

                JsonElement[] records = json.GetProperty("can_attributes").EnumerateArray().ToArray();
                Assert.Equal(new[] { "4096/1=406", "4096/2=4", "9729/1=9830661", "9729/2=4294967294", "9748/1=305419896", "12544/9=0" },
                    records.Select(r => $"{r.GetProperty("index")}/{r.GetProperty("subindex")}={r.GetProperty("value")}"));
                JsonElement unload = records[2].GetProperty("parameters").EnumerateArray().Single(p => p.GetProperty("data_name").GetString() == "Unload");
                Assert.Equal(150, unload.GetProperty("data_value").GetInt64());
                Assert.Equal(16, unload.GetProperty("data_bits").GetInt32());
                Assert.Equal("Pressure settings", records[2].GetProperty("name").GetString());
            }
        }

        [Fact]
        public void Mk5GraphicImages_ReadFromTheController_AreSavedBackWithTheSameAddresses()
        {
            using (var model = new ModelFixture())
            {
                var controller = new ClsMk5Graphic(model.App, model.Settings, new List<ClsFreeCSI>(), "GA30", Od(), null,
                    new Dictionary<string, List<aClsMk5Source.ClsResMem.ClsMplOti>>(), null, false);
                // Two 1x1 images in a table at controller address 0x1000: the pointers are absolute
                // (0x100C, 0x101A), each record is type 1, length 2 + 4, width, height and data.
                byte[] images = { 0x0C, 0x10, 2, 0, 0x0C, 0x10, 0, 0, 0x1A, 0x10, 0, 0,
                    1, 0, 0, 0, 6, 0, 0, 0, 1, 0, 1, 0, 0x00, 0xF8,
                    1, 0, 0, 0, 6, 0, 0, 0, 1, 0, 1, 0, 0xE0, 0x07 };
                controller.ResourceMemory.bsImages = images;

                telvedor.Ixnera.ClsImageDefList read = controller.GetUsedImages();
                Assert.Equal(new byte[] { 0xE0, 0x07 }, read[1].Data);
                controller.SetUsedImages(read);

                Assert.Equal(images, controller.ResourceMemory.bsImages);
            }
        }
    }
}
