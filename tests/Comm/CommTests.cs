using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Mk5LibCom.Controller_Data;
using Mk5LibCom.Protocols.Modbus;
using obritia.be.Mk5LibCom;
using obritia.be.Mk5msg;
using telvedor;
using telvedor.Ixnera;
using telvedor.sql;
using Telvedor.Tests.Storage;
using Xunit;
using ClsMplOti = telvedor.aClsMk5Source.ClsResMem.ClsMplOti;

namespace Telvedor.Tests.Comm
{
    public class PassportAndCs5Tests
    {
        private static Mk5Passport NewPassport()
        {
            var passport = new Mk5Passport
            {
                Modelname = "GA30", Generation = "2", Serialnumber = "AIP123456", Memorymapcode = "1900524500",
                Osnumber = "OS12", Appnumber = "AS34", Webappnumber = "WS56", DbFileName = @"db\test.ds5",
                DownloadDate = new DateTime(2024, 5, 6, 7, 8, 9), DownloadProgram = "Tests 1.0", Data_Core = "Version 12",
                Text_Core = "Version 5.3 (today)", BrandName = "no brand", ControllerType = eControllerType.Mk5s,
                FreeCSIs = new List<ClsFreeCSI> { new ClsFreeCSI(7, eADType.Digital, "Door") },
            };
            passport.AddLanguage("EN");
            passport.FFvDic["F1"] = "V2";
            passport.MplOtiTextTypeMap["PRES"] = new List<ClsMplOti> { new ClsMplOti(3, 4) };
            passport.AddLog(new Mk5PassportLog { Program = ePasspProgram.Speci5, ProgramVersion = "1.0", Comment = "[UL] test" });
            return passport;
        }

        [Fact]
        public void Cs5File_SavedAndReadBack_HoldsPassportBlocksAndComment()
        {
            using var temp = new TempFolder();
            var blocks = new downloadBlocks { HW_id = "MK5G", requiredHW = new List<byte> { 1, 11 }, CanBeDownloaded = false, passport = NewPassport() };
            downloadSectorObj od = blocks.block[eSectorBlockType.od2000];
            od.stream = new MemoryStream(new byte[] { 1, 2, 3, 4 });
            od.sector = 1;
            od.maxNumberBlocks = 2;
            od.toDownload = true;

            blocks.SaveToFile(temp.File("backup.cs5"), "Backup of AIP123456");
            downloadBlocks read = downloadBlocks.FromFile(temp.File("backup.cs5"), out string comment);

            Assert.Equal("Backup of AIP123456", comment);
            Assert.Equal("MK5G", read.HW_id);
            Assert.Equal(new byte[] { 1, 11 }, read.requiredHW);
            Assert.False(read.CanBeDownloaded);
            Assert.Equal(blocks.passport.ToStream().ToArray(), read.passport.ToStream().ToArray());
            downloadSectorObj readOd = read.block[sectorTypes.od2000];
            Assert.Equal((sectorTypes.od2000, 1, 2, true), (readOd.sectortype, readOd.sector, readOd.maxNumberBlocks, readOd.toDownload));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, ((MemoryStream)readOd.stream).ToArray());
            Assert.Null(read.block[sectorTypes.os].stream);
        }

        [Fact]
        public void Cs5File_ThatHoldsNoBlocks_GivesNullAndTheError()
        {
            using var temp = new TempFolder();
            File.WriteAllText(temp.File("text.cs5"), "not a controller file");

            Assert.Null(downloadBlocks.FromFile(temp.File("text.cs5"), out string error));
            Assert.False(string.IsNullOrEmpty(error));
        }

        [Fact]
        public void Passport_ReadFromItsBytes_WritesTheSameBytes()
        {
            byte[] bytes = NewPassport().ToStream().ToArray();

            var passport = new Mk5Passport();
            passport.FromStream(new MemoryStream(bytes));

            Assert.Equal(65536, bytes.Length);
            Assert.Equal(("AIP123456", "GA30", eControllerType.Mk5s, "no brand"), (passport.Serialnumber, passport.Modelname, passport.ControllerType, passport.BrandName));
            Assert.Equal("[UL] test", passport.Log.Single().Comment);
            Assert.Equal(bytes, passport.ToStream().ToArray());
        }

