using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Mk5LibCom;
using obritia.be.Mk5LibCom;
using telvedor.Ixnera;
using telvedor.sql;
using Xunit;

namespace Telvedor.Tests.Controller
{
    /// <summary>The jobs that end at a controller, against the controller stand-in.</summary>
    [Collection("Controller")]
    public class ControllerTests
    {
        private readonly ControllerFixture controller;

        public ControllerTests(ControllerFixture controller) => this.controller = controller;

        private byte[] DownloadPassport(string serialNumber)
        {
            byte[] passport = new Mk5Passport
            {
                Serialnumber = serialNumber, Memorymapcode = controller.MemoryMap.Code, DbFileName = "test.ds5", DownloadProgram = "Tests",
                Data_Core = "", Text_Core = "", FreeCSIs = new List<ClsFreeCSI>()
            }.ToStream().ToArray();
            Mk5FtpSender.WriteStreamToSectorBlock(new MemoryStream(passport), controller.MemoryMap, eSectorBlockType.passport);
            return passport;
        }

        private void DownloadSettings(ushort index, params uint[] values)
        {
            Assert.True(Mk5FtpSender.SendOdToController(controller.MemoryMap, ControllerFixture.Od(index, values)));
        }

        [Fact]
        public void PassportRead_ComesFromThePassportSectorOnTheController()
        {
            byte[] downloaded = DownloadPassport("AIP123456");

            Mk5Passport passport = Mk5FtpSender.GetPassport(null);

            Assert.Equal(downloaded, File.ReadAllBytes(Path.Combine(controller.Flash, "SECT0003.dat")).Take(downloaded.Length));
            Assert.Equal("AIP123456", passport.Serialnumber);
            Assert.Equal(controller.MemoryMap.Code, passport.Memorymapcode);
        }

        [Fact]
        public void BlocksReadThroughTheUploadForm_DownloadedBack_LeaveTheSameSectors()
        {
            DownloadPassport("AIP654321");
            DownloadSettings(0x2001, 11, 22, 33);
            var before = Directory.GetFiles(controller.Flash).ToDictionary(Path.GetFileName, File.ReadAllBytes);
            var cores = new ClsCores(new ClsDc5(new UcListings(), "test", false), null);
            cores.Dc5.MemoryMaps.Add(controller.MemoryMap);
            Assert.NotNull(Mk5FtpSender.GetPassport(null)); // else the form's message box would wait for a user

            // the user closes the upload form once it shows Close
            var user = new Timer { Interval = 100 };
            user.Tick += (sender, e) =>
            {
                var close = Application.OpenForms.OfType<FrmUpload>().SelectMany(f => f.Controls.Find("btnAbortClose", true)).OfType<Button>().FirstOrDefault();
                if (close?.Text == "Close")
                {
                    user.Stop();
                    close.PerformClick();
                }
            };
            user.Start();

            downloadBlocks blocks = FrmUpload.GetDownloadblocksFromMemoryMapLayout(cores, true, true, true, true, true);
            Mk5FtpSender.WriteStreamToSectorBlock(blocks.block[sectorTypes.od2000].stream, controller.MemoryMap, eSectorBlockType.od2000);
            Mk5FtpSender.WriteStreamToSectorBlock(blocks.block[sectorTypes.passport].stream, controller.MemoryMap, eSectorBlockType.passport);

            Assert.Equal("AIP654321", blocks.passport.Serialnumber);
            var after = Directory.GetFiles(controller.Flash).ToDictionary(Path.GetFileName, File.ReadAllBytes);
            Assert.Equal(before.Keys.OrderBy(k => k), after.Keys.OrderBy(k => k));
            Assert.All(before, file => Assert.Equal(file.Value, after[file.Key]));
        }

        [Fact]
        public async Task ObjectDictionaryWrite_IsReadBack_OverTheDownloadedSettings()
        {
            DownloadSettings(0x2002, 5, 6);
            Mk5FtpSender.SendReset();
            var udpSender = new Mk5UdpSender { ControllerIP = ControllerFixture.ControllerIp, NetworkCardIP = ControllerFixture.CardIp };

            uint downloaded = (await udpSender.ReadSubIndexAsync(0x2002, 2)).Records[0].UInt32Data;
            bool written = await udpSender.WriteSubIndexAsync(0x2002, 2, 77);
            var readBack = await udpSender.ReadSubIndexAsync(0x2002, 2);

            Assert.Equal(6u, downloaded);
            Assert.True(written);
            Assert.Equal(77u, readBack.Records[0].UInt32Data);
        }
    }
}
