using System.Configuration;
using System.IO;
using System.Linq;
using Main;
using obritia.be.Mk5LibCom;
using ServiceStandIns;
using telvedor;
using telvedor.Ixnera;
using telvedor.sql;
using Telvedor.Tests.Storage;
using Xunit;

namespace Telvedor.Tests.MainJobs
{
    /// <summary>
    /// The automatic download on the product definitions of the service-connect service, and the
    /// VSD licence of the licence service, played by their stand-ins.
    /// </summary>
    [Collection("MainJobs")]
    public class ServiceTests
    {
        private const string ServiceConnect = "http://127.0.0.1:50100/", Licences = "http://127.0.0.1:50101";

        /// <summary>The automatic download of a serial number whose product definition (held by the service) has the features given.</summary>
        private static void Download(string products, string serialNumber, string features, System.Action<MainJobsFixture> check)
        {
            File.WriteAllText(Path.Combine(products, serialNumber + ".xml"), string.Format(DownloadTests.ProductDefinition, features));
            using (var f = new MainJobsFixture())
            {
                f.Prepare(settings =>
                {
                    settings.RetrieveProductDef = "Service Connect";
                    settings.ServiceConnectLink = ServiceConnect + "ScElektronikonDataWcf.svc?singleWsdl";
                });
                f.SetText("txtSerialNumberAutomaticDownload", serialNumber);

                f.Await(f.Form.StartAutomaticDownloadAsync(serialNumber));

                Assert.True(ActionStatus.Success == StatusData.Statuses[serialNumber]["automatic-download"], string.Join(" | ", f.Messages));
                Assert.Equal(("GA30", serialNumber), (Mk5FtpSender.GetPassport(f.Tc5).Modelname, Mk5FtpSender.GetPassport(f.Tc5).Serialnumber));
                check(f);
            }
        }

        [Fact]
        public void ProductDefinition_ComesFromServiceConnect_AndTheDownloadReportIsKeptThere()
        {
            using (var products = new TempFolder())
            using (var service = new ServiceConnectServer(ServiceConnect, products.Path))
            {
                Download(products.Path, "AIP000005", "", f => { });

                string report = service.Reports("AIP000005").Single();
                Assert.Contains("<ProductDwnl>", report);
                Assert.Contains("AIP000005", report);
                Assert.Contains("<Feature F=\"MODEL\" FV=\"GA30\" />", report);
            }
        }

        [Fact]
        public void PrepareDownload_OfANewSerialNumber_PostsTheCanModulesOfItsFamily()
        {
            using (var products = new TempFolder())
            using (var service = new ServiceConnectServer(ServiceConnect, products.Path))
            using (var f = new MainJobsFixture())
            {
                // the family gets two STC valves (CAN modules), each with a dataset of its settings
                f.Dc5.SdoDefs.Add(new ClsSdoDef(f.Dc5, "STC valve settings", "2958", eSdoType.Normal, "tester") { Released = true });
                f.App.Hardware.STCValveSettings = true;
                f.App.Hardware.Expansions.AddRange(new[] { eExpansions.STCValve, eExpansions.STCValve });
                ClsMk5Family family = f.Ds5.Families[0].CreateMk5Family(f.Dc5.Apps, new ClsAppSettings(new ClsCores(f.Dc5, f.Tc5), f.Ds5));
                family.Source.Hardware.Expansions.ForEach(valve => { valve.Activated = true; valve.Functions[0].AddDataset(f.Tc5.Texts(family.Source.TextType)); });
                f.Ds5.Families[0].Xml = new ClsFamilyLoader(family).Xml;
                File.WriteAllText(Path.Combine(products.Path, "AIP000007.xml"), string.Format(DownloadTests.ProductDefinition, ""));
                f.Prepare(extra => extra.ServiceConnectLink = ServiceConnect + "ScElektronikonDataWcf.svc?singleWsdl");
                f.SetText("txtSerialNumberManualDownload", "AIP000007");

                f.Call("btnGetFromServConnect_Click", null, System.EventArgs.Empty);
                f.Call("btnPrepareManualDownload_Click", null, System.EventArgs.Empty);

                Assert.Contains(f.Messages, m => m.Contains("Weblink data applied successfully."));
                string report = service.Reports("AIP000007").Single();
                foreach (string module in new[] { "1", "2" })
                    Assert.Contains("<CANModule><ModuleID>" + module + "</ModuleID><Type>STCValve</Type>", report);
            }
        }

        [Fact]
        public void LinkCheck_SaysConnected_ToTheService_AndNotToAClosedPort()
        {
            using (var products = new TempFolder())
            using (new ServiceConnectServer(ServiceConnect, products.Path))
            using (var f = new MainJobsFixture())
            {
                f.Prepare();
                foreach (string link in new[] { ServiceConnect, "http://127.0.0.1:50109/" })
                {
                    f.SetText("tbServiceConnectLink", link + "ScElektronikonDataWcf.svc?singleWsdl");
                    f.Call("button3_Click", null, System.EventArgs.Empty);
                }

                Assert.Contains(f.Messages, m => m.Contains("Connected successfully to " + ServiceConnect + "ScElektronikonDataWcf.svc?singleWsdl"));
                Assert.Contains(f.Messages, m => m.Contains("Cannot connect to http://127.0.0.1:50109/ScElektronikonDataWcf.svc?singleWsdl"));
            }
        }

        [Fact]
        public void VsdLicence_IsRefusedByTheLicenceService_AndTheDownloadSaysSo()
        {
            var settings = (SettingsBase)typeof(FrmApp).Assembly.GetType("Main.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["BaseUrlRelease"] = Licences;
            try
            {
                using (var products = new TempFolder())
                using (new ServiceConnectServer(ServiceConnect, products.Path))
                using (var licences = new LicenceServer(Licences + "/"))
                {
                    Download(products.Path, "AIP000006", "<Feature F=\"SPEEDCNTRL\" FV=\"VARSPEED\" />",
                        f => Assert.Contains(f.Messages, m => m.Contains("Failed to get license from DLP")));

                    var request = licences.Requests.Last();
                    Assert.StartsWith("/v1/License/CreateLicenseForPdp", request.Url);
                    Assert.Contains("\"unitSerialNumber\": \"AIP000006\"", request.Body);
                }
            }
            finally
            {
                settings["BaseUrlRelease"] = "";
            }
        }
    }
}
