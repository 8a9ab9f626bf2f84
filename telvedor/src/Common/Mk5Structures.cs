/*
 * Models an indexed record table: each index record holds an index, an address and key-ordered
 * subindex entries, and each entry wraps four raw bytes that its accessors read as text, integers
 * or colon-separated bytes in forward or reversed order.
 */
namespace telvedor.Common
{
    #region Mk5Index

    public class Mk5IndexRecord
    {
        public int index;
        public int address;
        /// <summary>
        /// Formats with at least two uppercase hex digits, so address 10 gives "0A".
        /// </summary>
        public string HexAddress { get { return address.ToString("X2"); } }

        public int numberOfSubindexes = 0xFE; // 254 

        /// <summary>
        /// Keyed by subindex number, so entries enumerate in ascending key order.
        /// </summary>
        public System.Collections.Generic.SortedList<ushort, Mk5SubIndexRecord> subindexes = new System.Collections.Generic.SortedList<ushort, Mk5SubIndexRecord>();
    }

    public class Mk5SubIndexRecord
    {
        private byte[] rawdata = new byte[] { 0, 0, 0, 0 };

        public Mk5SubIndexRecord(byte[] ba, ushort p_subindex)
        {
            // A shorter input leaves the remaining buffer bytes zero, and Array.Copy throws if the
            // input exceeds four bytes.
            System.Array.Copy(ba, rawdata, ba.Length);
            SubIndex = p_subindex;
        }


        public byte[] RawData { get { return rawdata; } set { rawdata = value; } }
        public ushort SubIndex { get; private set; }


        public string valueString { get { return System.Text.Encoding.ASCII.GetString(rawdata); } }

        public string valueCharsReverse { get { return new string(new char[] { (char)rawdata[3], (char)rawdata[2], (char)rawdata[1], (char)rawdata[0] }); } }

        /// <summary>
        /// BitConverter follows machine byte order; on little-endian hardware bytes 01 00 00 00
        /// read as 1.
        /// </summary>
        public int valueInt32 { get { return System.BitConverter.ToInt32(rawdata, 0); } }
        public short valueInt16 { get { return System.BitConverter.ToInt16(rawdata, 0); } }
        public byte valueByte { get { return rawdata[0]; } }

        /// <summary>
        /// Bytes 0A 0B 0C 0D display as 0d:0c:0b:0a.
        /// </summary>
        public string displayHexReverse() { return rawdata[3].ToString("x2") + ":" + rawdata[2].ToString("x2") + ":" + rawdata[1].ToString("x2") + ":" + rawdata[0].ToString("x2"); }
        public string displayHex() { return rawdata[0].ToString("x2") + ":" + rawdata[1].ToString("x2") + ":" + rawdata[2].ToString("x2") + ":" + rawdata[3].ToString("x2"); }
        public string displayBytes() { return rawdata[3].ToString() + ":" + rawdata[2].ToString() + ":" + rawdata[1].ToString() + ":" + rawdata[0].ToString(); }


        public override string ToString() { return displayHex(); }

    }

    # endregion Mk5Index
}
