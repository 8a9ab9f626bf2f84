using System;
using System.IO;
using System.Windows.Forms;
using obritia.be.Mk5LibCom;
using telvedor.Ixnera;
using Telvedor.Tests.Modi5;
using Xunit;

namespace Telvedor.Tests.MainTools
{
    /// <summary>The Tools tab's licence download, on the controller stand-in reached through a card of a network namespace.</summary>
    [Collection("MainJobs")]
    public class LicenceTests
    {
        [Fact, Trait("Network", "namespace")]
        public void Download_ToAControllerOfAnotherBrand_IsRefusedWithItsMessage()
        {
            NetworkNamespace.WithForm(f =>
            {
                Mk5Passport passport = downloadBlocks.FromFile(f.Cs5("AIP000001"), out _).passport;
                passport.BrandName = "Other brand";
                Assert.True(Mk5FtpSender.WriteStreamToSectorBlock(passport.ToStream(), f.MemoryMap, eSectorBlockType.passport) > 0);
                f.FileToPick = f.Temp.File("controller.lic");
                File.WriteAllText(f.FileToPick, "licence");

                f.Call("btDownloadLicence_Click", null, EventArgs.Empty);
                Modi5Fixture.Until(() => f.Get<Control>("tabControlMain").Enabled); // the job has ended

                Assert.Contains(f.Messages, m => m.Contains("You are not allowed to edit other brand machines!"));
                Assert.False(File.Exists(Path.Combine(f.Device.Folder, $"SECT{f.MemoryMap.GetSectorBlock(eSectorBlockType.licenses).StartPos:D4}.dat")));
            });
        }
    }
}
