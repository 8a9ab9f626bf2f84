using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Main;
using Main.Forms;
using obritia.be.Mk5LibCom;
using telvedor.Ixnera;
using telvedor.sql;
using Telvedor.Tests.MainJobs;
using Xunit;

namespace Telvedor.Tests.MainTools
{
    /// <summary>The Tools tab's controller jobs, on the controller stand-in reached through a card of a network namespace.</summary>
    [Collection("MainJobs")]
    public class ControllerToolsTests
    {
        /// <summary>The form on the namespace's card, the controller holding a passport and its settings (OD2000) sector.</summary>
        private static void WithController(Action<MainJobsFixture> test)
        {
            NetworkNamespace.Run(() =>
            {
                using (var f = NetworkNamespace.Answered(() => new MainJobsFixture()))
                {
                    f.Prepare(settings => settings.CardName = NetworkNamespace.Card);
                    var passport = new Mk5Passport { Memorymapcode = f.MemoryMap.Code, Appnumber = f.App.FileName, Serialnumber = "AIP000001", BrandName = "no brand", Modelname = "GA30", Generation = "1",
                        Osnumber = "1900071111", Webappnumber = "1900072222", Dbname = "Test database", DbFileName = "test.ds5", DownloadProgram = "test", Data_Core = "", Text_Core = "", FreeCSIs = new List<ClsFreeCSI>() };
                    passport.Langcodes.Add("EN");
                    Assert.True(Mk5FtpSender.WriteStreamToSectorBlock(passport.ToStream(), f.MemoryMap, eSectorBlockType.passport) > 0);
                    Assert.True(Mk5FtpSender.WriteStreamToSectorBlock(new MemoryStream(new byte[] { 1, 0, 0x10, 0x20, 1, 2, 3, 4, 0xFF, 0xFF }), f.MemoryMap, eSectorBlockType.od2000) > 0);
                    test(f);
                }
            });
        }

        private static string SettingsSector(MainJobsFixture f) =>
            Path.Combine(f.Device.Folder, $"SECT{f.MemoryMap.GetSectorBlock(eSectorBlockType.od2000).StartPos:D4}.dat");

        [Fact, Trait("Network", "namespace")]
        public void ResetIp_ClearsTheControllersConnectionParameters()
        {
            WithController(f =>
            {
                Assert.Contains(File.ReadAllBytes(SettingsSector(f)), b => b != 0xFF);

                f.Call("btResetIPClearOD_Click", null, EventArgs.Empty);

                Assert.All(File.ReadAllBytes(SettingsSector(f)), b => Assert.Equal(0xFF, b)); // erased
                Assert.Contains(f.Messages, m => m.Contains("Removing settings from controller succeeded!"));
            });
        }

        [Fact, Trait("Network", "namespace")]
        public void Clock_IsSyncedUnlessTheControllerIsAStandardOne()
        {
            WithController(f =>
            {
                var udp = f.Get<Mk5UdpSender>("udpSender");
                Assert.True(f.Await(udp.SetClockAsync(DateTime.Now.AddDays(-1))));

                f.Await(f.Call<Task>("SyncMk5ClockAsync"));
                Assert.Contains(f.Messages, m => m.Contains("The clock can't be set on a Standard controller application!"));
                Assert.InRange(f.Await(udp.GetClockAsync()).Value, DateTime.Now.AddDays(-1).AddMinutes(-1), DateTime.Now.AddDays(-1).AddMinutes(1));

                f.App.Hardware.MasterModule = eMasterModule.Mk5_Graphic;
                f.Await(f.Call<Task>("SyncMk5ClockAsync"));
                Assert.Contains(f.Messages, m => m.Contains("Mk5 Clock successfully set"));
                Assert.InRange(f.Await(udp.GetClockAsync()).Value, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            });
        }
    }
}
