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
        /// <summary>The form on the namespace's card, the controller holding a passport and its settings (OD2000) sector with a GUID.</summary>
        private static void WithController(Action<MainJobsFixture> test)
        {
            NetworkNamespace.WithForm(f =>
            {
                var passport = new Mk5Passport { Memorymapcode = f.MemoryMap.Code, Appnumber = f.App.FileName, Serialnumber = "AIP000001", BrandName = "no brand", Modelname = "GA30", Generation = "1",
                    Osnumber = "1900071111", Webappnumber = "1900072222", Dbname = "Test database", DbFileName = "test.ds5", DownloadProgram = "test", Data_Core = "", Text_Core = "", FreeCSIs = new List<ClsFreeCSI>() };
                passport.Langcodes.Add("EN");
                Assert.True(Mk5FtpSender.WriteStreamToSectorBlock(passport.ToStream(), f.MemoryMap, eSectorBlockType.passport) > 0);
                Assert.True(Mk5FtpSender.WriteStreamToSectorBlock(new MemoryStream(new byte[] { 4, 0, 0x14, 0x26, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 0xFF, 0xFF }), f.MemoryMap, eSectorBlockType.od2000) > 0);
                test(f);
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

        /// <summary>Two serial numbers in a row, then a GUID, each reach the controller; the event log that going inoperative and the reset may overwrite is put back as it was read.</summary>
        [Fact, Trait("Network", "namespace")]
        public void SerialNumberTwiceThenGuid_AreWritten_AndTheEventLogIsRestored()
        {
            WithController(f =>
            {
                var passport = Mk5FtpSender.GetPassport(f.Tc5);
                passport.WebAppDataLength = 4;
                Mk5FtpSender.WriteStreamToSectorBlock(passport.ToStream(), f.MemoryMap, eSectorBlockType.passport);
                Mk5FtpSender.WriteStreamToSectorBlock(new MemoryStream(new byte[] { 1, 2, 3, 4 }), f.MemoryMap, eSectorBlockType.http_source);
                Mk5FtpSender.WriteStreamToSectorBlock(new MemoryStream(new byte[] { 1, 0, 0x10, 0x20, 1, 2, 3, 4, 0xFF, 0xFF }), f.MemoryMap, eSectorBlockType.od2000_backup);
                var log = Enumerable.Range(0, 100).Select(i => (byte)i).ToArray();
                Mk5FtpSender.WriteStreamToSectorBlock(new MemoryStream(log), f.MemoryMap, eSectorBlockType.eventlog);
                var answerDefault = f.Answer;
                string typed = null;
                f.Answer = dialog =>
                {
                    if ((dialog is FrmMachineSN || dialog is frmChangeMachineGUID) && dialog.Controls.OfType<TextBox>().Single() is TextBox box && box.Text != typed)
                    {
                        box.Text = typed;
                        dialog.BeginInvoke((Action)dialog.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick);
                    }
                    return dialog is FrmPowerCycleController ? DialogResult.OK : answerDefault(dialog);
                };

                foreach (string serial in new[] { "AIP000009", "AIP000010" })
                {
                    typed = serial;
                    f.Await(f.Call<Task>("ChangeMachineSNAsync"));
                    Assert.Equal(serial, Mk5FtpSender.GetPassport(f.Tc5).Serialnumber);
                }
                var guid = Guid.NewGuid();
                typed = guid.ToString();
                f.Await(f.Call<Task>("ChangeMachineGUIDAsync"));

                Assert.Equal(2, f.Messages.Count(m => m.Contains("Machine serial number changed successfully!")));
                Assert.Equal(guid.ToByteArray(), File.ReadAllBytes(SettingsSector(f)).Skip(12).Take(16)); // past the sector header and the record's count and index
                Assert.Equal(log, Mk5FtpSender.GetStreamFromSectorBlock(f.MemoryMap, eSectorBlockType.eventlog, 100).ToArray());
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
