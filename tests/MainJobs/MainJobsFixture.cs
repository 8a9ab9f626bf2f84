using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ControllerStandIn;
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
    /// application (a standard master), its memory map, master module "TESTHW" and brand, and a
    /// text core with three languages; its database holds the application's family with model GA30
    /// generation 1, the family linking and the download combination with OS, application and web
    /// app. The controller stand-in runs on 127.0.0.3, reached through the loopback card "lo".
    /// </summary>
    public sealed class MainJobsFixture : IDisposable
    {
        public const string ControllerIp = "127.0.0.3", CardName = "lo", HardwareId = "TESTHW";
        private readonly string savedDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        public readonly TempFolder Temp = new TempFolder();
        public readonly ClsDc5 Dc5 = new ClsDc5(new UcListings(), "tester", true);
        public readonly ClsTc5 Tc5;
        public readonly ClsDs5 Ds5;
        public readonly ClsApp App;
        public readonly ClsMemoryMap MemoryMap;
        public readonly ControllerDevice Device;
        public readonly FrmApp Form;

        public MainJobsFixture()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Temp.Path);
            Directory.CreateDirectory(Cte.TempPath);

            var moduleDef = new ClsSdoDef(Dc5, "Module definition", "2001", eSdoType.Normal, "tester") { Released = true };
            foreach (string name in new[] { "Module Type", "Address", "Hardware List Position", "Critical" })
                moduleDef.ParamInfos.Add(new ClsParamInfo(moduleDef, name, eParamType.U8));
            foreach (string name in new[] { "AI start index", "AO start index", "DI start index", "DO start index" })
                moduleDef.ParamInfos.Add(new ClsParamInfo(moduleDef, name, eParamType.U16));
            Dc5.SdoDefs.Add(moduleDef);
            var guid = new ClsSdoDef(Dc5, "GUID", "2614", eSdoType.Normal, "tester") { Released = true };
            for (int i = 1; i <= 4; i++) guid.ParamInfos.Add(new ClsParamInfo(guid, "GUID" + i, eParamType.U32));
            Dc5.SdoDefs.Add(guid);

            App = new ClsApp(Dc5, "tester", "1900071234", "", eControllerType.Mk5);
            App.Info.ReleasedBy = "tester";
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
                eSectorBlockType.od2000, eSectorBlockType.od2000_backup, eSectorBlockType.licenses, eSectorBlockType.passport };
            for (int i = 0; i < blocks.Length; i++)
                MemoryMap.LayOut.Add(new ClsSectorBlock(i + 1, MemoryMap, Dc5) { Blocktype = blocks[i] });
            MemoryMap.Sectors = blocks.Length + 1;
            Dc5.MemoryMaps.Add(MemoryMap);

            Tc5 = ClsTc5.FromSql(Temp.CreateTc5("Text_Core.tc5"));
            Ds5 = new ClsDs5(Tc5, "Test database");

            Device = NewController();
            Form = Program.CreateMainForm(new[] { "/pdp" });
            Set("Cores", new ClsCores(Dc5, Tc5));
        }

        /// <summary>The controller stand-in with a fresh flash: sector 0 with the hardware id and the memory map's sector count.</summary>
        private ControllerDevice NewController()
        {
            string flash = Temp.File("flash");
            Directory.CreateDirectory(flash);
            var sector0 = ControllerFixture.Od(0x1000, 0, (uint)MemoryMap.Sectors);
            sector0.indexes.Add(0x1008, ControllerFixture.Od(0x1008, 0x54534554, 0x00005748).indexes[0x1008]);
            File.WriteAllBytes(Path.Combine(flash, ControllerDevice.Sector0File), sector0.GetStream().ToArray());
            return new ControllerDevice(flash, ControllerIp);
        }

        #region the form's members
        private static MemberInfo Member(string name) =>
            typeof(FrmApp).GetMember(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).First();

        public object Get(string name) => Member(name) is PropertyInfo p ? p.GetValue(Form) : ((FieldInfo)Member(name)).GetValue(Form);

        public T Get<T>(string name) => (T)Get(name);

        public void Set(string name, object value)
        {
            if (Member(name) is PropertyInfo p) p.SetValue(Form, value);
            else ((FieldInfo)Member(name)).SetValue(Form, value);
        }

        public object Call(string name, params object[] args) =>
            typeof(FrmApp).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(Form, args);

        public T Call<T>(string name, params object[] args) => (T)Call(name, args);
        #endregion

        public void Dispose()
        {
            Form.Dispose();
            Device.Dispose();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", savedDataHome);
            Temp.Dispose();
        }
    }
}
