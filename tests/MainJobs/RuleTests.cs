using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Main;
using obritia.be.Mk5LibCom;
using telvedor.Common.ProductLicence;
using Xunit;

namespace Telvedor.Tests.MainJobs
{
    /// <summary>The rules the download jobs rest on: serial numbers, specials, the tests that run, SDO licences and the tab sets.</summary>
    [Collection("MainJobs")]
    public class RuleTests
    {
        /// <summary>The form with the download and every test unticked, the product definitions on the file server.</summary>
        private static FrmApp Prepare(MainJobsFixture f, Action<ClsSettings> more = null) => f.Prepare(s =>
        {
            s.Download = s.RelaisTest = s.SensorTest = s.SensorOneByOneTest = s.ExpansionTest = false;
            s.RetrieveProductDef = "File Server";
            more?.Invoke(s);
        });

        [Theory]
        [InlineData(6, 8, "AIP001", true)]
        [InlineData(6, 8, "AIP01", false)]
        [InlineData(6, 8, "AIP000001", false)]
        [InlineData(6, 40, "AIP0000000000001", true)] // a stored maximum beyond 16 falls back to 16
        [InlineData(6, 40, "AIP00000000000001", false)]
        public void SerialNumber_OutsideTheSetLengths_StopsTheAutomaticDownload(int min, int max, string serialNumber, bool valid)
        {
            using (var f = new MainJobsFixture())
            {
                Prepare(f, s => { s.MinSnLength = min; s.MaxSnLength = max; });
                f.SetText("txtSerialNumberAutomaticDownload", serialNumber);

                f.Await(f.Form.StartAutomaticDownloadAsync(serialNumber));

                // a valid one passes on to the download, which nothing ticked lets run
                Assert.Equal(valid ? ActionStatus.Failed : ActionStatus.FailedInvalidSerialNumber, StatusData.Statuses[serialNumber]["automatic-download"]);
            }
        }

        [Theory]
        [InlineData("S000021", false, "Special does not exist")]
        [InlineData("s000022", true, "Download failed!")] // found, then refused by the licence check
        [InlineData("SA00023", true, "Could not find this product definition file")] // no special: the file server is asked
        public void SpecialSerialNumber_IsDownloadedFromItsCs5InTheSpecialsFolder(string serialNumber, bool cs5, string message)
        {
            using (var f = new MainJobsFixture())
            {
                Prepare(f, s => s.Download = true);
                if (cs5)
                    f.Cs5(serialNumber);
                f.SetText("txtSerialNumberAutomaticDownload", serialNumber);

                f.Await(f.Form.StartAutomaticDownloadAsync(serialNumber));

                Assert.Equal(ActionStatus.Failed, StatusData.Statuses[serialNumber]["automatic-download"]);
                Assert.Contains(f.Messages, m => m.Contains(message) && (cs5 || m.Contains(f.Temp.File(serialNumber + ".cs5"))));
            }
        }

        [Theory]
        [InlineData("sensor-test", "cbSensorTest", "StartSensorTestAsync")]
        [InlineData("relais-test", "cbRelaisTest", "StartRelaisTestAsync")]
        [InlineData("automatic-download", "cbExpansionTest", "StartAutomaticDownloadAsync")]
        public void OptionalTest_RunsOnlyWhenTicked(string step, string box, string start)
        {
            using (var f = new MainJobsFixture())
            {
                Prepare(f);
                string serialNumber = "AIP00003" + step.Length;
                Func<Task> run = () =>
                {
                    f.SetText("txtSerialNumberAutomaticDownload", serialNumber);
                    return f.Call<Task>(start, serialNumber);
                };

                f.Await(run());
                Assert.Equal(ActionStatus.Failed, StatusData.Statuses[serialNumber][step]);
                Assert.False(StatusData.StartTimes[serialNumber].ContainsKey(step));

                f.Get<CheckBox>(box).Checked = true;
                f.Await(run());
                Assert.True(StatusData.StartTimes[serialNumber].ContainsKey(step), string.Join(" | ", f.Messages));
            }
        }

        [Fact]
        public void SdoLicence_GoesWithItsChecksumIntoTheFirstFreePair()
        {
            using (var f = new MainJobsFixture())
            {
                f.Prepare();
                var udp = f.Get<Mk5UdpSender>("udpSender");
                for (byte sub = 1; sub <= 4; sub++) f.Await(udp.WriteSubIndexAsync(0x3200, sub, 0)); // two free pairs

                f.Await(f.Form.DownloadLicenseSDOAsync(new SdoLicenceModelBase { LicenceString = "0A0B0C0D", MacAddressString = "00:12:34:56:78:9A" }));
                Assert.Contains(f.Messages, m => m.Contains("does not contain a checksum"));
                foreach (var (licence, checksum) in new[] { ("01020304", "A1B2C3D4"), ("05060708", "E5F6A7B8") })
                    f.Await(f.Form.DownloadLicenseSDOAsync(new SdoLicenceModelBase { LicenceString = licence, CheckSumString = checksum, MacAddressString = "00:12:34:56:78:9A" }));

                var held = Enumerable.Range(1, 4).Select(sub => f.Await(udp.ReadSubIndexAsync(0x3200, (byte)sub)).Records[0].UInt32Data);
                Assert.Equal(new uint[] { 0x01020304, 0xA1B2C3D4, 0x05060708, 0xE5F6A7B8 }, held);
            }
        }

        [Theory]
        [InlineData(true, true, "tpConfiguration tabAutomatic", "tabLicence tabPageFile tabDownloadValues tabUpgrade tabUpload tabOptions tabTools")]
        [InlineData(true, false, "tabAutomatic", "tpConfiguration tabLicence tabUpload")]
        [InlineData(false, false, "tpConfiguration tabLicence tabPageFile tabDownloadValues tabUpgrade tabUpload tabOptions tabTools", "tabAutomatic")]
        public void TabSets_OfPdpAndSpeci5(bool pdp, bool manualDownload, string kept, string removed)
        {
            using (var f = new MainJobsFixture { Args = pdp ? new[] { "/pdp" } : new string[0] })
            {
                var settings = f.Get<SettingsHandler>("settingsHandler");
                settings.ExtraSettings.AllowManualDownload = manualDownload;
                settings.SaveSettings();

                var gone = new List<string>();
                foreach (string tabs in new[] { "tabControlMain", "tabDownload" })
                    f.Get<TabControl>(tabs).ControlRemoved += (s, e) => gone.Add(e.Control.Name);

                f.Call("Init"); // the start, up to its licence check, which refuses and closes the form

                Assert.All(kept.Split(' '), tab => Assert.DoesNotContain(tab, gone));
                Assert.All(removed.Split(' '), tab => Assert.Contains(tab, gone));
            }
        }
    }
}
