using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace telvedor.Common
{
    /// <summary>
    /// Sector 0 of a controller (the file FILE0x1000.psi): the controller's own object dictionary
    /// entries, in the layout of an OD stream. Each entry is a UInt16 length in 4-byte words, the
    /// UInt16 index and then one 4-byte word per subindex, subindex 1 first; 0xFFFF or the end of
    /// the stream ends the list.
    /// </summary>
    public class Sector0
    {
        /// <summary> Device type (subindex 1) and number of flash sectors (subindex 2). </summary>
        public const ushort IndexDevice = 0x1000;
        /// <summary> Hardware ID, ASCII, padded with zero bytes. </summary>
        public const ushort IndexHardwareId = 0x1008;
        /// <summary> Identity; subindex 4 is the board serial number. </summary>
        public const ushort IndexIdentity = 0x1018;
        /// <summary> MAC address: the 6 first bytes of the entry. </summary>
        public const ushort IndexMacAddress = 0x1020;

        public SortedList<ushort, Mk5IndexRecord> indexes = new SortedList<ushort, Mk5IndexRecord>();

        public void readStream(Stream stream)
        {
            indexes.Clear();
            byte[] header = new byte[4];
            while (stream.Read(header, 0, 4) == 4)
            {
                ushort length = BitConverter.ToUInt16(header, 0);
                ushort index = BitConverter.ToUInt16(header, 2);
                if (length == 0xFFFF) break;

                Mk5IndexRecord record = new Mk5IndexRecord { index = index, address = (int)stream.Position - 4, numberOfSubindexes = length };
                for (ushort subIndex = 1; subIndex <= length; subIndex++)
                {
                    byte[] word = new byte[4];
                    if (stream.Read(word, 0, 4) != 4) throw new Core5Exception("Sector 0 ends inside index " + index.ToString("X4"));
                    record.subindexes.Add(subIndex, new Mk5SubIndexRecord(word, subIndex));
                }
                indexes[index] = record;
            }
        }

        private byte[] GetBytes(ushort index)
        {
            if (!indexes.TryGetValue(index, out Mk5IndexRecord record)) return new byte[0];
            return record.subindexes.Values.SelectMany(s => s.RawData).ToArray();
        }

        private Mk5SubIndexRecord GetSubIndex(ushort index, ushort subIndex)
        {
            if (indexes.TryGetValue(index, out Mk5IndexRecord record) && record.subindexes.TryGetValue(subIndex, out Mk5SubIndexRecord sub)) return sub;
            return null;
        }

        public string HW_ID => Encoding.ASCII.GetString(GetBytes(IndexHardwareId)).TrimEnd('\0');

        public string MAC_address => string.Join(":", GetBytes(IndexMacAddress).Take(6).Select(b => b.ToString("X2")));

        public string PRSN_number => ((uint?)GetSubIndex(IndexIdentity, 4)?.valueInt32)?.ToString() ?? "";

        public int Sectors_flash => GetSubIndex(IndexDevice, 2)?.valueInt32 ?? 0;
    }
}
