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
using ControllerStandIn;
using Telvedor.Tests.Controller;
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
            var moduleDef = new ClsSdoDef(dc5, "Module definition", "2001", eSdoType.Normal, "tester") { Released = true };
            foreach (string name in new[] { "Module Type", "Address", "Hardware List Position", "Critical" })
                moduleDef.ParamInfos.Add(new ClsParamInfo(moduleDef, name, eParamType.U8));
            foreach (string name in new[] { "AI start index", "AO start index", "DI start index", "DO start index" })
                moduleDef.ParamInfos.Add(new ClsParamInfo(moduleDef, name, eParamType.U16));
            dc5.SdoDefs.Add(moduleDef);
            var digIn = new ClsSdoDef(dc5, "Digital Input", "20B0", eSdoType.Normal, "tester") { Released = true };
            digIn.ParamInfos.Add(new ClsParamInfo(digIn, ClsSdo.MPLField, eParamType.MPL));
            digIn.ParamInfos.Add(new ClsParamInfo(digIn, "Status", eParamType.U8));
            digIn.ParamInfos.Add(new ClsParamInfo(digIn, "Test Status", eParamType.U8));
            foreach (string name in new[] { "OTI", "Text open", "Text closed", "Delay" })
                digIn.ParamInfos.Add(new ClsParamInfo(digIn, name, name == "OTI" ? eParamType.OTI : eParamType.U16));
            dc5.SdoDefs.Add(digIn);
            var controlType = new ClsListing("Control Type") { Version = 1, Released = true };
            controlType.Add(0, "Protection", "");
            controlType.Add(1, "Service", "");
            dc5.Listings.Add(controlType);
            var trigger = new ClsListing("Trigger") { Version = 1, Released = true };
            trigger.Add(0, "Open", "");
            trigger.Add(1, "Closed", "");
            dc5.Listings.Add(trigger);
            var protection = new ClsSdoDef(dc5, "Digital Protection", "2270", eSdoType.Normal, "tester") { Released = true };
            protection.ParamInfos.Add(new ClsParamInfo(protection, ClsSdo.CSIField, eParamType.CSI));
            protection.ParamInfos.Add(new ClsParamInfo(protection, "Status", eParamType.U8));
            protection.ParamInfos.Add(new ClsParamInfo(protection, "Control Type", eParamType.U8sl) { Listing = controlType });
            protection.ParamInfos.Add(new ClsParamInfo(protection, ClsSdo.InputReference, eParamType.MPLink));
            protection.ParamInfos.Add(new ClsParamInfo(protection, "Trigger", eParamType.U8sl) { Listing = trigger });
            protection.ParamInfos.Add(new ClsParamInfo(protection, "Spare", eParamType.Empty8));
            protection.ParamInfos.Add(new ClsParamInfo(protection, "OTI", eParamType.OTI));
            protection.ParamInfos.Add(new ClsParamInfo(protection, "Delay", eParamType.U16));
            dc5.SdoDefs.Add(protection);
            var guid = new ClsSdoDef(dc5, "GUID", "2614", eSdoType.Normal, "tester") { Released = true };
            guid.ParamInfos.Add(new ClsParamInfo(guid, "GUID", eParamType.U32));
            dc5.SdoDefs.Add(guid);

            App = new ClsApp(dc5, "tester", "1234", "", eControllerType.Mk5);
            App.Hardware.DigiInputs = true;
            App.Hardware.DigiProtection = true;
            dc5.Apps.Add(App);
            dc5.Brands.Add(new ClsBrand(dc5, "no brand"));
            foreach (var (seq, text) in new[] { (1, "Door"), (2, "Window"), (3, "Gate") })
                dc5.Mk5Texts.Add(new ClsMk5TextDef("Digital input", "DIGIN", seq, 1, text, text) { PixelSize = 100 });
            dc5.Mk5Texts.Add(new ClsMk5TextDef("Help", "HELP", 1, 1, "Help", "Help") { PixelSize = 100 });
            dc5.Mk5Texts.Add(new ClsMk5TextDef("State", "DIGSN", 1, 1, "Open", "Open") { PixelSize = 100 });
            dc5.Mk5Texts.Add(new ClsMk5TextDef("State", "DIGSN", 2, 1, "Closed", "Dicht") { PixelSize = 100 });
            App.Texts.Add(new ClsAppDefText(dc5, "HELP", 1, 1));

            MemoryMap = new ClsMemoryMap("1900524500", dc5) { Name = "Test", Sectors = 5, SectorSize = 64 };
            MemoryMap.LayOut[0].Blocktype = eSectorBlockType.page_0;
            MemoryMap.LayOut.Add(new ClsSectorBlock(1, MemoryMap, dc5) { Blocktype = eSectorBlockType.od2000, Sectors = 2 });
            MemoryMap.LayOut.Add(new ClsSectorBlock(3, MemoryMap, dc5) { Blocktype = eSectorBlockType.resources, Download = true });
            MemoryMap.LayOut.Add(new ClsSectorBlock(4, MemoryMap, dc5) { Blocktype = eSectorBlockType.passport });
            dc5.MemoryMaps.Add(MemoryMap);

            foreach (var (lang, seq, text) in new[] { ("EN", 1, "Door"), ("DE", 1, "Tuer"), ("EN", 2, "Window"), ("DE", 2, "Fenster") })
                Form.Cores.Tc5.Mk5sTexts.Add(new ClsMk5sText { LangCode = lang, Type = "DIGIN", Seq = seq, FontSize = 0, PixelSize = 100, Text = text });
            Form.Cores.Tc5.Mk5Texts.Add(new ClsMk5Text { LangCode = "EN", Type = "CSIDIG", Seq = 1, FontSize = 1, PixelSize = 100, Lines = 1, Text = "Door alarm" });
            foreach (var (lang, type, seq, text) in new[] { ("EN", "HELP", 1, "Help"), ("DE", "HELP", 1, "Hilfe"), ("EN", "DIGIN", 1, "Door"), ("DE", "DIGIN", 1, "Tuer"),
                ("EN", "DIGIN", 2, "Window"), ("DE", "DIGIN", 2, "Fenster"), ("EN", "DIGIN", 3, "Gate"), ("DE", "DIGIN", 3, "Tor"),
                ("EN", "DIGSN", 1, "Open"), ("DE", "DIGSN", 1, "Offen"), ("EN", "DIGSN", 2, "Closed"), ("DE", "DIGSN", 2, "Zu") })
                Form.Cores.Tc5.Mk5Texts.Add(new ClsMk5Text { LangCode = lang, Type = type, Seq = seq, FontSize = 1, PixelSize = 100, Lines = 1, Text = text });
            Form.Cores.Tc5.ReloadTexts(eTextType.Mk5);
        }

        /// <summary>
        /// Saves a .cs5 of a controller with an English resource memory, a free CSI, and digital
        /// inputs on the first two inputs of its master, the first with a protection; with original,
        /// these settings are also its original settings (as a production download leaves them).
        /// </summary>
        public string NewCs5(string name, bool original = false)
        {
            var settings = new ClsAppSettings(Form.Cores);
            var resMem = new ClsMk5ResMem(eResMemFormat.v1, eTextResFormat.TRF_02, Form.Cores);
            resMem.AddText(eTextResBlock.AppDefTexts, "HELP", 1, 1);
            resMem.AddText(eTextResBlock.DigInTexts, "DIGIN", 1, 1);
            resMem.AddText(eTextResBlock.DigInTexts, "DIGIN", 2, 1);
            resMem.AddText(eTextResBlock.DigStateTexts, "DIGSN", 1, 1);
            resMem.AddText(eTextResBlock.DigStateTexts, "DIGSN", 2, 1);
            resMem.AddLanguage("EN", false);
            foreach (aClsResLang lang in resMem.UniqueLanguages.Values)
                lang.AssembleTexts("");
            var controller = new ClsMk5Graphic(App, settings, new List<ClsFreeCSI> { new ClsFreeCSI(7, eADType.Digital, "Door open") }, "GA30",
                new MemoryStream(ModelFixture.OdEntry(0x2614, 0x78, 0x56, 0x34, 0x12).Concat(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }).ToArray()), resMem.RawData, resMem.GetMplOtiTexttypeMap(), null, false);
            controller.Source.SolveErrorHandling = aClsMk5Source.eSolveErrorHandling.ThrowErrors;
            aClsIo io = controller.Source.Hardware.Master.IOs.OfType<ClsIoDI>().First();
            var digitalInput = new ClsBFDigIn(controller.Source, controller.ResMem, controller.FreeCSIs);
            io.AddBaseFunction(digitalInput);
            ((FieldMPL)digitalInput.Dataset["Name_MPL"]).UInt16Value = 1;
            var protection = new ClsFuncProtection("Protection", controller.Source) { BF = digitalInput };
            digitalInput.AddFunction(protection);
            protection.AddDataset(controller.ResMem, controller.FreeCSIs);
            var secondInput = new ClsBFDigIn(controller.Source, controller.ResMem, controller.FreeCSIs);
            controller.Source.Hardware.Master.IOs.OfType<ClsIoDI>().ElementAt(1).AddBaseFunction(secondInput);
            ((FieldMPL)secondInput.Dataset["Name_MPL"]).UInt16Value = 2;
            Assert.Equal(true, controller.Solve("", "no brand"));

            var blocks = new downloadBlocks
            {
                passport = new Mk5Passport
                {
                    Modelname = "GA30", Generation = "2", Serialnumber = "AIP123456", Memorymapcode = MemoryMap.Code, Appnumber = App.FileName,
                    Osnumber = "OS12", Webappnumber = "WS56", DbFileName = "test.ds5", DownloadProgram = "Tests", Data_Core = "Version 1", Text_Core = "Version 0.0", BrandName = "no brand", ControllerType = eControllerType.Mk5, FreeCSIs = controller.FreeCSIs,
                    MplOtiTextTypeMap = controller.ResMem.GetMplOtiTexttypeMap(),
                }
            };
            blocks.block[sectorTypes.od2000].stream = controller.GetODData("no brand");
            blocks.block[sectorTypes.resources].stream = controller.ResMem.RawData;
            blocks.block[sectorTypes.passport].stream = blocks.passport.ToStream();
            if (original) blocks.block[sectorTypes.od2000_backup].stream = controller.GetODData("no brand");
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

    /// <summary>
    /// The controller stand-in on 127.0.0.3, reached from 127.0.0.1, with a fresh flash of the
    /// memory map's size and an operating system without COP.
    /// </summary>
    public sealed class ControllerFlash : IDisposable
    {
        public const string Ip = "127.0.0.3", CardIp = "127.0.0.1";
        private readonly ControllerDevice device;

        public ControllerFlash(ClsMemoryMap memoryMap)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(Path.Combine(Folder, ControllerDevice.Sector0File), ControllerFixture.Od(0x1000, 0, (uint)memoryMap.Sectors).GetStream().ToArray());
            File.WriteAllText(Path.Combine(Folder, "version.dat"), "OS: test\nPSI_COP:\n");
            device = new ControllerDevice(Folder, Ip);
        }

        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "flash_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The sender keeps its FTP connection for the next job; the next stand-in is another.
            Mk5FtpSender.CloseFTPclient();
            device.Dispose();
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>What a user does with the screens: clicks, and answers the dialogs they open.</summary>
    public static class User
    {
        public static T Find<T>(Control parent) where T : Control =>
            parent.Controls.OfType<T>().FirstOrDefault() ?? parent.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(c => c != null);

        public static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        /// <summary>Brings the tab with the control to the front.</summary>
        public static T Show<T>(T control) where T : Control
        {
            ((TabControl)control.Parent.Parent).SelectedTab = (TabPage)control.Parent;
            Application.DoEvents();
            return control;
        }

        /// <summary>Acts once on the next dialog of that type that comes up (also a message box: Form).</summary>
        public static void WhenShown<T>(Action<T> act, Func<T, bool> match = null) where T : Form =>
            Every<T>(form =>
            {
                if (match != null && !match(form)) return false;
                act(form);
                return true;
            });

        /// <summary>
        /// Takes a step on the last opened dialog of that type at every tick, until a step says it
        /// is done.
        /// </summary>
        public static void Every<T>(Func<T, bool> step) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible && f.Modal);
                if (form == null) return;
                timer.Stop();
                if (step(form)) timer.Dispose();
                else timer.Start();
            };
            timer.Start();
        }

        /// <summary>What a message box says: the text fields of Mono's MessageBoxForm, joined.</summary>
        public static string MessageText(Form box) =>
            string.Join(" ", box.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box)));

        /// <summary>Answers the next message box with the button of that text.</summary>
        public static void Answer(string button) => WhenShown<Form>(form => Click(form, button), form => form.GetType().Name == "MessageBoxForm");

        public static void Click(Control parent, string button) => Buttons(parent).First(b => b.Text.Replace("&", "") == button).PerformClick();

        public static IEnumerable<T> All<T>(Control parent) where T : Control =>
            parent.Controls.OfType<T>().Concat(parent.Controls.Cast<Control>().SelectMany(All<T>));

        private static IEnumerable<Button> Buttons(Control parent) => All<Button>(parent);

        /// <summary>Right-clicks the node, as the tree's context menus are opened.</summary>
        public static void RightClick(TreeNode node)
        {
            node.EnsureVisible();
            Application.DoEvents();
            var bounds = node.Bounds;
            Raise(node.TreeView, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, bounds.X + 2, bounds.Y + 2, 0));
        }

        /// <summary>Raises a control's event the way a mouse or keyboard does.</summary>
        public static void Raise(Control control, string onEvent, EventArgs e) =>
            typeof(Control).GetMethod(onEvent, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
    }
}
