using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Ixnera;
using Telvedor.Tests.Model;
using Telvedor.Tests.Modi5;
using Xunit;

namespace Telvedor.Tests.MainTools
{
    /// <summary>The Tools tab's remote control, on the controller stand-in reached through a card of a network namespace.</summary>
    [Collection("MainJobs")]
    public class RemoteControlTests
    {
        /// <summary>
        /// The application has the remote digital inputs (MPL 2101, 2102, 2103) on the master's
        /// first inputs and the remote load/unload link (24C2); the controller's settings hold them, load/unload off.
        /// </summary>
        [Fact, Trait("Network", "namespace")]
        public void LoadUnload_ChangedAndSent_IsInTheControllersSettings()
        {
            NetworkNamespace.WithForm(f =>
            {
                var onOff = new ClsListing("On/Off") { Version = 1, Released = true };
                onOff.Add(0, "Off", "");
                onOff.Add(1, "On", "");
                f.Dc5.Listings.Add(onOff);
                var digitalInput = new ClsSdoDef(f.Dc5, "Digital Input", "20B0", eSdoType.Normal, "tester") { Released = true };
                digitalInput.ParamInfos.Add(new ClsParamInfo(digitalInput, ClsSdo.MPLField, eParamType.MPL));
                digitalInput.ParamInfos.Add(new ClsParamInfo(digitalInput, "Status", eParamType.U8sl) { Listing = onOff });
                digitalInput.ParamInfos.Add(new ClsParamInfo(digitalInput, "Test Status", eParamType.U8));
                f.Dc5.SdoDefs.Add(digitalInput);
                var remote = new ClsSdoDef(f.Dc5, "Remote load/unload", "24C2", eSdoType.Normal, "tester") { Released = true };
                remote.ParamInfos.Add(new ClsParamInfo(remote, "Remote Load/Unload Digital Input", eParamType.MPLink));
                remote.ParamInfos.Add(new ClsParamInfo(remote, "", eParamType.Empty16));
                remote.VisualInfo.Add(new ClsVisInfoPar(0, remote) { UnitOrType = "DigIn" });
                f.Dc5.SdoDefs.Add(remote);
                var genSetting = new XmlDocument();
                genSetting.LoadXml("<Sdo SdoName=\"Remote load/unload\" NewName=\"Remote load/unload\" />");
                f.App.GenSettings.Add(new ClsAppDefGenSetting(genSetting.DocumentElement, f.Dc5));
                f.App.Hardware.DigiInputs = true;
                // the settings: GUID, the inputs (a word's fields laid out from its end: test status, status, MPL) and the link, unassigned
                byte[] od = ModelFixture.OdEntry(0x2614, new byte[16])
                    .Concat(new ushort[] { 2101, 2102, 2103 }.SelectMany((mpl, i) => ModelFixture.OdEntry((ushort)(0x20B0 + i), new byte[2].Concat(BitConverter.GetBytes(mpl)).ToArray())))
                    .Concat(ModelFixture.OdEntry(0x24C2, new byte[4])).Concat(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }).ToArray();
                Assert.True(Mk5FtpSender.WriteStreamToSectorBlock(downloadBlocks.FromFile(f.Cs5("AIP000001"), out _).passport.ToStream(), f.MemoryMap, eSectorBlockType.passport) > 0);
                Assert.True(Mk5FtpSender.WriteStreamToSectorBlock(new MemoryStream(od), f.MemoryMap, eSectorBlockType.od2000) > 0);

                f.Call("GetRemoteControl");
                Assert.Equal("Not Active", f.Get<Control>("tbRemContLoadUnload").Text);
                f.Call("btRemContLoadUnload_Click", null, EventArgs.Empty);
                f.Call("btRemContSendToController_Click", null, EventArgs.Empty);
                Modi5Fixture.Until(() => f.Messages.Any(m => m.StartsWith("Remote Control")));

                Assert.Contains("Remote control settings sent to the controller.", f.Messages.Last());
                f.Call("GetRemoteControl");
                Assert.Equal("Activated", f.Get<Control>("tbRemContLoadUnload").Text);
            });
        }
    }
}