        [Fact]
        public void PassportFields_CoreVersionsAreParsedAndAFreshPassportIsAnMk5()
        {
            var passport = new Mk5Passport { Text_Core = "Version 5.3 (today)", Data_Core = "Version 12" };
            Assert.Equal((5, 3, 12), (passport.GetTc5Edition(), passport.GetTc5Revision(), passport.GetDc5Edition()));

            passport = new Mk5Passport { Text_Core = "Version 5.3", Data_Core = "V12" };
            Assert.Equal((5, -1, -1), (passport.GetTc5Edition(), passport.GetTc5Revision(), passport.GetDc5Edition()));

            Assert.Equal(eControllerType.Mk5, passport.ControllerType);
            Assert.True(passport.IsMk5);
        }

        [Fact]
        public void Passport_ServiceCheck_FindsNoLicenceAndRefuses()
        {
            Assert.False(NewPassport().CanBeServiced(eCheckLocation.Modi5Connect));
            Assert.False(ClsBootSeq.EnterBoot(true));
        }

        [Fact]
        public void SerialNumberCheck_AllowsPrintableAsciiWithinTheLengths()
        {
            var checker = new SerialNumberRegexChecker(4, 10);

            Assert.True(checker.IsMatch("AIP 1234"));
            Assert.False(checker.IsMatch("AIP"));
            Assert.False(checker.IsMatch("AIP12345678"));
            Assert.False(checker.IsMatch("AIP/1234"));
            Assert.False(checker.IsMatch("AIPé1234"));
        }
    }

    public class UdpMessageTests
    {
        [Fact]
        public void QuestionOf250Records_IsSentIn100_100_50_AndTheAnswersAreMerged()
        {
            var question = new Mk5UdpMessage();
            question.SetDataHeader(ePsiFunc.Question, 7, eACFunc.read, 0, 250);
            for (int i = 1; i <= 250; i++)
            {
                question.Add((ushort)(0x2000 + i / 200), (byte)i, 0, 0, 0, 0, (byte)i);
            }

            List<byte[]> frames = question.SplitInStreamsOf100Queries().ToList();
            List<Mk5UdpMessage> answers = frames.Select(frame =>
            {
                var answer = new Mk5UdpMessage();
                answer.mStream.Write(frame, 0, frame.Length);
                answer.ReadData();
                return answer;
            }).ToList();
            Mk5UdpMessage merged = answers.MergeMessages();

            Assert.Equal(new ushort[] { 100, 100, 50 }, answers.Select(a => a.wNrRecords));
            Assert.Equal(250, merged.wNrRecords);
            Assert.Equal(Enumerable.Range(1, 250).Select(i => (uint)(byte)i), merged.Records.Select(r => r.UInt32Data));
            Assert.Equal(0x2001, merged.Records[249].wIndex);
        }
    }

    public class ServiceLogSectorTests
    {
        [Fact]
        public void Records_LongerThanTheirFields_AreReadAtEachSampleLength()
        {
            var sector = new byte[256 + 2 * 128];
            sector[0] = sector[1] = 0xA5;
            BitConverter.GetBytes(128).CopyTo(sector, 10);
            BitConverter.GetBytes(3).CopyTo(sector, 14);
            for (int i = 0; i < 2; i++)
            {
                int address = 256 + i * 128;
                sector[address] = 0xA5;
                BitConverter.GetBytes(3600 * (i + 1)).CopyTo(sector, address + 9);
            }

            var log = new ServiceLogSector(new MemoryStream(sector));

            Assert.Equal(new[] { 256, 384 }, log.Samples.Select(s => s.Address));
            Assert.Equal(new[] { 3600, 7200 }, log.Samples.Select(s => s.RunningHours));
            Assert.All(log.Samples, s => Assert.StartsWith(ServiceLogSector.To4Hex(s.Address) + "\t0000:\t| A5 ", s.Bytes));
        }
    }

    public class ModbusTests
    {
        /// <summary>A serial port that hands over the bytes a test queued and keeps what is written.</summary>
        private class SerialPortStandIn : ISerialPortHandler
        {
            public readonly Queue<byte[]> ToRead = new Queue<byte[]>();
            public readonly TaskCompletionSource<byte[]> Written = new TaskCompletionSource<byte[]>();
            public bool IsConnected => true;
            public bool IsEnabled => true;
            public bool IsOpen { get; private set; }
            public string PortName => "STANDIN";
            public ISerialPortSettings SerialPortSettings { get; set; }
            public void OpenPort() => IsOpen = true;
            public void ClosePort() => IsOpen = false;
            public Task<MemoryStream> ReadAsync(CancellationToken cancellationToken) => ReadAsync(8, cancellationToken);

            public async Task<MemoryStream> ReadAsync(int chunkSize, CancellationToken cancellationToken)
            {
                await Task.Delay(10);
                lock (ToRead)
                {
                    return new MemoryStream(ToRead.Count > 0 ? ToRead.Dequeue() : new byte[0]);
                }
            }

            public Task WriteAsync(byte[] bytesToWrite, CancellationToken cancellationToken)
            {
                Written.TrySetResult(bytesToWrite);
                return Task.CompletedTask;
            }
        }

        private static byte[] Frame(params byte[] message)
        {
            ushort crc = Checksum.CalculateCrc16(message);
            return message.Concat(new[] { (byte)(crc >> 8), (byte)crc }).ToArray();
        }

        [Fact]
        public void Crc16_OfAReadRequest_IsTheModbusCrcLowByteFirst()
        {
            Assert.Equal(0xC5CD, Checksum.CalculateCrc16(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x0A }));
        }

        [Fact]
        public async Task ReadRequest_IsAnsweredWithTheDeviceRegisters_ACorruptOneIsIgnored()
        {
            var port = new SerialPortStandIn();
            var device = new ModbusDevice(5);
            device.AddRegister(new Int16ModbusRegister(0x10, defaultValue: -2));
            device.AddRegister(new Int32ModbusRegister(0x11, defaultValue: 0x01020304));
            var handler = new ModbusHandler(port);
            handler.SubscribeDevice(device);
            byte[] corrupt = Frame(5, 3, 0x00, 0x10, 0x00, 0x03);
            corrupt[7] ^= 0xFF;
            port.ToRead.Enqueue(corrupt.Concat(Frame(5, 3, 0x00, 0x10, 0x00, 0x03)).ToArray());

            handler.StartCommunication();
            Task finished = await Task.WhenAny(port.Written.Task, Task.Delay(5000));
            handler.StopCommunication();

            Assert.Same(port.Written.Task, finished);
            Assert.Equal(Frame(5, 3, 6, 0xFF, 0xFE, 0x01, 0x02, 0x03, 0x04), port.Written.Task.Result);
        }

        [Fact]
        public async Task ReadRequest_ForARegisterTheDeviceLacks_IsAnsweredWithAnIllegalAddressException()
        {
            var port = new SerialPortStandIn();
            var device = new ModbusDevice(5);
            device.AddRegister(new Int16ModbusRegister(0x10, defaultValue: -2));
            var handler = new ModbusHandler(port);
            handler.SubscribeDevice(device);
            port.ToRead.Enqueue(Frame(5, 3, 0x00, 0x20, 0x00, 0x01));

            handler.StartCommunication();
            Task finished = await Task.WhenAny(port.Written.Task, Task.Delay(5000));
            handler.StopCommunication();

            Assert.Same(port.Written.Task, finished);
            Assert.Equal(Frame(5, 0x83, 2), port.Written.Task.Result);
        }
    }
}
