using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Modi5;
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using telvedor.Xs5;
using Telvedor.Tests.Model;
using Telvedor.Tests.Storage;
using Xunit;

namespace Telvedor.Tests.Modi5
{
    /// <summary>
    /// The cores are found under LocalApplicationData, which Mono takes from XDG_DATA_HOME: these
    /// tests change it for the whole process, so they run alone.
    /// </summary>
    [CollectionDefinition("Modi5", DisableParallelization = true)]
    public class Modi5Collection : ICollectionFixture<Modi5Fixture> { }

    /// <summary>
    /// FrmModi5 started on the minimal cores it ships with, to which the test adds an application
    /// (a master with digital inputs, their protection and service datasets), its memory map and
    /// the texts of a digital input.
    /// </summary>
    public sealed class Modi5Fixture : IDisposable
    {
        private readonly string savedDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        public readonly TempFolder Temp = new TempFolder();
        public readonly FrmModi5 Form;
        public readonly ClsApp App;
        public readonly ClsMemoryMap MemoryMap;

        public Modi5Fixture()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Temp.Path);
            Directory.CreateDirectory(Paths.DefaultObriTiaPath);
            foreach (string core in new[] { "Data_Core.dc5", "Text_Core.tc5" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cores", core), Path.Combine(Paths.DefaultObriTiaPath, core));

            Form = new FrmModi5();
            Form.Show();
            Until(() => Form.Text.Contains("Data_Core"));

            ClsDc5 dc5 = Form.Cores.Dc5;
            var moduleDef = new ClsSdoDef(dc5, "Module definition", "2001", eSdoType.Normal, "tester");
            foreach (string name in new[] { "Module Type", "Address", "Hardware List Position", "Critical" })
                moduleDef.ParamInfos.Add(new ClsParamInfo(moduleDef, name, eParamType.U8));
            foreach (string name in new[] { "AI start index", "AO start index", "DI start index", "DO start index" })
                moduleDef.ParamInfos.Add(new ClsParamInfo(moduleDef, name, eParamType.U16));
            dc5.SdoDefs.Add(moduleDef);
            var digIn = new ClsSdoDef(dc5, "Digital Input", "20B0", eSdoType.Normal, "tester") { Released = true };
            digIn.ParamInfos.Add(new ClsParamInfo(digIn, "Status", eParamType.U8));
            digIn.ParamInfos.Add(new ClsParamInfo(digIn, "Name_MPL", eParamType.MPL));
            digIn.ParamInfos.Add(new ClsParamInfo(digIn, "Delay", eParamType.U16));
            dc5.SdoDefs.Add(digIn);
            var protection = new ClsSdoDef(dc5, "Digital Protection", "2270", eSdoType.Normal, "tester") { Released = true };
            protection.ParamInfos.Add(new ClsParamInfo(protection, "Status", eParamType.U8));
            protection.ParamInfos.Add(new ClsParamInfo(protection, "Delay", eParamType.U16));
            dc5.SdoDefs.Add(protection);
            var guid = new ClsSdoDef(dc5, "GUID", "2614", eSdoType.Normal, "tester");
            guid.ParamInfos.Add(new ClsParamInfo(guid, "GUID", eParamType.U32));
            dc5.SdoDefs.Add(guid);

            App = new ClsApp(dc5, "tester", "1234", "", eControllerType.Mk5);
            App.Hardware.DigiInputs = true;
            App.Hardware.DigiProtection = true;
            dc5.Apps.Add(App);
            dc5.Mk5Texts.Add(new ClsMk5TextDef("Digital input", "DIGIN", 1, 1, "Door", "Deur") { PixelSize = 100 });

            MemoryMap = new ClsMemoryMap("1900524500", dc5) { Name = "Test", Sectors = 5, SectorSize = 64 };
            MemoryMap.LayOut[0].Blocktype = eSectorBlockType.page_0;
            MemoryMap.LayOut.Add(new ClsSectorBlock(1, MemoryMap, dc5) { Blocktype = eSectorBlockType.od2000, Sectors = 2 });
            MemoryMap.LayOut.Add(new ClsSectorBlock(3, MemoryMap, dc5) { Blocktype = eSectorBlockType.resources, Download = true });
            MemoryMap.LayOut.Add(new ClsSectorBlock(4, MemoryMap, dc5) { Blocktype = eSectorBlockType.passport });
            dc5.MemoryMaps.Add(MemoryMap);

            foreach (var (lang, text) in new[] { ("EN", "Door"), ("DE", "Tür") })
                Form.Cores.Tc5.Mk5Texts.Add(new ClsMk5Text { LangCode = lang, Type = "DIGIN", Seq = 1, FontSize = 1, PixelSize = 100, Lines = 1, Text = text });
            Form.Cores.Tc5.ReloadTexts(eTextType.Mk5);
        }

        /// <summary>
        /// Saves a .cs5 of a controller with an English resource memory, and a digital input with a
        /// protection on the first input of its master.
        /// </summary>
        public string NewCs5(string name)
        {
            var settings = new ClsAppSettings(Form.Cores);
            var resMem = new ClsMk5ResMem(eResMemFormat.v1, eTextResFormat.TRF_02, Form.Cores);
            resMem.AddText(eTextResBlock.DigInTexts, "DIGIN", 1, 1);
            resMem.AddLanguage("EN", false);
            foreach (aClsResLang lang in resMem.UniqueLanguages.Values)
                lang.AssembleTexts("");
            var controller = new ClsMk5Graphic(App, settings, new List<ClsFreeCSI> { new ClsFreeCSI(7, eADType.Digital, "Door open") }, "GA30",
                new MemoryStream(ModelFixture.OdEntry(0x2614, 0x78, 0x56, 0x34, 0x12).Concat(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }).ToArray()), resMem.RawData, resMem.GetMplOtiTexttypeMap(), null, false);
            controller.Source.SolveErrorHandling = aClsMk5Source.eSolveErrorHandling.ThrowErrors;
            aClsIo io = controller.Source.Hardware.Master.IOs.OfType<ClsIoDI>().First();
            var digitalInput = new ClsBFDigIn(controller.Source, controller.ResMem, controller.FreeCSIs);
            io.AddBaseFunction(digitalInput);
            var protection = new ClsFuncProtection("Protection", controller.Source) { BF = digitalInput };
            digitalInput.AddFunction(protection);
            protection.AddDataset(controller.ResMem, controller.FreeCSIs);
            Assert.Equal(true, controller.Solve("", "no brand"));

            var blocks = new downloadBlocks
            {
                passport = new Mk5Passport
                {
                    Modelname = "GA30", Generation = "2", Serialnumber = "AIP123456", Memorymapcode = MemoryMap.Code, Appnumber = App.FileName,
                    DbFileName = "test.ds5", BrandName = "no brand", ControllerType = eControllerType.Mk5, FreeCSIs = controller.FreeCSIs,
                    MplOtiTextTypeMap = controller.ResMem.GetMplOtiTexttypeMap(),
                }
            };
            blocks.block[sectorTypes.od2000].stream = controller.GetODData("no brand");
            blocks.block[sectorTypes.resources].stream = controller.ResMem.RawData;
            blocks.block[sectorTypes.passport].stream = blocks.passport.ToStream();
            string path = Temp.File(name);
            blocks.SaveToFile(path, "test");
            return path;
        }

        /// <summary>Lets the form work until the condition holds (at most a minute).</summary>
        public static void Until(Func<bool> condition)
        {
            DateTime until = DateTime.Now.AddMinutes(1);
            while (!condition())
            {
                Assert.True(DateTime.Now < until, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", savedDataHome);
            Temp.Dispose();
        }
    }
}
