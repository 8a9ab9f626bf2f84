using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Mk5LibCom.COP;
using NPOI.XSSF.UserModel;
using obritia.be.Mk5LibCom;
using obritia.be.Mk5msg;
using telvedor;
using telvedor.Ixnera;
using Telvedor.Tests.Controller;
using Telvedor.Tests.Model;
using Telvedor.Tests.Storage;
using Xunit;

namespace Telvedor.Tests.Comm
{
    /// <summary>The communication jobs against the controller stand-in on 127.0.0.2.</summary>
    [Collection("Controller")]
    public class ControllerCommTests
    {
        private readonly ControllerFixture controller;

        public ControllerCommTests(ControllerFixture controller) => this.controller = controller;

        [Fact]
        public async Task ObjectDictionaryRead_Of150Entries_IsSplitAndMergedOverUdp()
        {
            uint[] values = Enumerable.Range(1, 150).Select(i => (uint)(i * 1000)).ToArray();
            Assert.True(Mk5FtpSender.SendOdToController(controller.MemoryMap, ControllerFixture.Od(0x2100, values)));
            Mk5FtpSender.SendReset();
            var udpSender = new Mk5UdpSender { ControllerIP = ControllerFixture.ControllerIp, NetworkCardIP = ControllerFixture.CardIp };
            var question = new Mk5UdpMessage();
            question.SetDataHeader(ePsiFunc.Question, udpSender.SequenceNumber++, eACFunc.read, 0, 150);
            for (int sub = 1; sub <= 150; sub++)
            {
                question.Add(0x2100, (byte)sub);
            }

            Mk5UdpMessage answer = await udpSender.SendReceiveDataAsync(question);

            Assert.Equal(values, answer.Records.Select(r => r.UInt32Data));
        }

        [Fact]
        public void CopVersion_IsComparedWithTheLatestOneOfItsPanel()
        {
            COPUpdate Check(string copVersion)
            {
                File.WriteAllText(Path.Combine(controller.Flash, "version.dat"), "OS: test\nPSI_COP: " + copVersion + "\n");
                return COPVersion.COPVersionUpdatedRequired(null, ControllerFixture.ControllerIp, ControllerFixture.CardIp).update;
            }

            COPVersion.ReloadSettings();

            Assert.Equal(COPUpdate.Required, Check("21113.1.5.9"));
            Assert.Equal(COPUpdate.NotRequired, Check("21113.1.6.0"));
            Assert.Equal(COPUpdate.Fault, Check("12345.1.0.0"));
        }

        [Fact]
        public void CrcSector_IsValidOnlyWithTheApplicationSignature()
        {
            var map = new ClsMemoryMap("1900524501", null) { Name = "Crc", Sectors = 6, SectorSize = 4 };
            map.LayOut[0].Blocktype = eSectorBlockType.page_0;
            map.LayOut.Add(new ClsSectorBlock(5, map, null) { Blocktype = eSectorBlockType.iec_crc, ReadWriteAccess = ClsSectorBlock.eReadWriteAccess.Write });
            File.WriteAllBytes(Path.Combine(controller.Flash, "SECT0005.dat"), Enumerable.Repeat((byte)0xFF, 4096).ToArray());
            byte[] crc = new byte[] { 0xB1, 0x1A, 0x90, 0x00, 1, 2, 3, 4 }.Concat(System.Text.Encoding.ASCII.GetBytes("Application\0")).Concat(new byte[100]).ToArray();

            Mk5FtpSender.WriteStreamToSectorBlock(new MemoryStream(crc), map, eSectorBlockType.iec_crc);
            bool valid = Mk5FtpSender.IsCRCSectorValid(map);
            crc[12] = (byte)'X';
            Mk5FtpSender.WriteStreamToSectorBlock(new MemoryStream(crc), map, eSectorBlockType.iec_crc);

            Assert.True(valid);
            Assert.False(Mk5FtpSender.IsCRCSectorValid(map));
        }
    }

    public class ControllerReportTests : IClassFixture<ModelFixture>
    {
        private readonly ModelFixture model;

        public ControllerReportTests(ModelFixture model) => this.model = model;

        [Fact]
        public void ControllerReport_IsWrittenToExcel()
        {
            using var temp = new TempFolder();
            var source = new aClsMk5Source(model.App, model.Settings, "Controller", eControllerType.Mk5, eFamilyType.Unknown, telvedor.sql.eTextType.Mk5);
            var passport = new Mk5Passport { Serialnumber = "AIP777", Appnumber = model.App.FileName, DbFileName = "test.ds5", DownloadProgram = "Tests" };
            passport.AddLog(new Mk5PassportLog { Program = ePasspProgram.Speci5, ProgramVersion = "1.0", Comment = "[DL] N" });

            ClsFamReport.CreateReport(source, passport, model.Dc5, model.Tc5, temp.File("report.xlsx"));

            using (var workbook = new XSSFWorkbook(temp.File("report.xlsx")))
            {
                Assert.Contains("SerialNumber = AIP777", workbook.GetSheet("Report info").GetRow(2).GetCell(1).StringCellValue);
                Assert.Equal("Quick Download [novice]", workbook.GetSheet("Controller History").GetRow(2).GetCell(2).StringCellValue);
                Assert.NotNull(workbook.GetSheet("General Settings"));
            }
        }
    }
}
