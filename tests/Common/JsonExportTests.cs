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
    public class JsonExportTests
    {
        private static JsonElement Export(aClsController controller, downloadBlocks blocks, string cs5Path) =>
            JsonDocument.Parse(JsonSerializer.Serialize(controller.ToJsonData(blocks, cs5Path))).RootElement;

        [Fact]
        public void Explore()
        {
            using (var model = new ModelFixture())
            {
                ClsMk5Standard controller = CommonBlocks.NewController(model);
                System.Console.WriteLine(JsonSerializer.Serialize(controller.ToJsonData(CommonBlocks.NewDownload("AIP1", ePasspProgram.IText_Dl), "/x/GA30.cs5"), new JsonSerializerOptions { WriteIndented = true }));
                foreach (aClsIo io in controller.Source.Hardware.Master.IOs) System.Console.WriteLine(io.NodeName + " | " + io.Text + " | " + io.GetType().Name);
                var pt = controller.Source.Hardware.Master.IOs.OfType<ClsIoPt1000In>().First();
                var bf = new ClsBFTemperature(controller.Source, controller.ResMem, controller.FreeCSIs);
                pt.AddBaseFunction(bf);
                System.Console.WriteLine(JsonSerializer.Serialize(controller.ToJsonData(CommonBlocks.NewDownload("AIP1"), null).IOConfig, new JsonSerializerOptions { WriteIndented = true }));
            }
        }
    }
}
