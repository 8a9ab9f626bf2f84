using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ControllerStandIn;
using Mk5LibCom;
using Main;
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Ixnera;
using telvedor.sql;
using telvedor.Xs5;
using Telvedor.Tests.Controller;
using Telvedor.Tests.Storage;
using Xunit;

namespace Telvedor.Tests.MainJobs
{
    /// <summary>
    /// The main form's jobs change the process (XDG_DATA_HOME, the communication's static
    /// addresses): these tests run alone, after the others.
    /// </summary>
    [CollectionDefinition("MainJobs", DisableParallelization = true)]
    public class MainJobsCollection { }

    /// <summary>
    /// FrmApp in PDP mode, behind its licence check: its cores are a data core with one
    /// application (a standard master), its memory map, master module "TESTHW" and brand, and the
    /// minimal text core (English, German); its database holds the application's family with model GA30
    /// generation 1, the family linking and the download combination with OS, application and web
    /// app. The controller stand-in runs on 127.0.0.3, reached through the loopback card "lo", and
    /// answers scans.
    /// </summary>
    public sealed class MainJobsFixture : IDisposable
    {
        public const string ControllerIp = "127.0.0.3", CardName = "lo", HardwareId = "TESTHW";
        private readonly string savedDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        public readonly TempFolder Temp = new TempFolder();
        public readonly ClsDc5 Dc5 = new ClsDc5(new UcListings(), "tester", true);
        public readonly ClsTc5 Tc5;
        public ClsDs5 Ds5 { get; }
        public readonly ClsApp App;
        public readonly ClsMemoryMap MemoryMap;
        public readonly ControllerDevice Device;
        private FrmApp form;

        /// <summary>The command line the form is made with (PDP by default).</summary>
        public string[] Args = { "/pdp" };

        public FrmApp Form
        {
            get
            {
                if (form == null)
                {
                    form = Program.CreateMainForm(Args);
                    Set("Cores", new ClsCores(Dc5, Tc5));
                }
                return form;
            }
        }

        public MainJobsFixture()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Temp.Path);
            Directory.CreateDirectory(Cte.TempPath);
            dialogs.Tick += AnswerDialogs;
            dialogs.Start();

            var moduleTypes = new ClsListing("Module types") { Version = 1, Released = true };
            moduleTypes.Add(1, "Standard", "");
            Dc5.Listings.Add(moduleTypes);
            var moduleDef = new ClsSdoDef(Dc5, "Module definition", "2001", eSdoType.Normal, "tester") { Released = true };
            moduleDef.ParamInfos.Add(new ClsParamInfo(moduleDef, "Module Type", eParamType.U8sl) { Listing = moduleTypes });
            foreach (string name in new[] { "Address", "Hardware List Position", "Critical" })
                moduleDef.ParamInfos.Add(new ClsParamInfo(moduleDef, name, eParamType.U8));
            foreach (string name in new[] { "AI start index", "AO start index", "DI start index", "DO start index" })
                moduleDef.ParamInfos.Add(new ClsParamInfo(moduleDef, name, eParamType.U16));
            Dc5.SdoDefs.Add(moduleDef);
            var guid = new ClsSdoDef(Dc5, "GUID", "2614", eSdoType.Normal, "tester") { Released = true };
            for (int i = 1; i <= 4; i++) guid.ParamInfos.Add(new ClsParamInfo(guid, "GUID" + i, eParamType.U32));
            Dc5.SdoDefs.Add(guid);
            var pressure = new ClsListing("Pressure unit") { Version = 1, Released = true };
            pressure.Add(0, "bar", "B");
            pressure.Add(1, "psi", "P");
            Dc5.Listings.Add(pressure);
            var units = new ClsSdoDef(Dc5, "Analog input units", "260B", eSdoType.Normal, "tester") { Released = true };
            units.ParamInfos.Add(new ClsParamInfo(units, "Pressure", eParamType.U8sl) { Listing = pressure });
            Dc5.SdoDefs.Add(units);

            App = new ClsApp(Dc5, "tester", "1900071234", "", eControllerType.Mk5);
            App.Info.ReleasedBy = "tester";
            Dc5.Mk5Texts.Add(new ClsMk5TextDef("Help", "HELP", 1, 1, "Help", "Hulp") { PixelSize = 100 });
            App.Texts.Add(new ClsAppDefText(Dc5, "HELP", 1, 1));
            Dc5.Apps.Add(App);

