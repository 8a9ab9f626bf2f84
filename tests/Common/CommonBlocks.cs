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
        /// A Mk5 Standard with analog and digital inputs, whose analog inputs take base functions
        /// of the analog input definition (2010).
        /// </summary>
        public static ClsMk5Standard NewController(ModelFixture model)
        {
            model.App.Hardware.AnalInputs = model.App.Hardware.DigiInputs = model.App.Hardware.AnalProtection = true;
            var analogInput = new ClsSdoDef(model.Dc5, "Analog input", "2010", eSdoType.Normal, "tester") { Released = true };
            foreach (string name in new[] { "Status", "Input Type" })
                analogInput.ParamInfos.Add(new ClsParamInfo(analogInput, name, eParamType.U8));
            model.Dc5.SdoDefs.Add(analogInput);
            return new ClsMk5Standard(model.App, model.Settings, new List<ClsFreeCSI>(), "GA30", new MemoryStream(Od), null,
                new Dictionary<string, List<aClsMk5Source.ClsResMem.ClsMplOti>>(), new List<string>(), false, null);
        }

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
