// Stands in for the controller device, which these machines lack. Its flash is a folder: one file
// per sector (SECTnnnn.dat), sector 0 (FILE0x1000.psi), version.dat and whatever else is stored
// there. Its object dictionary is kept in memory, filled from sector 0 and the OD2000 sector at
// start and at each reset. It serves FTP (21), UDP (1800) and HTTP (80) on its own address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace ControllerStandIn
{
    public class ControllerDevice : IDisposable
    {
        public const string Sector0File = "FILE0x1000.psi";
        /// <summary>First bytes of the OD2000 sector, as the device stores them after a write.</summary>
        private static readonly byte[] OdHeader = { 0xFF, 0xAA, 0xFF, 0xAA, 0x12, 0x34, 0x56, 0x78 };
        private static readonly Regex SectorName = new Regex(@"^SECT(\d+)\.dat$", RegexOptions.IgnoreCase);

        internal const ushort StatusIndex = 0x3400;
        internal const byte SubStatus = 0x01, SubCommand = 0x02, SubTestState = 0x03, SubScreenCapture = 0x16, SubRetain = 0x1B;
        internal const byte Inoperative = 4, Operative = 7, PreOperative = 10, LoadODFailed = 12;

        internal readonly object Sync = new object();
        internal readonly Dictionary<(ushort index, byte sub), byte[]> Od = new Dictionary<(ushort, byte), byte[]>();
        /// <summary>Seconds between the device clock and this machine's local time.</summary>
        internal long ClockOffset;
        /// <summary>What the test web page was told (runintest, assemblytest, set_goldenboard_mode …).</summary>
        internal readonly Dictionary<string, string> TestSettings = new Dictionary<string, string>();

        private readonly FtpServer ftp;
        private readonly UdpServer udp;
        private readonly HttpServer http;

        public ControllerDevice(string flashFolder, string address = "127.0.0.2", bool discovery = false)
        {
            Folder = Path.GetFullPath(flashFolder);
            Directory.CreateDirectory(Folder);
            Address = IPAddress.Parse(address);
            Reset();
            ftp = new FtpServer(this);
            udp = new UdpServer(this, discovery);
            http = new HttpServer(this);
        }

        public string Folder { get; }
        public IPAddress Address { get; }

        /// <summary>Restarts the software: the dictionary is read again from flash and the main loop starts anew.</summary>
        public void Reset()
        {
            lock (Sync)
            {
                Od.Clear();
                bool loaded = LoadOd();
                Od[(StatusIndex, SubStatus)] = new byte[] { 0, loaded ? Operative : LoadODFailed, 0, 0 };
                // byte 0: relay test done (no relays here), byte 1: downloadable
                Od[(StatusIndex, SubTestState)] = new byte[] { 1, 1, 0, 0 };
                Od[(StatusIndex, SubRetain)] = new byte[4];
            }
        }

        /// <summary>The entries of sector 0 and of the OD2000 sector; false when there is no OD2000 sector.</summary>
        private bool LoadOd()
        {
            byte[] sector0 = ReadFile(Sector0File);
            if (sector0 != null)
            {
                LoadRecords(sector0, 0, 0x0000, 0xFFFE);
            }
            foreach (string file in Directory.GetFiles(Folder).Where(f => SectorName.IsMatch(Path.GetFileName(f))))
            {
                byte[] bytes = File.ReadAllBytes(file);
                if (bytes.Length >= OdHeader.Length && bytes.Take(OdHeader.Length).SequenceEqual(OdHeader))
                {
                    LoadRecords(bytes, OdHeader.Length, 0x2000, 0x2FFF);
                    return true;
                }
            }
            return false;
        }

        /// <summary>Records of an OD stream: subindex count, index, then 4 bytes per subindex, up to the first index out of range.</summary>
        private void LoadRecords(byte[] bytes, int pos, ushort first, ushort last)
        {
            while (pos + 4 <= bytes.Length)
            {
                ushort count = BitConverter.ToUInt16(bytes, pos), index = BitConverter.ToUInt16(bytes, pos + 2);
                if (count == 0xFFFF || index < first || index > last || pos + 4 + count * 4 > bytes.Length)
                {
                    return;
                }
                pos += 4;
                for (int sub = 1; sub <= count; sub++, pos += 4)
                {
                    Od[(index, (byte)sub)] = bytes.Skip(pos).Take(4).ToArray();
                }
            }
        }

        /// <summary>The main-loop state, byte 1 of 0x3400 subindex 1.</summary>
        internal byte MainLoop
        {
            get { return Od[(StatusIndex, SubStatus)][1]; }
            set { Od[(StatusIndex, SubStatus)][1] = value; }
        }

        /// <summary>An entry written over UDP; 0x3400 holds the device's own status and command entries.</summary>
        internal void Write(ushort index, byte sub, byte[] value)
        {
            Od[(index, sub)] = value;
            if (index != StatusIndex)
            {
                return;
            }
            switch (sub)
            {
                case SubCommand: Command(value[0]); break;
                case SubScreenCapture: CaptureScreen(true); break;
                // the retained values are saved at once: status Saved
                case SubRetain: Od[(index, sub)] = new byte[4]; break;
            }
        }

        /// <summary>A command written to 0x3400 subindex 2 (eMk5Cmd numbering).</summary>
        private void Command(byte command)
        {
            switch (command)
            {
                case 1: Reset(); break;
                case 2: MainLoop = Operative; break;
                case 3: case 8: MainLoop = Inoperative; break;
                case 7: MainLoop = PreOperative; break;
            }
        }

        internal DateTime Clock => DateTime.Now.AddSeconds(ClockOffset);

        /// <summary>The display: this stand-in has none, so a capture is a black screen.</summary>
        internal void CaptureScreen(bool bitmap)
        {
            if (bitmap)
            {
                using (var screen = new System.Drawing.Bitmap(320, 240))
                {
                    screen.Save(Path.Combine(Folder, "screen.bmp"), System.Drawing.Imaging.ImageFormat.Bmp);
                }
            }
            else
            {
                // 320 x 240 RGB565 pixels and the trailer that makes up a complete capture file
                WriteFile("SCREENCAPTURE.txt", new byte[156160]);
            }
        }

        #region flash
        internal static string FileName(string path)
        {
            string name = (path ?? "").Trim().Replace('\\', '/');
            return name.Substring(name.LastIndexOf('/') + 1);
        }

        private string Find(string name)
        {
            return Directory.GetFiles(Folder).FirstOrDefault(f => string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Sector count and size: the number of flash sectors in sector 0 (0x1000 subindex 2) or
        /// past the last sector file held, the size of the sector files.
        /// </summary>
        private (int count, int size) Sectors()
        {
            var sectors = Directory.GetFiles(Folder).Select(f => (file: f, match: SectorName.Match(Path.GetFileName(f)))).Where(s => s.match.Success).ToList();
            int count = Od.TryGetValue((0x1000, 2), out byte[] flash) ? BitConverter.ToInt32(flash, 0) : 0;
            return (Math.Max(count, sectors.Select(s => int.Parse(s.match.Groups[1].Value) + 1).DefaultIfEmpty().Max()),
                (int)sectors.Select(s => new FileInfo(s.file).Length).DefaultIfEmpty().Max());
        }

        /// <summary>An erased sector, every byte 0xFF; null when the flash has no such sector.</summary>
        private byte[] ErasedSector(string name)
        {
            Match match = SectorName.Match(name);
            var (count, size) = Sectors();
            return match.Success && int.Parse(match.Groups[1].Value) < count ? Enumerable.Repeat((byte)0xFF, size).ToArray() : null;
        }

        /// <summary>Null when there is no such file; a sector never written reads as erased.</summary>
        internal byte[] ReadFile(string name)
        {
            lock (Sync)
            {
                string path = Find(name);
                byte[] erased = path == null ? ErasedSector(name) : null;
                return path != null ? File.ReadAllBytes(path) : erased?.Length > 0 ? erased : null;
            }
        }

        internal IEnumerable<string> FileNames()
        {
            return Directory.GetFiles(Folder).Select(Path.GetFileName).OrderBy(n => n);
        }

        /// <summary>Writing sector 0's file is how the device is told to restart; it is not stored.</summary>
        internal void WriteFile(string name, byte[] data)
        {
            if (string.Equals(name, Sector0File, StringComparison.OrdinalIgnoreCase))
            {
                Reset();
                return;
            }
            lock (Sync)
            {
                File.WriteAllBytes(Find(name) ?? Path.Combine(Folder, name), data);
            }
        }

        /// <summary>Deleting a sector erases it; other files are removed. False when there is no such file.</summary>
        internal bool DeleteFile(string name)
        {
            lock (Sync)
            {
                byte[] erased = ErasedSector(name);
                string path = Find(name);
                if (erased?.Length > 0)
                {
                    File.WriteAllBytes(path ?? Path.Combine(Folder, name), erased);
                }
                else if (path != null)
                {
                    File.Delete(path);
                }
                return erased != null || path != null;
            }
        }
        #endregion

        public void Dispose()
        {
            ftp.Dispose();
            udp.Dispose();
            http.Dispose();
        }
    }
}
