/*
 * Parses one service log sector from a MemoryStream: a header at the start, a 256-byte hex dump of
 * it, then fixed-size records from offset 256. Each record is read field by field and then dumped
 * as hex over SampleLength bytes. To2Hex and To4Hex format every dump and are public for reuse.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Mk5LibCom.Controller_Data
{
    public class ServiceLogSector
    {
        public byte Flag;
        public int Nr;
        public int SampleLength;
        public int NrSamples;
        public string Header;
        public List<ServiceLogSample> Samples = new List<ServiceLogSample>();

        public ServiceLogSector(MemoryStream memoryStream)
        {
            // Always parses from the start, whatever position the caller left.
            memoryStream.Position = 0;
            if (memoryStream.Length < 255)
                throw new ArgumentException(string.Format("Sector is {0} bytes long and at least a header of 255 bytes is required!", memoryStream.Length));
            BinaryReader br = new BinaryReader(memoryStream);

            Flag = br.ReadByte();
            // The second flag byte is consumed only when it repeats the first; for bytes AA AA, Nr
            // starts at offset 2, and for AA 55 it starts at offset 1.
            if (br.ReadByte() != Flag)      //2bytes for the flag(Flag and not te reverse of it)
                br.BaseStream.Position -= 1;
            Nr = br.ReadInt32();
            // Four bytes read and discarded to reach SampleLength.
            br.ReadInt32();
            SampleLength = br.ReadInt32();
            NrSamples = br.ReadInt32();

            br.BaseStream.Position = 0;
            Header = "";
            for (int i = 0; i < 256; ++i)
                Header += (i % 16 == 0 ? string.Format("\t{0}:\t| ", To4Hex(i)) : "") + To2Hex(br.ReadByte()) + (i % 4 == 3 ? "   " : "") + (i % 16 == 15 ? Environment.NewLine : " ");

            br.BaseStream.Position = 256;
            // Reads NrSamples - 1 records; a NrSamples of 0 or 1 reads none.
            for (int i = 0; i < NrSamples - 1; ++i)
            {
                ServiceLogSample sample = new ServiceLogSample();
                sample.Address = (int)br.BaseStream.Position;
                sample.Flag = br.ReadByte();
                // Any Int32 casts to the enum, including values other than 0 and 1.
                sample.ServiceRecordType = (eServiceRecordType)br.ReadInt32();
                int val = br.ReadInt32();
                // Signed seconds since 1970, producing a DateTime of Kind Unspecified.
                sample.Time = (new DateTime(1970, 1, 1)).AddSeconds(val);
                sample.RunningHours = br.ReadInt32();
                sample.TimeShifted = br.ReadInt32();
                for (int j = 0; j < 10; ++j)
                    sample.RunningHoursLevelCounters.Add(br.ReadInt32());
                for (int j = 0; j < 10; ++j)
                    sample.RealTimeHoursLevelCounters.Add(br.ReadInt32());
                for (int j = 0; j < 10; ++j)
                    sample.TriggeredLevels.Add((eServiceHourType)br.ReadByte());
                // Skips 2 bytes after the triggered levels, and again after the reset levels
                // below.
                br.BaseStream.Position += 2;
                for (int j = 0; j < 10; ++j)
                    sample.ResetLevels.Add((eServiceHourType)br.ReadByte());
                br.BaseStream.Position += 2;
                // The dump starts at the record address, so each record advances the stream by
                // SampleLength bytes.
                br.BaseStream.Position = sample.Address;
                sample.Bytes = "";
                for (int j = 0; j < SampleLength; ++j)
                {
                    if (br.BaseStream.Position >= br.BaseStream.Length)
                    {
                        // Marks the dump as truncated; any later record then reads past the end,
                        // and BinaryReader throws EndOfStreamException.
                        sample.Bytes += "   ### Error: unexpected end of bytestream! ###";
                        break;
                    }

                    // Row prefix shows the absolute address, then the offset inside the record.
                    sample.Bytes += (j % 16 == 0 ? string.Format("{0}\t{1}:\t| ", To4Hex(sample.Address + j), To4Hex(j)) : "") + To2Hex(br.ReadByte()) + (j % 4 == 3 ? "   " : "") + (j % 16 == 15 ? Environment.NewLine : " ");
                }
                Samples.Add(sample);
            }
        }

        public override string ToString()
        {
            // The flag prints in uppercase hex without padding; Nr 3, Flag 0x0A and 12 samples
            // give "3 (Flag = A, 12 samples)".
            return string.Format("{0} (Flag = {1}, {2} samples)", Nr, Convert.ToString(Flag, 16).ToUpperInvariant(), NrSamples);
        }

        public static string To2Hex(byte b)
        {
            // Pads to two digits, so 10 becomes "0A".
            return (b < 16 ? "0" : "") + Convert.ToString(b, 16).ToUpperInvariant();
        }

        public static string To4Hex(int b)
        {
            // Keeps the last four hex digits: 0x1F gives "001F", 0x12345 gives "2345" and -1 gives
            // "FFFF".
            var h = "0000" + Convert.ToString(b, 16).ToUpperInvariant();
            return h.Substring(h.Length - 4);
        }
    }
}
