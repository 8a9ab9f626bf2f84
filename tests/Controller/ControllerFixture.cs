using System;
using System.IO;
using ControllerStandIn;
using obritia.be.Mk5LibCom;
using telvedor.Ixnera;
using Xunit;

namespace Telvedor.Tests.Controller
{
    /// <summary>
    /// The controller stand-in on 127.0.0.2 with a fresh flash folder, and the program's FTP
    /// settings pointed at it from the card address 127.0.0.1. The flash has four sectors of 64 KB:
    /// sector 0, the settings (OD2000) in sectors 1 and 2, and the passport in the last one.
    /// </summary>
    public sealed class ControllerFixture : IDisposable
    {
        public const string ControllerIp = "127.0.0.2", CardIp = "127.0.0.1";

        public ControllerFixture()
        {
            Flash = Path.Combine(Path.GetTempPath(), "flash_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Flash);
            // sector 0: device type and number of flash sectors, hardware ID "TESTHW"
            var sector0 = Od(0x1000, 0, (uint)MemoryMap.Sectors);
            sector0.indexes.Add(0x1008, Od(0x1008, 0x54534554, 0x00005748).indexes[0x1008]);
            File.WriteAllBytes(Path.Combine(Flash, ControllerDevice.Sector0File), sector0.GetStream().ToArray());
            Device = new ControllerDevice(Flash, ControllerIp);
            Mk5FtpSender.ControllerIPAddress = ControllerIp;
            Mk5FtpSender.NetworkCardIPAddress = CardIp;
            Mk5FtpSender.NoMessageBoxes = true;
        }

        public string Flash { get; }
        public ControllerDevice Device { get; }

        public ClsMemoryMap MemoryMap { get; } = CreateMemoryMap();

        /// <summary>Object dictionary entries of one index, subindex 1 first.</summary>
        public static Mk5FtpSender.SectorStruct Od(ushort index, params uint[] values)
        {
            var od = new Mk5FtpSender.SectorStruct();
            od.indexes.Add(index, new Mk5FtpSender.IxStruct());
            for (ushort sub = 1; sub <= values.Length; sub++)
            {
                od.indexes[index].subindexes.Add(sub, new Mk5FtpSender.SIStruct { parentIndex = index, subIndex = sub, data = BitConverter.GetBytes(values[sub - 1]) });
            }
            return od;
        }

        private static ClsMemoryMap CreateMemoryMap()
        {
            var map = new ClsMemoryMap("1900524500", null) { Name = "Test", Sectors = 4, SectorSize = 64 };
            map.LayOut[0].Blocktype = eSectorBlockType.page_0;
            map.LayOut.Add(new ClsSectorBlock(1, map, null) { Blocktype = eSectorBlockType.od2000, Sectors = 2 });
            map.LayOut.Add(new ClsSectorBlock(3, map, null) { Blocktype = eSectorBlockType.passport });
            return map;
        }

        public void Dispose()
        {
            Device.Dispose();
            Directory.Delete(Flash, true);
        }
    }

    [CollectionDefinition("Controller")]
    public class ControllerCollection : ICollectionFixture<ControllerFixture> { }
}
