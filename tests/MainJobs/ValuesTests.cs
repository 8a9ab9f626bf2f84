using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Main;
using Main.Forms;
using NPOI.XSSF.UserModel;
using obritia.be.Mk5LibCom;
using telvedor.Common.ProductLicence;
using telvedor.Ixnera;
using Telvedor.Tests.MainTools;
using Xunit;

namespace Telvedor.Tests.MainJobs
{
    /// <summary>The jobs of the Values, Licence and Upload tabs, behind the licence check.</summary>
    [Collection("MainJobs")]
    public class ValuesTests
    {
        private static byte[] Block(MainJobsFixture f, eSectorBlockType block) =>
            File.ReadAllBytes(Path.Combine(f.Device.Folder, $"SECT{f.MemoryMap.GetSectorBlock(block).StartPos:D4}.dat"));

        [Fact]
        public void Counters_UploadedToAFile_AreDownloadedBackFromIt()
        {
            using (var f = new MainJobsFixture())
            {
                f.Prepare();
                var udp = f.Get<Mk5UdpSender>("udpSender");
                var app = new ClsApp(f.Dc5, "tester", "1900075555", "", telvedor.eControllerType.Mk5); // the controller's application: two counters
                app.Counters.Add(new ClsAppCounter(f.Dc5) { Mpl = 1 });
                app.Counters.Add(new ClsAppCounter(f.Dc5) { Mpl = 2 });

                // upload: what Upload counters saves once the passport may be serviced
                CounterValues uploaded = f.Await(CounterValues.FromControllerAsync(udp, app, 0));
                Assert.Equal(new uint[] { 1000, 2000 }, uploaded.Values.Select(v => v.Value));
                uploaded.Save(f.Temp.File("counters.cnt"));
                File.WriteAllText(f.Temp.File("counters.cnt"), File.ReadAllText(f.Temp.File("counters.cnt")).Replace("2000", "2500"));

                // download: the counters form takes the new values from the file
                bool loading = false;
                f.FileToPick = f.Temp.File("counters.cnt");
                f.Answer = dialog =>
                {
                    if (!(dialog is FrmCounters)) return null;
                    if (Convert.ToString(dialog.Controls.OfType<DataGridView>().Single().Rows[1].Cells["NewValue"].Value) == "2500") return DialogResult.OK;
                    if (loading) return null;
                    loading = true;
                    // clicked after this answer, so that the file dialog it opens is answered in turn
                    dialog.BeginInvoke((Action)dialog.Controls.OfType<Button>().Single(b => b.Text == "Load file...").PerformClick);
                    return null;
                };
                Assert.True(f.Await(FrmCounters.UpdateCountersAsync(udp, uploaded, uploaded, app)));

                Assert.Equal(new uint[] { 1000, 2500 }, f.Await(CounterValues.FromControllerAsync(udp, app, 0)).Values.Select(v => v.Value));
            }
        }

        [Fact]
        public void SectorLicence_IsWrittenToTheController_AndRemoved()
        {
            using (var f = new MainJobsFixture())
            {
                f.Prepare();
                f.SetText("txtSerialNumberManualDownload", "AIP000007");
                Assert.True(f.Await(f.Call<Task<bool>>("DoDownloadAsync", false, true)));
                var licence = new Mk5Licence(new ProductUser("PDP5", "PDP5", 0, Product.Mk5), "licence 1", Mk5FtpSender.GetSector0().MAC_address, Mk5LicenceType.EQ_4i, DateTime.Now, false, 0);

                f.Call("DownloadProductLicence", MainJobsFixture.ControllerIp, licence, Mk5FtpSender.GetPassport(f.Tc5));
                byte[] written = System.Text.Encoding.UTF8.GetBytes(licence.Generate());
                Assert.Equal(written, Block(f, eSectorBlockType.licenses).Take(written.Length));
                Assert.Equal((uint)written.Length, Mk5FtpSender.GetPassport(f.Tc5).LicenceDataLength);

                f.Call("EraseProductLicence", MainJobsFixture.ControllerIp, Mk5FtpSender.GetPassport(f.Tc5));
                Assert.All(Block(f, eSectorBlockType.licenses), b => Assert.Equal(0xFF, b));
                Assert.Equal(0u, Mk5FtpSender.GetPassport(f.Tc5).LicenceDataLength);
                Assert.Equal(new[] { "Licence Downloaded", "Licence Erased" }, Mk5FtpSender.GetPassport(f.Tc5).Log.Skip(1).Select(l => l.Comment));
            }
        }

        [Fact]
        public void ControllerReport_IsWrittenAsExcel()
        {
            using (var f = new MainJobsFixture())
            {
                f.Prepare();
                f.SetText("txtSerialNumberManualDownload", "AIP000009");
                Assert.True(f.Await(f.Call<Task<bool>>("DoDownloadAsync", false, true)));

                // what the Upload tab's controller report does once connected
                var answer = f.Answer;
                f.Answer = dialog => dialog is telvedor.FrmChooseNewLang ? DialogResult.OK : answer(dialog); // the edit language it asks for
                ClsContReport report = f.Await(ClsContReport.CreateAsync(f.Get<Mk5UdpSender>("udpSender"), f.Call<telvedor.ClsAppSettings>("GetAppSettings"),
                    f.Get<telvedor.UcUnitSettings>("ucUnitSettings1").UnitSettings, telvedor.eControllerType.Mk5, true));
                f.FileToPick = f.Temp.File("report.xlsx");
                report.SaveInExcel();

                Assert.True(File.Exists(f.Temp.File("report.xlsx")), string.Join(" | ", f.Messages));
                var workbook = new XSSFWorkbook(f.Temp.File("report.xlsx"));
                Assert.Equal("Controller report AIP000009", workbook.GetProperties().CoreProperties.Title);
                Assert.NotNull(workbook.GetSheet("Report info"));
            }
        }

        [Fact]
        public void AddressMap_IsWrittenAsExcel()
        {
            using (var f = new MainJobsFixture())
            {
                f.Prepare();
                f.SetText("txtSerialNumberManualDownload", "AIP000008");

                f.FileToPick = f.Temp.File("map.xlsx");
                f.Call("btnConfigMakeMapping_Click", null, EventArgs.Empty);

                Assert.True(File.Exists(f.Temp.File("map.xlsx")), string.Join(" | ", f.Messages));
                Assert.NotEqual(0, new XSSFWorkbook(f.Temp.File("map.xlsx")).NumberOfSheets);
            }
        }
    }
}
