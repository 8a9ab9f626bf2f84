using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Main;
using Main.Forms;
using Main.UserControls;
using obritia.be.Mk5LibCom;
using obritia.be.Mk5msg;
using telvedor;
using telvedor.Ixnera;
using Telvedor.Tests.MainJobs;
using Xunit;

namespace Telvedor.Tests.MainTools
{
    /// <summary>The Tools tab's jobs on a configuration taken from a .cs5 file: the upgrade and the week timers.</summary>
    [Collection("MainJobs")]
    public class ToolJobsTests
    {
        [Fact]
        public void Upgrade_OfACs5File_IsSolvedAgainComparedAndWrittenBack()
        {
            using (var f = NetworkNamespace.Answered(() => new MainJobsFixture()))
            {
                f.Prepare();
                f.FileToPick = f.Cs5("AIP000010");
                f.SetText("txtSerialNumberManualDownload", "");
                string summary = null;
                f.Answer = dialog =>
                {
                    if (dialog is FrmReport)
                    {
                        summary = dialog.Controls.OfType<TextBox>().Single().Text;
                        f.FileToPick = f.Temp.File("upgraded.cs5"); // the next dialog saves the upgrade
                    }
                    return dialog is frmShowPassports || dialog is FrmReport || dialog is FrmInputbox ? DialogResult.OK : (DialogResult?)null;
                };

                f.Call("btnUpgradeFile_Click", null, EventArgs.Empty);

                Assert.Contains(f.Messages, m => m.Contains("Upgraded file saved successfully!"));
                Assert.Contains("No parameter changes were found", summary);
                downloadBlocks upgraded = downloadBlocks.FromFile(f.Temp.File("upgraded.cs5"), out _);
                Assert.Equal(("GA30", "AIP000010"), (upgraded.passport.Modelname, upgraded.passport.Serialnumber));
                Assert.StartsWith("[UL] upgraded.cs5", upgraded.passport.Log.Last().Comment);
            }
        }

        [Fact, Trait("Network", "namespace")]
        public void WeekTimer_EditedInAFile_IsDownloadedToTheController()
        {
            NetworkNamespace.WithForm(f =>
            {
                f.FileToPick = f.Cs5("AIP000011");
                // the application of the file's configuration supports one week timer (the database's family, made without, stays ready)
                f.App.WeekTimers.SupportedPrograms = 1;
                f.App.WeekTimers.SupportedActions = 0xFF;
                f.Dc5.SdoDefs.Add(new ClsSdoDef(f.Dc5, "Week timer", "260D", eSdoType.Normal, "tester") { Released = true });
                f.Call("tbtWeekTimersOpenController_Click", null, EventArgs.Empty);
                var timers = f.Get<ucWeekTimers>("ucWeekTimers");
                Assert.True(Mk5FtpSender.WriteStreamToSectorBlock(timers.DlBlocks.passport.ToStream(), f.MemoryMap, eSectorBlockType.passport) > 0);

                // add a dataset to week timer 1 and set Monday's first switch point: action 2 at 06:30
                var tree = (TreeView)typeof(ucWeekTimers).GetField("treeWeekTimers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(timers);
                tree.SelectedNode = timers.Controller.Source.WeekTimers[0];
                typeof(ucWeekTimers).GetMethod("mnuAddDataset_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(timers, new object[] { null, EventArgs.Empty });
                UcWeekTimer editor = timers.DicWeekTimers.Values.Single();
                editor.Cell(1, 4).Text = "2";
                editor.Cell(1, 2).Text = "6";
                editor.Cell(1, 3).Text = "30";

                f.Call("tbtWeekTimersDownload_Click", null, EventArgs.Empty);
                var udp = f.Get<Mk5UdpSender>("udpSender");
                uint? value = f.Await(Task.Run(async () =>
                {
                    for (int i = 0; i < 100; i++, await Task.Delay(100)) // the controller takes the settings at its reset
                        if (await udp.ReadSubIndexAsync(0x260D, 3) is Mk5UdpMessage read && read.RecordsAreUsable)
                            return read.Records[0].UInt32Data;
                    return (uint?)null;
                }));

                Assert.True(0x02000000u + 6 * 60 + 30 == value, string.Join(" | ", f.Messages));
                Assert.Contains("[DL] WT", Mk5FtpSender.GetPassport(f.Tc5).Log.Last().Comment);
            });
        }
    }
}
