using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Main;
using obritia.be.Mk5LibCom;
using ServiceStandIns;
using telvedor.Ixnera;
using Telvedor.Tests.MainTools;
using Xunit;

namespace Telvedor.Tests.MainJobs
{
    /// <summary>The download jobs of the Download and File tabs, behind the licence check.</summary>
    [Collection("MainJobs")]
    public class DownloadTests
    {
        /// <summary>A product definition as the file server and the service-connect service hold it.</summary>
        public const string ProductDefinition =
            "<Elektronikon><Product><ProductDefinition><Feature F=\"MODEL\" FV=\"GA30\" />{0}</ProductDefinition>" +
            "<ElektronikonDefinition><Generation Value=\"1\" /><ElekLang1 Value=\"EN\" /><ElekLang2 Value=\"DE\" /><ElekLang3 Value=\"EN\" /></ElektronikonDefinition></Product></Elektronikon>";

        /// <summary>The settings the controller stand-in holds: its OD2000 sector after the device's 8-byte header.</summary>
        public static byte[] Settings(MainJobsFixture f, int length) =>
            File.ReadAllBytes(Path.Combine(f.Device.Folder, $"SECT{f.MemoryMap.GetSectorBlock(eSectorBlockType.od2000).StartPos:D4}.dat")).Skip(8).Take(length).ToArray();

        [Fact]
        public void ManualConfiguration_GoesToACs5FileAndToTheController()
        {
            using (var f = new MainJobsFixture())
            {
                f.Prepare();
                f.SetText("txtSerialNumberManualDownload", "AIP000001");

                f.FileToPick = f.Temp.File("manual.cs5");
                f.Call("btnDownloadToFile_Click", null, null);
                downloadBlocks fromFile = downloadBlocks.FromFile(f.Temp.File("manual.cs5"), out _);
                Assert.Equal(("GA30", "1", "AIP000001", MainJobsFixture.HardwareId), (fromFile.passport.Modelname, fromFile.passport.Generation, fromFile.passport.Serialnumber, fromFile.HW_id));

                Assert.True(f.Await(f.Call<Task<bool>>("DoDownloadAsync", false, true)), string.Join(" | ", f.Messages));
                Mk5Passport passport = Mk5FtpSender.GetPassport(f.Tc5);
                Assert.Equal(("GA30", "AIP000001"), (passport.Modelname, passport.Serialnumber));
                byte[] settings = ((MemoryStream)fromFile.block[sectorTypes.od2000].stream).ToArray();
                Assert.Equal(settings, Settings(f, settings.Length));
            }
        }

        [Fact]
        public void Cs5File_FromTheFileTab_GoesToTheController()
        {
            using (var f = new MainJobsFixture())
            {
                f.Prepare();
                string cs5 = f.Cs5("AIP000002");

                // what the File tab's download does once the passport may be serviced
                f.Set("DlBlocksFromFile", downloadBlocks.FromFile(cs5, out _));
                Assert.True(f.Await(f.Call<Task<bool>>("OpenFrmDownloadAsync", f.Get("DlBlocksFromFile"), false)), string.Join(" | ", f.Messages));

                Assert.Equal("AIP000002", Mk5FtpSender.GetPassport(f.Tc5).Serialnumber);
            }
        }

        [Fact]
        public void AutomaticDownload_TakesTheProductDefinitionOfTheSerialNumberFromTheFileServer()
        {
            using (var f = new MainJobsFixture())
            {
                f.Prepare(settings => settings.RetrieveProductDef = "File Server");
                File.WriteAllText(f.Temp.File("AIP000003.xml"), string.Format(ProductDefinition, ""));

                f.SetText("txtSerialNumberAutomaticDownload", "AIP000003");
                f.Await(f.Form.StartAutomaticDownloadAsync("AIP000003"));

                Assert.Equal(ActionStatus.Success, StatusData.Statuses["AIP000003"]["automatic-download"]);
                Mk5Passport passport = Mk5FtpSender.GetPassport(f.Tc5);
                Assert.Equal(("GA30", "1", "AIP000003"), (passport.Modelname, passport.Generation, passport.Serialnumber));
            }
        }

        [Fact]
        public void AutomaticDownload_FailsWhenTheFileServersProductDefinitionCannotBeRead()
        {
            using (var f = new MainJobsFixture())
            {
                f.Prepare(settings => settings.RetrieveProductDef = "File Server");
                File.WriteAllText(f.Temp.File("AIP000005.xml"), "not xml");

                f.SetText("txtSerialNumberAutomaticDownload", "AIP000005");
                f.Await(f.Form.StartAutomaticDownloadAsync("AIP000005"));

                Assert.Equal(ActionStatus.Failed, StatusData.Statuses["AIP000005"]["automatic-download"]);
            }
        }

        [Fact, Trait("Network", "namespace")]
        public void PnvDownload_TurnsTheProductInIntoAProductOutThatIsPosted()
        {
            // the licence step finds the controller on the card, so the test runs with one
            using (var receiver = new PnvReportReceiver())
            NetworkNamespace.Run(() =>
            {
                using (var f = new MainJobsFixture())
                {
                    f.Prepare(settings =>
                    {
                        settings.CardName = NetworkNamespace.Card;
                        settings.DoPnvDownload = true;
                        settings.PnvSerialNumberRegex = "3001974";
                        settings.PnvMaterialDescriptionRegex = "1837002102";
                        settings.PnvOutputFolder = Directory.CreateDirectory(f.Temp.File("out")).FullName;
                    });
                    File.WriteAllText(f.Temp.File("in 3001974-000004.xml"),
                        "<product><name>GA30</name><version>1</version><serialnumber>3001974-000004</serialnumber><materialdescription>1837002102 GA30 kit</materialdescription>" +
                        "<components><component><name>ACPLC2</name><sn>SRS0001</sn><ac>P0123456789</ac></component></components></product>");
                    f.SetText("txtSerialNumberManualDownload", "3001974-000004");

                    var (success, message) = f.Await(f.Call<Task<(bool, string)>>("StartDownloadAsync", false, false, "3001974-000004"));

                    Assert.True(success, message + " | " + string.Join(" | ", f.Messages));
                    var productOut = (ProductOut)new XmlSerializer(typeof(ProductOut)).Deserialize(new StringReader(File.ReadAllText(Path.Combine(f.Temp.File("out"), "3001974-000004.xml"))));
                    Assert.Equal(("3001974-000004", "1837002102"), (productOut.SerialNumber, productOut.ItemNumber));
                    Assert.Equal(new[] { "SRS0001", "test.ds5" }, productOut.Components.Select(c => c.SerialNumber ?? c.ItemNumber));
                    Assert.Equal("GA30", productOut.Components[1].Properties.Single(p => p.name == ProductOutItemPropertyName.Model).Value);
                    f.Await(Task.Run(() => { while (receiver.Requests.Count == 0) System.Threading.Thread.Sleep(50); }));
                    Assert.Contains("<SerialNumber>3001974-000004</SerialNumber>", receiver.Requests.Single().Body);
                }
            });
        }
    }
}
