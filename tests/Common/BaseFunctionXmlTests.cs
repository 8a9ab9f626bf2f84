using System.Xml;
using telvedor;
using telvedor.Ixnera;
using Telvedor.Tests.Model;
using Xunit;

namespace Telvedor.Tests.Common
{
    [Collection("Model")]
    public class BaseFunctionXmlTests
    {
        [Fact]
        public void BaseFunctions_LoadedFromXml_KeepTheirTypeAndSettings()
        {
            using (var model = new ModelFixture())
            {
                ClsMk5Standard controller = CommonBlocks.NewController(model);
                aClsMk5Source source = controller.Source;
                var analogOutput = new ClsSdoDef(model.Dc5, "Analog output", "2150", eSdoType.Normal, "tester") { Released = true };
                foreach (string name in new[] { "Range Display Value - min", "Range Display Value - max", "Range Output Value - min", "Range Output Value - max" })
                    analogOutput.ParamInfos.Add(new ClsParamInfo(analogOutput, name, eParamType.S16));
                analogOutput.ParamInfos.Add(new ClsParamInfo(analogOutput, "Status", eParamType.U8));
                var outputTypes = new ClsListing("Output Type") { Version = 1, Released = true };
                outputTypes.Add((int)AnalogOutputTypes.Voltage, "Voltage", "");
                model.Dc5.Listings.Add(outputTypes);
                analogOutput.ParamInfos.Add(new ClsParamInfo(analogOutput, "Type", eParamType.U8sl) { Listing = outputTypes });
                for (int i = 0; i < 4; i++)
                    analogOutput.VisualInfo.Add(new ClsVisInfoPar(2 * i, analogOutput));
                model.Dc5.SdoDefs.Add(analogOutput);

                // A voltage output keeps the range its user set.
                var voltage = new ClsBFVoltageOut(source, controller.ResMem, controller.FreeCSIs);
                voltage.Dataset["Range Output Value - min"].Value = 2000;
                voltage.Dataset["Range Output Value - max"].Value = 8000;
                Assert.True(voltage.Dataset.SaveInDb(autoSave: true));
                var loaded = new ClsBFVoltageOut(voltage.ToXml(new XmlDocument(), eXmlExcludes.None), source, "AO1", controller.ResMem, controller.FreeCSIs);
                Assert.Equal(2000L, loaded.Dataset["Range Output Value - min"].Int64Value);
                Assert.Equal(8000L, loaded.Dataset["Range Output Value - max"].Int64Value);

                // A CAN input takes a 0.0001 m³/h flow from a file as the texts-based factory does.
                model.Dc5.SdoDefs["2010", 0].ParamInfos["Input Type"].Listing.Add((int)AnalogInputTypes.Flow_0_0001_m3h, "Flow 0.0001 m3/h", "");
                var flow = new ClsBFFlow_0_0001m3h(source, controller.ResMem, controller.FreeCSIs);
                Assert.IsType<ClsBFFlow_0_0001m3h>(new ClsIoCANIn(source).CreateNewBaseFunction(flow.ToXml(new XmlDocument(), eXmlExcludes.None), controller.ResMem, controller.FreeCSIs));
            }
        }
    }
}