            ClsMasterModuleType standard = Dc5.MasterModuleTypes.Find(t => t.MasterModule == App.Hardware.MasterModule);
            standard[0].Code = HardwareId;
            standard[0].Variant = "Test controller";
            var brand = new ClsBrand(Dc5, "no brand");
            brand.Hardware.Add(standard[0]);
            Dc5.Brands.Add(brand);

            MemoryMap = new ClsMemoryMap("1900524500", Dc5) { Name = "Test", SectorSize = 64 };
            MemoryMap.LayOut[0].Blocktype = eSectorBlockType.page_0;
            var blocks = new[] { eSectorBlockType.os, eSectorBlockType.iec_app, eSectorBlockType.iec_crc, eSectorBlockType.http_source, eSectorBlockType.resources,
                eSectorBlockType.od2000, eSectorBlockType.od2000_backup, eSectorBlockType.saved_data, eSectorBlockType.licenses, eSectorBlockType.service_log, eSectorBlockType.eventlog, eSectorBlockType.passport };
            int start = 1;
            foreach (eSectorBlockType block in blocks) // the settings: a base sector and a sector of changes
            {
                MemoryMap.LayOut.Add(new ClsSectorBlock(start, MemoryMap, Dc5) { Blocktype = block, Sectors = block == eSectorBlockType.od2000 ? 2 : 1 });
                start += MemoryMap.LayOut.Last().Sectors;
            }
            MemoryMap.Sectors = start;
            Dc5.MemoryMaps.Add(MemoryMap);

            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cores", "Text_Core.tc5"), Temp.File("Text_Core.tc5"));
            Tc5 = ClsTc5.FromSql(Temp.File("Text_Core.tc5"));
            foreach (ClsLanguage language in Tc5.Languages)
            {
                Tc5.Mk5Texts.Add(new ClsMk5Text { LangCode = language.Code, Type = "HELP", Seq = 1, FontSize = 1, PixelSize = 100, Lines = 1, Text = "Help " + language.Code });
                Tc5.Mk5Texts.Add(new ClsMk5Text { LangCode = language.Code, Type = "LANG", Seq = 1, FontSize = 1, PixelSize = 100, Lines = 1, Text = language.Name });
            }
            Tc5.ReloadTexts(eTextType.Mk5);
            var made = new ClsDs5(Tc5, "Test database");
            Ds5 = made;
            Ds5.ModelSources.Add(new ClsModelSource { ModelName = "GA30", ProductConnect = true });
            var family = new ClsMk5Family(App, new ClsAppSettings(new ClsCores(Dc5, Tc5), Ds5), "GA family");
            family.Models.Add(new ClsModel(family) { ModelName = "GA30", Generation = 1 });
            family.Source.State = eFamilyState.ready_for_dl;
            Ds5.Families.Add(new ClsFamilyLoader(family));
            Ds5.ModelLinkings.Add(new ClsModelLinking(family.Models[0], family.Source.Name, true));
            // a row's file goes into the database once the row is in it
            Ds5.Applications.Add(new ClsAs5(App.FileName)).File = Package(new ClsAs5File { ID = App.FileName }, (f, path) => { f.App_File.SetFile(path); f.CRC_File.SetFile(path); });
            Ds5.OperatingSystems.Add(new ClsBs5("1900071111")).File = Package(new ClsBs5File { ID = "1900071111" }, (f, path) => f.Ldr_File.SetFile(path));
            Ds5.WebApps.Add(new ClsWs5("1900072222")).File = Package(new ClsWs5File { ID = "1900072222" }, (f, path) => f.SetFolder(Path.GetDirectoryName(path)));
            Ds5.Download_Combinations.Add(new ClsDownloadCombination { MasterModuleCode = HardwareId, As5 = App.FileName, Bs5 = "1900071111", Ws5 = "1900072222", MemoryMap = MemoryMap.Code });
            Assert.True(made.SaveToSql(Temp.File("test.ds5"), Dc5.History.Version, Cte.Ds5Format));
            made.Close();
            Ds5 = ClsDs5.FromSql(new ClsCores(Dc5, Tc5), Temp.File("test.ds5"), false);

