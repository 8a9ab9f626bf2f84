using System.IO;
using System.Linq;
using telvedor;
using telvedor.Ixnera;
using telvedor.PF.Handlers;
using telvedor.PF.Handlers.Classes.Sdo;
using telvedor.PF.Handlers.Sdo;
using telvedor.PF.Handlers.Sdo.ConverterSetup;
using telvedor.PF.Handlers.Sdo.ManualProductionOutpuTest;
using telvedor.PF.Handlers.Sdo2900;
using telvedor.sql;
using Telvedor.Tests.Storage;
using Xunit;

namespace Telvedor.Tests.PF
{
    /// <summary>The info handlers of datasets 2900, 2681 and 2435.</summary>
    public class DatasetHandlerTests
    {
        /// <summary>
        /// A released dataset definition with the given parameters (name, type) and one visual per
        /// named parameter, and a dataset made from it.
        /// </summary>
        internal static ClsSdo Sdo(string index, int version, params (string Name, eParamType Type)[] parameters)
        {
            var def = new ClsSdoDef(new ClsDc5(new UcListings(), "tester", false), "Dataset " + index, index, eSdoType.Normal, "tester") { Version = version };
            int address = 0;
            foreach (var parameter in parameters)
            {
                var info = new ClsParamInfo(def, parameter.Name, parameter.Type);
                def.ParamInfos.Add(info);
                if (parameter.Name != "")
                    def.VisualInfo.Add(new ClsVisInfoPar(address, def));
                address += info.Width;
            }
            def.Released = true;
            return def.CreateNewSdo(0, null, null, null, (ClsTexts<ClsText>)null);
        }

        [Fact]
        public void Sdo2900_CanOpenParameter_IsLookedUpFromTheCsv()
        {
            using (var temp = new TempFolder())
            {
                string csv = temp.File("2900.csv");
                File.WriteAllLines(csv, new[]
                {
                    "Id;CanSdoHex;CanSdoDec;Description;Unit;Scale;Remark",
                    "1;6041;24641;Statusword;-;1;",
                    "2;6064;24676;Position actual value;inc;0.5;read only",
                });
                ClsSdo sdo = Sdo("2900", 1,
                    ("CANopen ID 1", eParamType.U16), ("", eParamType.Empty16), ("Value 1", eParamType.U32),
                    ("CANopen ID 2", eParamType.U16), ("", eParamType.Empty16), ("Value 2", eParamType.U32));
                sdo["CANopen ID 1"].Value = 24641;
                sdo["CANopen ID 2"].Value = 24676;
                var handler = new Sdo2900Handler(sdo, new Sdo2900ParameterLookUp(new FileHandler<Sdo2900Record>(csv).Records));
                ClsVisPar[] visuals = sdo.Visuals.OfType<ClsVisPar>().ToArray();

                Assert.Equal("Position actual value", handler.GetInfoText(visuals[2]));
                Assert.Equal(0.5.ToString() + " inc read only", handler.GetInfoText(visuals[3]));
                // scale 1 and unit "-" mean none
                Assert.Equal("Statusword", handler.GetInfoText(visuals[0]));
                Assert.Equal("", handler.GetInfoText(visuals[1]));
                Assert.Equal("", new Sdo2900ParameterLookUp(new FileHandler<Sdo2900Record>(temp.File("missing.csv")).Records).GetName(24641));
            }
        }

        private static ClsSdo ConverterSetup(int version, string sequence, string current, string temperature) =>
            Sdo("2681", version, ("Status", eParamType.U8), ("Converter Type", eParamType.U8), ("Device Type", eParamType.U8),
                (sequence, eParamType.U8), (current, eParamType.U16), (temperature, eParamType.U16));

        [Fact]
        public void Sdo2681_ConverterSetup_IsReadAndWrittenThroughTheLayoutOfItsVersion()
        {
            ClsSdo sdo = ConverterSetup(1, "Device Type Sequence Number", "Current Readout Status", "Temperature Readout Status");
            sdo["Device Type Sequence Number"].Value = 2;

            IConverterSetupSdoData data = new ConvertSetupSdoHandler().GetConverterSetupData(sdo);
            data.Status.Value = 1;
            data.DriveCurrentReadOut.Value = 350;

            Assert.Equal(2, data.SequenceNumber.Int64Value);
            Assert.Equal(1, sdo["Status"].Int64Value);
            Assert.Equal(350, sdo["Current Readout Status"].Int64Value);
            Assert.Same(sdo["Temperature Readout Status"], data.DriveTemperatureReadOut);

            // versions 9000 to 9099 name the fields without "Status"
            foreach (int version in new[] { 9000, 9099 })
            {
                ClsSdo v9000 = ConverterSetup(version, "Sequence Number", "Current Readout", "Temperature Readout");
                IConverterSetupSdoData data9000 = new ConvertSetupSdoHandler().GetConverterSetupData(v9000);
                Assert.Same(v9000["Sequence Number"], data9000.SequenceNumber);
                Assert.Same(v9000["Current Readout"], data9000.DriveCurrentReadOut);
                Assert.Same(v9000["Temperature Readout"], data9000.DriveTemperatureReadOut);
            }
            ClsSdo v9100 = ConverterSetup(9100, "Device Type Sequence Number", "Current Readout Status", "Temperature Readout Status");
            Assert.Same(v9100["Current Readout Status"], new ConvertSetupSdoHandler().GetConverterSetupData(v9100).DriveCurrentReadOut);
        }

        [Fact]
        public void Sdo2435_ManualOutputTests_AreBuiltFromTheDataset()
        {
            var parameters = new[] { ("Status YD Starter 1", eParamType.U8), ("Status hold YD Starter 1", eParamType.U8),
                                     ("Status YD Starter 2", eParamType.U8), ("Status hold YD Starter 2", eParamType.U8) }
                .Concat(Enumerable.Range(1, 15).SelectMany(i => new[] { ($"DO link {i}", eParamType.U8), ($"YD required {i}", eParamType.U8),
                                                                         ($"2nd YD required {i}", eParamType.U8), ($"Pulse repeat {i}", eParamType.U8) }))
                .ToArray();
            ClsSdo sdo = Sdo("2435", 1, parameters);
            sdo["Status YD Starter 2"].Value = 1;
            sdo["Status hold YD Starter 2"].Value = 1;
            sdo["DO link 3"].Value = 7;
            sdo["Pulse repeat 3"].Value = 3;
            sdo["2nd YD required 3"].Value = 1;
            sdo["DO link 5"].Value = 9;

            using (var temp = new TempFolder())
            {
                ClsCores cores = TextCores.Open(temp);
                try
                {
                    TextCores.AddMk5Text(cores.Tc5, "EN", "DIGOUT", 7, "Fan");

                    DigitalOutputTest[] tests = new SDO2435Data().GetData(sdo, cores.Tc5.Texts(eTextType.Mk5)).ToArray();

                    Assert.Equal(new[] { 2, 5, 7 }, tests.Select(t => t.Id));
                    Assert.Equal(new[] { "YD starter 2", "Fan", "Digital Output 5" }, tests.Select(t => t.Name));
                    Assert.Equal(new[] { 101, 3, 5 }, tests.Select(t => t.Command));
                    Assert.Equal(new[] { 2, 0, 0 }, tests.Select(t => t.RequiredSubConfirmations));
                    // a held starter pulses; pulses plus a star-delta start; no pulses at all
                    Assert.Equal(new[] { 2000, 2000 * 3 + 4000, 0 }, tests.Select(t => t.TestTime));
                }
                finally { cores.Tc5.Close(); }
            }
        }
    }
}
