using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Ixnera;
using telvedor.sql;
using Telvedor.Tests.Model;

namespace Telvedor.Tests.Common
{
    /// <summary>
    /// The controller, module and download that 003's jobs work on, built with the project's own
    /// classes on tests/Model's data core.
    /// </summary>
    internal static class CommonBlocks
    {
        // Options 5, Mode 1 and Unload 150 in the first word of 2601, Load -2 in the second.
        private static readonly byte[] Od = ModelFixture.OdEntry(0x2601, 5, 1, 150, 0, 0xFE, 0xFF, 0xFF, 0xFF)
            .Concat(ModelFixture.OdEntry(0x2614, 0x78, 0x56, 0x34, 0x12)).Concat(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }).ToArray();

        /// <summary>
        /// A Mk5 Standard with analog and digital inputs; its analog inputs take base functions of
        /// an analog input definition (2010), its texts are English.
        /// </summary>
        public static ClsMk5Standard NewController(ModelFixture model)
        {
            model.App.Hardware.AnalInputs = model.App.Hardware.DigiInputs = model.App.Hardware.AnalProtection = true;
            var inputTypes = new ClsListing("Input Type") { Version = 1, Released = true };
            inputTypes.Add((int)AnalogInputTypes.Temperature, "Temperature", "");
            model.Dc5.Listings.Add(inputTypes);
            var analogInput = new ClsSdoDef(model.Dc5, "Analog input", "2010", eSdoType.Normal, "tester") { Released = true };
            foreach (string name in new[] { "Minimum Range", "Maximum Range" })
                analogInput.ParamInfos.Add(new ClsParamInfo(analogInput, name, eParamType.S16));
            analogInput.ParamInfos.Add(new ClsParamInfo(analogInput, "Status", eParamType.U8));
            analogInput.ParamInfos.Add(new ClsParamInfo(analogInput, "Input Type", eParamType.U8sl) { Listing = inputTypes });
            analogInput.ParamInfos.Add(new ClsParamInfo(analogInput, "Temperature Scaling", eParamType.U8));
            model.Dc5.SdoDefs.Add(analogInput);
            model.Tc5.CharSets.Add(new ClsCharset { Name = "Latin", ID = 0, Unicodes = new List<ushort> { 0, 0, 0, 0 } });
            model.Tc5.Languages.Add(new ClsLanguage { Name = "English", ID = 1, Code = "EN", BasicMapCharSet = 0 });

            var controller = new ClsMk5Standard(model.App, model.Settings, new List<ClsFreeCSI>(), "GA30", new MemoryStream(Od), null,
                new Dictionary<string, List<aClsMk5Source.ClsResMem.ClsMplOti>>(), new List<string>(), false, null);
            controller.ResMem.AddLanguage("EN", false);
            return controller;
        }

        /// <summary>A new temperature base function, as the module panel's add items make one.</summary>
        public static ClsBFTemperature NewTemperature(aClsController controller) =>
            new ClsBFTemperature(controller.Source, controller.ResMem, controller.FreeCSIs);

        public static downloadBlocks NewDownload(string serialNumber, params ePasspProgram[] programs)
        {
            var passport = new Mk5Passport
            {
                Modelname = "GA30", Serialnumber = serialNumber, Appnumber = "AS34", Osnumber = "OS12", Webappnumber = "WS56",
                Dbname = "Test db", DbFileName = "test.ds5", Data_Core = "Version 12", Text_Core = "Version 5",
                DownloadDate = new DateTime(2024, 5, 6, 7, 8, 9), ControllerType = eControllerType.Mk5,
            };
            foreach (ePasspProgram program in programs)
                passport.AddLog(new Mk5PassportLog { Program = program, ProgramVersion = "1.0", Comment = "test" });
            return new downloadBlocks { HW_id = "MK5G", requiredHW = new List<byte> { 1 }, CanBeDownloaded = false, passport = passport };
        }
    }
}
