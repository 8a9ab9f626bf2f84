using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using obritia.be.Mk5LibCom;
using telvedor.Ixnera;
using Xunit;

namespace Telvedor.Tests.MainJobs
{
    /// <summary>The download jobs of the Download tab, behind the licence check.</summary>
    [Collection("MainJobs")]
    public class DownloadTests
    {
        private static byte[] Sector(MainJobsFixture f, eSectorBlockType block, int length) =>
            File.ReadAllBytes(Path.Combine(f.Device.Folder, $"SECT{f.MemoryMap.GetSectorBlock(block).StartPos:D4}.dat")).Take(length).ToArray();

        [Fact]
        public void ManualConfiguration_GoesToACs5FileAndToTheController()
        {
            using (var f = new MainJobsFixture())
            {
                var nres = new System.Collections.Generic.List<string>();
                System.AppDomain.CurrentDomain.FirstChanceException += (s, e) => { nres.Add(e.Exception.GetType().Name + ": " + e.Exception.Message + "\n" + System.Environment.StackTrace); };
                f.Prepare();
                int before = f.Messages.Count;
                f.SetText("txtSerialNumberManualDownload", "AIP000001");

                // to a file: what Download to file saves once its dialog has a file name
                var blocks = f.Call<downloadBlocks>("SolveAndCreateSectors", true, false, false, new ProgressBar(), false);
                Assert.True(blocks?.CanBeDownloaded, before + " " + string.Join(" | ", f.Messages) + string.Join("\n=====\n", nres));
                blocks.SaveToFile(f.Temp.File("manual.cs5"), "");
                downloadBlocks fromFile = downloadBlocks.FromFile(f.Temp.File("manual.cs5"), out _);
                Assert.Equal(("GA30", "1", "AIP000001", MainJobsFixture.HardwareId), (fromFile.passport.Modelname, fromFile.passport.Generation, fromFile.passport.Serialnumber, fromFile.HW_id));

                // to the controller
                Assert.True(f.Await(f.Call<Task<bool>>("DoDownloadAsync", false, true)), string.Join(" | ", f.Messages));
                Mk5Passport passport = Mk5FtpSender.GetPassport(f.Tc5);
                Assert.Equal(("GA30", "AIP000001"), (passport.Modelname, passport.Serialnumber));
                byte[] settings = fromFile.block[sectorTypes.od2000].stream is MemoryStream od ? od.ToArray() : null;
                Assert.Equal(settings, Sector(f, eSectorBlockType.od2000, settings.Length));
            }
        }
    }
}