            Device = NewController();
        }

        #region the dialogs the jobs open
        private readonly System.Windows.Forms.Timer dialogs = new System.Windows.Forms.Timer { Interval = 100 };

        /// <summary>The title and text of every message box the jobs showed, in order.</summary>
        public readonly List<string> Messages = new List<string>();

        /// <summary>
        /// How the user answers a dialog the jobs open (null: the dialog closes by itself); by
        /// default a message box is answered OK or Yes, the upload form is closed once it is done,
        /// and other dialogs are left alone.
        /// </summary>
        public Func<Form, DialogResult?> Answer = dialog =>
        {
            if (dialog is FrmUpload && dialog.Controls.Find("btnAbortClose", true).FirstOrDefault() is Button close && close.Text == "Close")
                close.PerformClick();
            return dialog is FrmInputbox || dialog is global::Main.Forms.FrmInterface || dialog is global::Main.Forms.FrmCounters ? DialogResult.OK : (DialogResult?)null;
        };

        /// <summary>The file the user picks in the next file dialog, and the file type (filter index) chosen.</summary>
        public string FileToPick;
        public int FileTypeToPick = 1;

        private static object Field(object owner, string name) =>
            owner.GetType().BaseType.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(owner) ?? owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(owner);

        private void PickFile(Form dialog)
        {
            var fileDialog = (FileDialog)dialog.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
            ((ComboBox)Field(fileDialog, "fileTypeComboBox")).SelectedIndex = FileTypeToPick - 1;
            ((ComboBox)Field(fileDialog, "fileNameComboBox")).Text = FileToPick;
            FileToPick = null;
            ((Button)Field(fileDialog, "openSaveButton")).PerformClick();
        }

        private void AnswerDialogs(object sender, EventArgs e)
        {
            foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
            {
                if (open.GetType().Name == "DialogForm" && FileToPick != null)
                {
                    PickFile(open);
                    continue;
                }
                DialogResult? answer = Answer(open);
                if (open.GetType().Name == "MessageBoxForm")
                {
                    Messages.Add(open.Text + ": " + Modi5.User.MessageText(open));
                    answer = answer ?? (open.Controls.OfType<Button>().Any(b => b.Text.Replace("&", "") == "Yes") ? DialogResult.Yes : DialogResult.OK);
                }
                if (answer != null) open.DialogResult = answer.Value;
            }
        }

        /// <summary>Lets the form work until the task ends (at most two minutes).</summary>
        public T Await<T>(System.Threading.Tasks.Task<T> task)
        {
            DateTime until = DateTime.Now.AddMinutes(2);
            while (!task.IsCompleted)
            {
                Assert.True(DateTime.Now < until, "timed out; messages: " + string.Join(" | ", Messages));
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return task.Result;
        }

        public void Await(System.Threading.Tasks.Task task) => Await(task.ContinueWith(t => { t.Wait(); return true; }));
        #endregion

        /// <summary>The bytes of an .xs5 package whose part is one small file, in a folder of its own.</summary>
        private byte[] Package<T>(T file, Action<T, string> setPart) where T : IaClsXs5File
        {
            string folder = Temp.File(typeof(T).Name);
            Directory.CreateDirectory(folder);
            string part = Path.Combine(folder, "index.htm");
            File.WriteAllText(part, "<html>" + typeof(T).Name + "</html>");
            setPart(file, part);
            string path = Temp.File(typeof(T).Name + ".xs5");
            file.Save(path);
            return File.ReadAllBytes(path);
        }

        /// <summary>The controller stand-in with a fresh flash: sector 0 with the hardware id, the memory map's sector count, counters and a drive identifier.</summary>
        private ControllerDevice NewController()
        {
            string flash = Temp.File("flash");
            Directory.CreateDirectory(flash);
            var sector0 = ControllerFixture.Od(0x1000, 0, (uint)MemoryMap.Sectors);
            sector0.indexes.Add(0x1008, ControllerFixture.Od(0x1008, 0x54534554, 0x00005748).indexes[0x1008]);
            // the counters (0x3007) and the drive identifier (0x3021 subindexes 18 and 19), which the device keeps over a reset
            sector0.indexes.Add(CounterValues.CounterIndex, ControllerFixture.Od(CounterValues.CounterIndex, 1000, 2000).indexes[CounterValues.CounterIndex]);
            sector0.indexes.Add(0x3021, ControllerFixture.Od(0x3021, Enumerable.Repeat(0u, 17).Concat(new[] { 0x00120034u, 0x00560078u }).ToArray()).indexes[0x3021]);
            File.WriteAllBytes(Path.Combine(flash, ControllerDevice.Sector0File), sector0.GetStream().ToArray());
            File.WriteAllLines(Path.Combine(flash, "version.dat"), new[] { "Mk5", "Test controller", "1.0", "", "OS 1900071111", "" });
            return new ControllerDevice(flash, ControllerIp, true);
        }

        /// <summary>
        /// The form as its start leaves it, on the PDP settings given: the languages of the text
        /// core in its language lists, the database loaded (model GA30 chosen), the controller
        /// stand-in selected and its communication pointed at it from this machine (127.0.0.1).
        /// </summary>
        public FrmApp Prepare(Action<ClsSettings> settings = null)
        {
            ClsSettings extra = Get<SettingsHandler>("settingsHandler").ExtraSettings;
            extra.CardName = CardName;
            extra.UpdateCOP = false;
            extra.AllowManualDownload = true;
            extra.SpecialsFolder = extra.FileServerFolder = extra.PnvInputFolder = extra.PnvOutputFolder = Temp.Path;
            var project = Get<SettingsHandler>("settingsHandler").ProjectSettings;
            project.Language1 = project.Language3 = "English";
            project.Language2 = "German";
            settings?.Invoke(extra);
            foreach (string name in new[] { "cboTestLanguage", "cbLanguage1", "cbLanguage2", "cbLanguage3" })
            {
                var combo = Get<ComboBox>(name);
                combo.Items.AddRange(Tc5.Languages.Cast<object>().ToArray());
                combo.DisplayMember = "Name";
            }
            Get<List<ClsDs5>>("databases").Add(Ds5);
            SetText("lbSelectedController", ControllerIp);
            Mk5FtpSender.ControllerIPAddress = ControllerIp;
            Mk5FtpSender.NetworkCardIPAddress = "127.0.0.1";
            var udp = Get<Mk5UdpSender>("udpSender");
            udp.ControllerIP = ControllerIp;
            udp.NetworkCardIP = "127.0.0.1";
            Call("RefreshProgramSettings");
            Call("RefreshDownloadSettings");
            return Form;
        }

        #region the form's members
        private static MemberInfo Member(string name) =>
            typeof(FrmApp).GetMember(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).First();

        public object Get(string name) => Member(name) is PropertyInfo p ? p.GetValue(Form) : ((FieldInfo)Member(name)).GetValue(Form);

        public T Get<T>(string name) => (T)Get(name);

        /// <summary>Types into a control or status label of the form.</summary>
        public void SetText(string name, string text)
        {
            object control = Get(name);
            control.GetType().GetProperty("Text").SetValue(control, text);
        }

        public void Set(string name, object value)
        {
            if (Member(name) is PropertyInfo p) p.SetValue(Form, value);
            else ((FieldInfo)Member(name)).SetValue(Form, value);
        }

        public object Call(string name, params object[] args) =>
            typeof(FrmApp).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(Form, args);

        public T Call<T>(string name, params object[] args) => (T)Call(name, args);

        /// <summary>A .cs5 file (in the temp folder, named after the serial number) of the model configured on the form, with the serial number given.</summary>
        public string Cs5(string serialNumber)
        {
            SetText("txtSerialNumberManualDownload", serialNumber);
            string path = Temp.File(serialNumber + ".cs5");
            Call<downloadBlocks>("SolveAndCreateSectors", true, false, false, new System.Windows.Forms.ProgressBar(), false).SaveToFile(path, "");
            return path;
        }
        #endregion

        public void Dispose()
        {
            dialogs.Dispose();
            form?.Dispose();
            Device.Dispose();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", savedDataHome);
            Temp.Dispose();
        }
    }
}
