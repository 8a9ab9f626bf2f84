using System.IO;
using System.Linq;
using System.Text.Json;
using Mk5Common.Logic.Extensions;
using obritia.be.Mk5LibCom;
using telvedor;
using Telvedor.Tests.Model;
using Xunit;

namespace Telvedor.Tests.Common
{
    [Collection("Model")]
    public class JsonExportTests
    {
        private static JsonElement Export(aClsController controller, downloadBlocks blocks, string cs5Path) =>
            JsonDocument.Parse(JsonSerializer.Serialize(controller.ToJsonData(blocks, cs5Path))).RootElement;

        private static string[] Strings(JsonElement array, string property) =>
            array.EnumerateArray().Select(e => e.GetProperty(property).GetString()).ToArray();

        [Fact]
        public void Export_HoldsThePassportAndTheConfiguration()
        {
            using (var model = new ModelFixture())
            {
                ClsMk5Standard controller = CommonBlocks.NewController(model);
                aClsIo pt1 = controller.Source.Hardware.Master.IOs.OfType<ClsIoPt1000In>().First();
                pt1.AddBaseFunction(CommonBlocks.NewTemperature(controller));

                JsonElement json = Export(controller, CommonBlocks.NewDownload("AIP123456", ePasspProgram.IText_Dl, ePasspProgram.LicenceDownloadTool),
                    Path.Combine(model.Temp.Path, "AIP123456_1.cs5"));

                JsonElement passport = json.GetProperty("MetaData");
                Assert.Equal("AIP123456_1.cs5", passport.GetProperty("CS5 Name").GetString());
                Assert.Equal("AIP123456", passport.GetProperty("Serial Number").GetString());
                Assert.Equal("Test db", passport.GetProperty("DataBaseName").GetString());
                Assert.Equal(new[] { "IText Download", "Licence Download Tool" }, Strings(passport.GetProperty("History"), "Program"));

                // The fields sit where the OD record holds them: word 1 is 0x00960105, word 2 is Load.
                JsonElement setting = json.GetProperty("SDO2000GeneralSettings").EnumerateArray().Single();
                Assert.Equal("Pressures", setting.GetProperty("SDODisplayname").GetString());
                Assert.Equal("2601", setting.GetProperty("SDOindex").GetString());
                Assert.Equal(new[] { "Unload 1/16=150", "Mode 1/8=Auto", "Options 1/0=05", "Load 2/0=-2" },
                    setting.GetProperty("Fields").EnumerateArray().Select(f =>
                        $"{f.GetProperty("ParameterName").GetString()} {f.GetProperty("SubIndex")}/{f.GetProperty("BitPosition")}={f.GetProperty("Value").GetString()}"));
                JsonElement mode = setting.GetProperty("Fields")[1];
                Assert.Equal("Mode v1", mode.GetProperty("Reference_Name").GetString() + " " + mode.GetProperty("Reference_Version").GetString());

                JsonElement io = json.GetProperty("IOConfig").EnumerateArray().Single();
                Assert.Equal(pt1.Text, io.GetProperty("SensorName").GetString());
                Assert.Equal(controller.Source.Hardware.Master.Name, io.GetProperty("IO Module Name").GetString());
                Assert.Equal("Analog input", io.GetProperty("SDOname").GetString());
                Assert.Contains(io.GetProperty("Fields").EnumerateArray(), f => f.GetProperty("ParameterName").GetString() == "Input Type" && f.GetProperty("Value").GetString() == "Temperature");

                JsonElement listing = json.GetProperty("ListingDefinitions").EnumerateArray().Single(l => l.GetProperty("ListingName").GetString() == "Mode");
                Assert.Equal("[{\"Off\":0},{\"Auto\":1}]", listing.GetProperty("Fields").GetRawText());
                JsonElement bits = json.GetProperty("BitCodingDefinitions").EnumerateArray().Single().GetProperty("BitCodingFields");
                Assert.Equal(new[] { "bit_0=Remote", "bit_2=Buzzer" }, bits.EnumerateObject().Select(b => b.Name + "=" + b.Value.GetProperty("Name").GetString()));
            }
        }

        [Fact]
        public void Export_WithoutCs5File_IsNamedAfterTheModel()
        {
            using (var model = new ModelFixture())
            {
                JsonElement json = Export(CommonBlocks.NewController(model), CommonBlocks.NewDownload("AIP123456"), null);

                Assert.Equal("GA30", json.GetProperty("MetaData").GetProperty("CS5 Name").GetString());
            }
        }
    }
}
