using System.IO;
using System.Threading.Tasks;
using Main;
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Ixnera;
using Xunit;

namespace Telvedor.Tests.MainTools
{
    /// <summary>Tools > Repair > COP update, on the controller stand-in reached through a card of a network namespace.</summary>
    [Collection("MainJobs")]
    public class CopUpdateTests
    {
        /// <summary>
        /// The COP is written by boot to run: the controller's first OS sector, copied over the COP
        /// loader beside the program, is served to the controller after that sector is erased and
        /// the controller reset.
        /// </summary>
        [Fact, Trait("Network", "namespace")]
        public void CopUpdate_OfAnOlderCop_BootsTheControllerToRunAndTellsTheNewVersion()
        {
            NetworkNamespace.WithForm(f =>
            {
                File.AppendAllText(Path.Combine(f.Device.Folder, "version.dat"), "PSI_COP: 21113.1.5.0\n");
                Assert.True(Mk5FtpSender.WriteStreamToSectorBlock(new MemoryStream(new byte[] { 1, 2, 3, 4 }), f.MemoryMap, eSectorBlockType.os) > 0);
                // settings that load, so the controller goes operative again after the update
                Assert.True(Mk5FtpSender.WriteStreamToSectorBlock(new MemoryStream(new byte[] { 0xFF, 0xFF }), f.MemoryMap, eSectorBlockType.od2000) > 0);
                string ldrFolder = Path.Combine(Path.GetDirectoryName(typeof(FrmApp).Assembly.Location), "MkV");
                bool made = !Directory.Exists(ldrFolder);
                Directory.CreateDirectory(ldrFolder);
                File.WriteAllBytes(Path.Combine(ldrFolder, "Mk5S_Touch.ldr"), new byte[100000]); // over 64 KiB: not the sector file a half-done update leaves
                try
                {
                    f.Await(f.Call<Task>("UpdateCOPAsync", true));
                }
                finally
                {
                    if (made) Directory.Delete(ldrFolder, true);
                }

                Assert.Contains(f.Messages, m => m.Contains("COP succesfully updated to version 21113.1.6.0"));
                Assert.True(f.Get<FrmWaiting>("fWait").IsDisposed);
                string osSector = Path.Combine(f.Device.Folder, $"SECT{f.MemoryMap.GetSectorBlock(eSectorBlockType.os).StartPos:D4}.dat");
                Assert.All(File.ReadAllBytes(osSector), b => Assert.Equal(0xFF, b)); // erased, so the controller boots the loader served
            });
        }
    }
}
