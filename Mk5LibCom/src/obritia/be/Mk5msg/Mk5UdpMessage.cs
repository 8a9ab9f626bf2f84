/*
 * Builds, parses and reshapes ObriTia UDP PDUs held in a MemoryStream: a 12-byte header of six
 * ushorts, then 8-byte SDO records or other payload. A sender calls SetDataHeader and then appends
 * with Add, AddArray or AddData. A receiver fills mStream and calls ReadData, which decodes the
 * header and, by function code, the payload. The extension methods split an outgoing message into
 * buffers of at most 100 records and merge decoded messages. Header bytes 8-9 are read by ReadData
 * as the record count and rewritten by the splitter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace obritia.be.Mk5msg
{
    public static class Mk5UdpMessageHelpers
    {

        /// <summary>
        /// Decides on the wNrRecords field, not the stream header. Above 100 records it copies the
        /// 12-byte header, appends 8-byte records and yields every 100. The count check runs before
        /// each read, so 250 records give buffers of 100, 100 and 50 records, and exactly 200 give
        /// two buffers. Each buffer is 12 + 8·n bytes.
        /// </summary>
        public static IEnumerable<byte[]> SplitInStreamsOf100Queries(this Mk5UdpMessage message)
        {
            if(message.wNrRecords <= 100)
            {
                yield return message.mStream.ToArray();
                yield break;
            }
            // Rewinds because appending leaves the position at the end of the data.
            message.mStream.Position = 0;

            var br = new BinaryReader(message.mStream);
            var header  = br.ReadBytes(12);
            var result = header;
            ushort counter = 0;
            while (br.BaseStream.Position != br.BaseStream.Length)
            {
                if(counter == 100)
                {
                    result.SetNrRecordsInHeader(100);
                    yield return result;
                    // Restarting from header is safe because CombineByteArrays returns a new array
                    // here, so patching a yielded buffer never alters header.
                    result = header;
                    counter = 0;
                }
                result = result.CombineByteArrays(br.ReadBytes(8));
                counter++;
            }
            result.SetNrRecordsInHeader(counter);
            yield return result;
        }

        /// <summary>
        /// One message is returned as is. Otherwise the result sums the counts, keeps all Records
        /// in list order and concatenates RawData. Its mStream stays empty and its header
        /// properties keep defaults. Each message needs non-null Records, as ReadData sets for
        /// read, write and clock codes; an empty list gives no records and null RawData.
        /// </summary>
        public static Mk5UdpMessage MergeMessages(this List<Mk5UdpMessage> messages)
        {
            if (messages.Count() == 1)
                return messages.First();
            var result = new Mk5UdpMessage
            {
                Records = new List<Mk5SDORecord>(),
            };
            foreach (var msg in messages)
            {
                result.wNrRecords += msg.wNrRecords;
                result.Records.AddRange(msg.Records);
                result.RawData = result.RawData.CombineByteArrays(msg.RawData);
            }
            return result;
        }

        /// <summary>
        /// Patches bytes 8 and 9 in place, the slot ReadData reads as wNrRecords.
        /// </summary>
        private static byte[] SetNrRecordsInHeader(this byte[] header, ushort nrRecords)
        {
            var numRecordbytes = BitConverter.GetBytes(nrRecords);
            header[8] = numRecordbytes[0];
            header[9] = numRecordbytes[1];
            return header;
        }

        /// <summary>
        /// If either array is null, the other is returned uncopied, and two nulls give null;
        /// otherwise 12 and 8 bytes give a new 20-byte array.
        /// </summary>
        private static byte[] CombineByteArrays(this byte[] first, byte[] second)
        {
            if (second == null)
                return first;
            if (first == null && second != null)
                return second;
            byte[] ret = new byte[first.Length + second.Length];
            Buffer.BlockCopy(first, 0, ret, 0, first.Length);
            Buffer.BlockCopy(second, 0, ret, first.Length, second.Length);
            return ret;
        }
    }
    public class Mk5UdpMessage
    {

        #region Fields
        #region Public fields
        /// <summary>
        /// Holds the PDU being built or the received PDU to decode; both the splitter and ReadData
        /// expect the header at offset 0.
        /// </summary>
        public MemoryStream mStream = new MemoryStream();
        /// <summary>
        /// UDP PDU length of ObriTia PDU. Ref [1]: 'C' specification for ObriTia PDU
        /// </summary>
        private ushort wLength;

        /// <summary>
        /// Dummy parameter: not used. Ref [1]: 'C' specification for ObriTia PDU
        /// </summary>
        private ushort wDummy;
        public string StringData;
        public byte[] RawData;

        /// <summary>
        /// If message contains SDO records, then this class them together with a number of methods
        /// to act upon them.
        /// </summary>
        /// 
        public List<Mk5SDORecord> Records;

        /// <summary>
        /// Number of SDO records, added to the data in the ObriTia PDU. Ref [1]: 'C' specification for ObriTia PDU
        /// </summary>
        public ushort wNrRecords;
        #endregion Public fields

        #region Private fields
        #endregion Private fields
        #endregion Fields

        #region Class properties
        public ushort WSequenceNumber { get; private set; }
        /// <summary>
        /// ObriTia defined function code (read or write)
        /// </summary>
        public eACFunc ACFunctionCode { get; private set; }

        /// <summary>
        /// ObriTia defined error code in return messages. 
        /// </summary>
        public ushort ACErrorCode { get; private set; }

        /// <summary>
        /// Returns true if and only if: 
        /// - records are present (not null and not empty)
        /// - the message is not a single record with a non-zero ACErrorCode
        /// - every record holds byte values
        /// </summary>
        public bool RecordsAreUsable
        {
            get
            {
                if(Records == null || !Records.Any())
                {
                    return false;
                }
                if(Records.Count == 1 && ACErrorCode != 0)
                {
                    return false;
                }
                return Records.All(r => r?.byteValues != null);
            }
        }

        #endregion

        #region Class methods

        #region Constructor / destructor
        public Mk5UdpMessage()
        {
        }
        ~Mk5UdpMessage()
        {
            if (mStream != null)
                mStream.Close();
        }
        #endregion Constructor / destructor

        #region Adding data to the ObriTia PDU
        /// <summary>
        /// Writes at the current position, so on a fresh message it must precede any Add to put the
        /// header at bytes 0-11. parameter1 fills bytes 8-9, the record-count slot. ACFunctionCode
        /// is not set here; only ReadData assigns it.
        /// </summary>
        public void SetDataHeader(ePsiFunc psiFunction, ushort sequence, eACFunc acFunction, ushort acErroCode, ushort parameter1, ushort parameter2 = 0)
        {
            mStream.Write(BitConverter.GetBytes((ushort)psiFunction), 0, 2);
            mStream.Write(BitConverter.GetBytes(sequence), 0, 2);
            mStream.Write(BitConverter.GetBytes((ushort)acFunction), 0, 2);
            mStream.Write(BitConverter.GetBytes(acErroCode), 0, 2);
            mStream.Write(BitConverter.GetBytes(parameter1), 0, 2);
            mStream.Write(BitConverter.GetBytes(parameter2), 0, 2);
            wLength = 12;
            WSequenceNumber = sequence;
        }

        /// <summary>
        /// Each 4-byte group becomes one record at consecutive sub-indices: 8 bytes from
        /// StartSubIndex 5 give sub-indices 5 and 6. Passing the bytes reversed as b3..b0 while Add
        /// writes b0 first keeps each group in its original order.
        /// </summary>
        public void AddArray(ushort wIndex, ValueType StartSubIndex, byte[] bs)
        {
            if (bs.Length % 4 != 0)
            {
                throw new ArgumentException("Attempt to write " + bs.Length + " bytes to SDO " + Convert.ToString(wIndex, 16) + "." + StartSubIndex + " is invalid. The number of bytes must be a multiple of 4!\n\nMethod = Mk5UdpMessage.AddArray");
            }
            for(byte b = 0; b < bs.Length/4; b++)
            {
                var index = 4 * b;
                Add(wIndex, (byte)(Convert.ToByte(StartSubIndex) + b), (byte)0, bs[index + 3], bs[index + 2], bs[index + 1], bs[index]);
            }
        }

        public void Add(ushort index, byte subIndex)
        {
            Add(index, subIndex, 0, 0, 0, 0, 0);
        }

        /// <summary>
        /// Writes the 8-byte layout ReadData hands to Mk5SDORecord: error code, index, sub-index,
        /// b0 to b3. The splitter relies on the wNrRecords count this keeps.
        /// </summary>
        public void Add(ushort wIndex, byte bSubIndex, byte errorCode, byte b3, byte b2, byte b1, byte b0)
        {
            // Once ACFunctionCode reads as write, a message may hold only one record.
            if(ACFunctionCode == eACFunc.write && wNrRecords > 0)
            {
                throw new IECException("Impossible to write multiple records to controller if ObriTia function code is " + ACFunctionCode.ToString() + "!!!");
            }
            mStream.WriteByte(errorCode);
            mStream.Write(BitConverter.GetBytes(wIndex), 0, 2);
            mStream.WriteByte(bSubIndex);
            mStream.WriteByte(b0);
            mStream.WriteByte(b1);
            mStream.WriteByte(b2);
            mStream.WriteByte(b3);
            wNrRecords++;
            mStream.Write(BitConverter.GetBytes(wNrRecords), 0, 0);
            wLength = Convert.ToUInt16(wLength + 12);
            mStream.Flush();
        }

        /// <summary>
        /// wLength becomes this payload's length alone, not a running total.
        /// </summary>
        public void AddData(byte[] databytes)
        {
            wLength = (ushort)databytes.Length;
            mStream.Write(databytes, 0, databytes.Length);
        }
        #endregion Adding data to the ObriTia PDU

        #region Reading data from ObriTia PDU
        /// <summary>
        /// Payload parsing depends on the function code; other codes leave Records, RawData and
        /// StringData untouched. Errors are printed, not thrown, so a short stream keeps the fields
        /// set before the failure.
        /// </summary>
        public void ReadData()
        {
            try
            {
                mStream.Position = 0;
                BinaryReader br = new BinaryReader(mStream);
                br.ReadUInt16();
                WSequenceNumber = br.ReadUInt16();
                ACFunctionCode = (eACFunc)br.ReadUInt16();
                ACErrorCode = br.ReadUInt16();
                wNrRecords = br.ReadUInt16();
                wDummy = br.ReadUInt16();
                switch (ACFunctionCode)
                {
                    case eACFunc.read:
                    case eACFunc.write:
                    case eACFunc.SetClock:
                    case eACFunc.GetClock:
                        this.Records = new List<Mk5SDORecord>();
                        for (int iRecordNo = 0; iRecordNo < wNrRecords; iRecordNo++)
                            this.Records.Add(new Mk5SDORecord(br.ReadBytes(8)));
                        // Seeks back over the records just parsed so RawData holds the same bytes,
                        // e.g. 3 records give 24.
                        br.BaseStream.Seek(br.BaseStream.Position - wNrRecords * 8, SeekOrigin.Begin);
                        RawData = br.ReadBytes(wNrRecords * 8);
                        break;
                    case eACFunc.GetExpansionsXML:
                        // Everything after the header is decoded in the platform's default
                        // encoding.
                        RawData = br.ReadBytes((int)this.mStream.Length - 12);
                        StringData = Encoding.Default.GetString(RawData);
                        break;
                    case eACFunc.GetConnectivityInfo:
                        // An empty reply leaves RawData and StringData unset; otherwise the
                        // payload is an unused ushort, a ushort length and that many text bytes.
                        if (br.BaseStream.Position != br.BaseStream.Length)
                        {
                            br.ReadUInt16(); //discard first record as it is not used
                            var stringLength = br.ReadUInt16();
                            RawData = br.ReadBytes(stringLength);
                            StringData = Encoding.Default.GetString(RawData);
                        }
                        break;
                    case eACFunc.writeCAN1:
                    case eACFunc.readCAN1:
                        RawData = br.ReadBytes(14);
                        break;
                    case eACFunc.readLog:
                        RawData = br.ReadBytes((int)this.mStream.Length - 12);
                        break;
                }
                // Closing the reader also closes mStream.
                br.Close();
            }
            catch (EndOfStreamException)
            {
                Console.WriteLine("end of stream ");
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.ToString());
            }
        }
        #endregion Reading data from ObriTia PDU

        #endregion Class methods

        /// <summary>
        /// Thrown by Add for a second record on a write message.
        /// </summary>
        private class IECException : Exception
        {
            public IECException(string Message) : base(Message)
            {

            }
        }
    }
}
