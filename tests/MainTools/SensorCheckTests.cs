using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Main;
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Ixnera;
using telvedor.sql;
using Xunit;

namespace Telvedor.Tests.MainTools
{
    /// <summary>The sensor test's start, on the controller stand-in reached through a card of a network namespace.</summary>
    [Collection("MainJobs")]
    public class SensorCheckTests
    {
        private const ushort AnalogInputs = 12290;

        /// <summary>Input 1 reads within its test range (connected), input 2 outside it; then input 1 is disconnected too.</summary>
        [Fact, Trait("Network", "namespace")]
        public void AnalogSensorCheck_ListsTheConnectedInputs_UntilNoneReadsInRange()
        {
            NetworkNamespace.WithForm(f =>
            {
                var passport = new Mk5Passport { Memorymapcode = f.MemoryMap.Code, Serialnumber = "AIP000001", DbFileName = "", DownloadProgram = "", Data_Core = "", Text_Core = "", FreeCSIs = new List<ClsFreeCSI>(),
                    TestIOs = Enumerable.Range(1, 2).Select(i => new ClsTestInput { Type = eTestInputType.Analog, RTSubIndex = (byte)i, MPL = (ushort)(100 + i), Unit = "bar", TestMinimum = 100, TestMaximum = 1000 }).ToList() };
                Assert.True(Mk5FtpSender.WriteStreamToSectorBlock(passport.ToStream(), f.MemoryMap, eSectorBlockType.passport) > 0);
                Assert.True(Mk5FtpSender.WriteStreamToSectorBlock(new MemoryStream(new byte[] { 0xFF, 0xFF }), f.MemoryMap, eSectorBlockType.od2000) > 0);
                f.Device.Reset(); // restarted with a settings sector: operative
                var udp = f.Get<Mk5UdpSender>("udpSender");
                f.Await(udp.WriteSubIndexAsync(AnalogInputs, 1, 500u << 16)); // the value is the upper word
                f.Await(udp.WriteSubIndexAsync(AnalogInputs, 2, 2000u << 16));
                var listed = new List<string>();
                var shown = new List<string>();
                var answerDefault = f.Answer;
                f.Answer = dialog =>
                {
                    shown.Add(dialog.GetType().Name);
                    if (dialog is FrmAnalogSensorCheck && listed.Count == 0 && dialog.Controls.OfType<ListBox>().Single().Items.Count > 0)
                    {
                        listed.AddRange(dialog.Controls.OfType<ListBox>().Single().Items.Cast<string>());
                        _ = udp.WriteSubIndexAsync(AnalogInputs, 1, 2000u << 16); // input 1 disconnected
                    }
                    return dialog is FrmSensorTest ? DialogResult.Abort : answerDefault(dialog);
                };

                f.Await(f.Form.StartSensorTestAsync("AIP000001"));

                Assert.Equal(new[] { "[101] ### Error: Unknown ### (500 bar)" }, listed);
                Assert.Contains(nameof(FrmSensorTest), shown); // the check passed, the sensor test went on
            }, s => s.SensorTest = s.AI_DisconnectedCheck = true);
        }
    }
}
