/*
 * Splits one raw block into a 4-byte header, a 4-byte UInt32 Unix-seconds timestamp and 32464
 * payload bytes, so the input needs at least 32472 bytes or Array.Copy throws ArgumentException.
 */
using System;

namespace Mk5LibCom.Controller_Data
{
    public class RtxViewLog
    {
        public byte[] Header { get; private set; }
        public UInt32 SampleTimeEpoch { get; private set; }
        public DateTime SampleTime { get; private set; }
        public byte[] BytesInfo { get; private set; }

        public RtxViewLog(byte[] allbytes)
        {
            Header = new byte[4];
            byte[] bytestosample = new byte[4];
            BytesInfo = new byte[32464];

            Array.Copy(allbytes, 0, Header, 0, 4);
            Array.Copy(allbytes, 4, bytestosample, 0, 4);
            // BitConverter reads in machine byte order, little-endian on common x86 and x64 hosts.
            SampleTimeEpoch = BitConverter.ToUInt32(bytestosample, 0);
            // The DateTime taken from the offset holds UTC time with Kind Unspecified.
            SampleTime = DateTimeOffset.FromUnixTimeSeconds(SampleTimeEpoch).DateTime;
            Array.Copy(allbytes, 8, BytesInfo, 0, 32464);
        }
    }
}
