/*
 * Talks to controllers over UDP port 1800. It can write one four-byte parameter, read and set a
 * controller's clock, read a program-information string, and run a two-phase send/receive cycle
 * against several controllers at once. Every request starts with type 0xE0F0 and a message ID at
 * offset 4, with multi-byte fields in host byte order. A reply counts only if it starts with
 * 0xD0C0 and echoes the header fields it is compared on. Each exchange opens its own UdpClient on
 * local port 1800 and closes it before returning or rethrowing. For the multi-controller cycle,
 * SimulateMC's constructor has OutputFrames build each controller's fixed frame, the caller sets
 * each input frame through the indexer, and SendReceive returns the parsed answers grouped by
 * address.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;


namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// The three public overloads pack their arguments into exactly four data bytes and all funnel
    /// into the private array overload, which performs the single request/reply exchange.
    /// </summary>
    public static class WriteSDO
    {
        /// <summary>
        /// BitConverter emits the host's byte order, so on a little-endian host the least
        /// significant byte goes first; e.g. 0x11223344 is sent as 44 33 22 11.
        /// </summary>
        public static void SendReceive(string strIPAddressIN, UInt16 wIndexIN, Byte bSubIndexIN, UInt32 dwDataIN)
        {
            SendReceive(strIPAddressIN, wIndexIN, bSubIndexIN, BitConverter.GetBytes(dwDataIN));
        }

        /// <summary>
        /// wData1IN fills the first two bytes and wData2IN the last two, which on a little-endian
        /// host equals sending (wData2IN &lt;&lt; 16) | wData1IN as one 32-bit value; e.g. wData2IN
        /// = 0x0001 and wData1IN = 0x0203 give 03 02 01 00.
        /// </summary>
        public static void SendReceive(string strIPAddressIN, UInt16 wIndexIN, Byte bSubIndexIN, UInt16 wData2IN, UInt16 wData1IN)
        {
            Byte[] dwDataIN = new Byte[4];
            Byte[] bData1 = BitConverter.GetBytes(wData1IN);
            Byte[] bData2 = BitConverter.GetBytes(wData2IN);
            dwDataIN[0] = bData1[0];
            dwDataIN[1] = bData1[1];
            dwDataIN[2] = bData2[0];
            dwDataIN[3] = bData2[1];
            SendReceive(strIPAddressIN, wIndexIN, bSubIndexIN, dwDataIN);
        }

        /// <summary>
        /// bData1IN is stored first and bData4IN last, so the bytes go out in the reverse of the
        /// argument order; e.g. (0x0A, 0x0B, 0x0C, 0x0D) is sent as 0D 0C 0B 0A, the same bytes the
        /// UInt32 overload sends for 0x0A0B0C0D on a little-endian host.
        /// </summary>
        public static void SendReceive(string strIPAddressIN, UInt16 wIndexIN, Byte bSubIndexIN, Byte bData4IN, Byte bData3IN, Byte bData2IN, Byte bData1IN)
        {
            Byte[] dwDataIN = new Byte[4];
            dwDataIN[0] = bData1IN;
            dwDataIN[1] = bData2IN;
            dwDataIN[2] = bData3IN;
            dwDataIN[3] = bData4IN;
            SendReceive(strIPAddressIN, wIndexIN, bSubIndexIN, dwDataIN);
        }

        /// <summary>
        /// Builds a 20-byte request, sends it and waits up to 10 seconds for one reply. It returns
        /// normally only when the reply has the same length, the expected reply type, the echoed
        /// header fields and a zero byte at offset 12. dwDataIN is appended as given, so its length
        /// sets the frame length; the public overloads always pass four bytes.
        /// </summary>
        static void SendReceive(string strIPAddressIN, UInt16 wIndexIN, Byte bSubIndexIN, Byte[] dwDataIN)
        {
            UdpClient objUDPClient = null;
            try
            {
                // The fixed local port 1800 is shared with every other exchange in this namespace,
                // so two calls cannot hold it at once; a failed bind is rethrown by the catch
                // below like any other error.
                objUDPClient = new UdpClient(1800);
                objUDPClient.Client.ReceiveTimeout = 10000; //timeout in milliseconds (10 seconds)
                // Connect fixes the default destination so Send needs no endpoint. A Receive that
                // hits the timeout throws a SocketException, which the catch passes on after
                // closing the socket.
                objUDPClient.Connect(IPAddress.Parse(strIPAddressIN), 1800);
                IPEndPoint objRemoteIPEndPoint = new IPEndPoint(IPAddress.Parse(strIPAddressIN), 1800);

                // Resulting layout by byte offset: 0-1 request type, 2-3 identification (0), 4-5
                // message ID, 6-7 zero, 8-9 value 1, 10-11 zero, 12 item type, 13-14 index, 15
                // subindex, 16-19 data. The reply check reads offsets 2, 4, 8 and 10 of this
                // frame, so moving fields changes what must be echoed.
                List<Byte> lstWriteSdoByteFrame = new List<byte>();
                //add UDP payload object type & writing controller's identification
                lstWriteSdoByteFrame.AddRange(BitConverter.GetBytes((UInt16)0xE0F0));
                lstWriteSdoByteFrame.AddRange(BitConverter.GetBytes((UInt16)0));
                //add message ID (0x0002 = SDO)
                lstWriteSdoByteFrame.AddRange(BitConverter.GetBytes((UInt16)2));
                //specify number of requests and number of answers (as well as a separate field)
                lstWriteSdoByteFrame.AddRange(BitConverter.GetBytes((UInt16)0));
                // Offsets 8-9 hold 1, and the reply must carry the same value at offset 8 to pass
                // the header check.
                lstWriteSdoByteFrame.AddRange(BitConverter.GetBytes((UInt16)1));
                //spare must be set to 0
                lstWriteSdoByteFrame.AddRange(BitConverter.GetBytes((UInt16)0));
                //add type of requested item: 0x00 = parameter. This fills the message part request = 8 bytes
                lstWriteSdoByteFrame.Add((Byte)0);
                //add request: 2 bytes index & 1 byte subindex
                lstWriteSdoByteFrame.AddRange(BitConverter.GetBytes(wIndexIN));
                // Index and subindex occupy bytes 13-15, so the data that follows always starts at
                // offset 16.
                lstWriteSdoByteFrame.Add(bSubIndexIN);
                //add the actual data
                lstWriteSdoByteFrame.AddRange(dwDataIN);

                //Convert list to byte array
                Byte[] bWriteSdoByteFrame = lstWriteSdoByteFrame.ToArray();

                //Send data
                objUDPClient.Send(bWriteSdoByteFrame, bWriteSdoByteFrame.Length);

                //Receive answer
                Byte[] bReadSdoByteFrame = objUDPClient.Receive(ref objRemoteIPEndPoint);

                //Check message lengths
                if (bReadSdoByteFrame.Length != bWriteSdoByteFrame.Length)
                {
                    // A reply of any other length is rejected before any field is read, which also
                    // keeps the fixed-offset reads below inside the array.
                    throw new Exception("WriteSDO : SendReceive : Number of received bytes is different from number of send bytes");
                }

                //HEADER: 2 bytes for payload object type
                UInt16 wPayloadObjectTypeR    = BitConverter.ToUInt16(bReadSdoByteFrame, 0);
                // Offsets 6-7 are read from neither frame, so the reply may carry anything there.
                UInt16 wIndentificationDataR  = BitConverter.ToUInt16(bReadSdoByteFrame, 2);
                UInt16 wMessageIDR            = BitConverter.ToUInt16(bReadSdoByteFrame, 4);
                UInt16 wNbRequestsR           = BitConverter.ToUInt16(bReadSdoByteFrame, 8);
                UInt16 wNbAnswersR            = BitConverter.ToUInt16(bReadSdoByteFrame, 10);
                UInt16 wIndentificationDataS  = BitConverter.ToUInt16(bWriteSdoByteFrame, 2);
                UInt16 wMessageIDS            = BitConverter.ToUInt16(bWriteSdoByteFrame, 4);
                UInt16 wNbRequestsS           = BitConverter.ToUInt16(bWriteSdoByteFrame, 8);
                UInt16 wNbAnswersS            = BitConverter.ToUInt16(bWriteSdoByteFrame, 10);
                // 0xD0C0 is the only reply type accepted, and offsets 2, 4, 8 and 10 must equal
                // what was sent, so an answer to a different message ID or request count is
                // refused.
                if (wPayloadObjectTypeR == 0xD0C0 &&
                    wIndentificationDataR == wIndentificationDataS &&
                    wMessageIDR == wMessageIDS &&
                    wNbRequestsR == wNbRequestsS &&
                    wNbAnswersR == wNbAnswersS)
                {
                    //HEADER ANSWER & CONTENTS ANSWER:
                    //AnswerType & AnswerValue: unsigned char
                    if (bReadSdoByteFrame[12] != (char)0)
                    {
                        // Any non-zero byte at offset 12 counts as a failed write; the data bytes
                        // echoed in the reply are not examined.
                        throw new Exception("WriteSDO : SendReceive : The specified object could not be written");
                    }
                }
                else
                {
                    throw new Exception("WriteSDO : SendReceive : Header UDP payload is different from expected header");
                }

                // On success the socket is closed here. Every failure path instead reaches the
                // catch, which closes it there.
                objUDPClient.Close();
            }
            catch (Exception e)
            {
                if (objUDPClient != null)
                {
                    objUDPClient.Close();
                }

                // Rethrowing keeps the original exception type, so callers see either a
                // SocketException, for example from the receive timeout, or one of the messages
                // thrown above.
                throw e;
            }
        }
    }  


    /// <summary>
    /// Reads and sets the controller clock as a 32-bit count of whole seconds since 1970-01-01
    /// 00:00:00, carried in bytes 16-19 of both request and reply.
    /// </summary>
    public static class RTCTime
    {
        /// <summary>
        /// Sends a 20-byte request with message ID 5 and every other field zero, then converts the
        /// reply's seconds count to a DateTime; e.g. a count of 86400 gives 1970-01-02 00:00:00.
        /// The result's Kind is Unspecified, because DateTime(1970, 1, 1) is built without one.
        /// </summary>
        public static DateTime Get(string strIPAddressIN)
        {
            UdpClient objUDPClient = null;
            try
            {
                // Uses the same local port 1800 and 10-second receive timeout as WriteSDO, so this
                // call cannot overlap with any other exchange here.
                objUDPClient = new UdpClient(1800);
                objUDPClient.Client.ReceiveTimeout = 10000; //timeout in milliseconds (10 seconds)
                objUDPClient.Connect(IPAddress.Parse(strIPAddressIN), 1800);
                IPEndPoint objRemoteIPEndPoint = new IPEndPoint(IPAddress.Parse(strIPAddressIN), 1800);

                // Layout: 0-1 request type, 2-3 zero, 4-5 message ID 5, 6-11 zero, 12-15 zero,
                // 16-19 zero. The reply must be the same 20 bytes long, with its clock value in
                // 16-19.
                List<Byte> lstReadRTCTimeByteFrame = new List<byte>();
                //add UDP payload object type & writing controller's identification
                lstReadRTCTimeByteFrame.AddRange(BitConverter.GetBytes((UInt16)0xE0F0));
                lstReadRTCTimeByteFrame.AddRange(BitConverter.GetBytes((UInt16)0));
                //add message ID (0x0005 = R/W RTCTime)
                lstReadRTCTimeByteFrame.AddRange(BitConverter.GetBytes((UInt16)5));
                //specify 0 read RTCTime requests and 0 answers (message ID 0x0005 will ensure correct content is sent back)
                lstReadRTCTimeByteFrame.AddRange(BitConverter.GetBytes((UInt16)0));
                lstReadRTCTimeByteFrame.AddRange(BitConverter.GetBytes((UInt16)0));
                //2 empty bytes must be added to fill the positions where the information can be specified about which answers and requests have been specified
                lstReadRTCTimeByteFrame.AddRange(BitConverter.GetBytes((UInt16)0));
                //fill the 2 empty bytes belonging to the message part "Request" (reserved for eventual future use) with all 0
                lstReadRTCTimeByteFrame.AddRange(BitConverter.GetBytes((UInt32)0));
                lstReadRTCTimeByteFrame.AddRange(BitConverter.GetBytes((UInt32)0)); //length doesn't have to be specified for a read RTCTime request
                
                //Convert list to byte array
                Byte[] bReadRTCTimeByteFrame = lstReadRTCTimeByteFrame.ToArray();

                //Send data
                objUDPClient.Send(bReadRTCTimeByteFrame, bReadRTCTimeByteFrame.Length);

                //Receive answer
                Byte[] bByteDataFrame = objUDPClient.Receive(ref objRemoteIPEndPoint);

                //Check message lengths
                if (bByteDataFrame.Length != bReadRTCTimeByteFrame.Length)
                {
                    throw new Exception("RTCTime : Get : Number of received bytes is different from number of send bytes");
                }

                //HEADER: 2 bytes for payload object type
                UInt16 wPayloadObjectTypeR = BitConverter.ToUInt16(bByteDataFrame, 0);
                UInt16 wEthernodeIDR       = BitConverter.ToUInt16(bByteDataFrame, 2);
                UInt16 wMessageIDR         = BitConverter.ToUInt16(bByteDataFrame, 4);
                UInt16 wNbRequestsR        = BitConverter.ToUInt16(bByteDataFrame, 8);
                UInt16 wNbAnswersR         = BitConverter.ToUInt16(bByteDataFrame, 10);
                UInt16 wEthernodeIDS       = BitConverter.ToUInt16(bReadRTCTimeByteFrame, 2);
                UInt16 wMessageIDS         = BitConverter.ToUInt16(bReadRTCTimeByteFrame, 4);
                UInt16 wNbRequestsS        = BitConverter.ToUInt16(bReadRTCTimeByteFrame, 8);
                UInt16 wNbAnswersS         = BitConverter.ToUInt16(bReadRTCTimeByteFrame, 10);
                // Same acceptance rule as WriteSDO: reply type 0xD0C0, with offsets 2, 4, 8 and 10
                // echoed. Here offsets 8 and 10 are zero in the request, so they must be zero in
                // the reply too.
                if (wPayloadObjectTypeR == 0xD0C0 &&
                    wEthernodeIDR == wEthernodeIDS &&
                    wMessageIDR == wMessageIDS &&
                    wNbRequestsR == wNbRequestsS &&
                    wNbAnswersR == wNbAnswersS)
                {
                    // The socket is closed as soon as the header is accepted, before the clock
                    // value is decoded, since nothing more is received.
                    objUDPClient.Close();

                    //ADDITIONAL INFORMATION:
                    Byte[] bRTCTime = new Byte[4];
                    // Copies bytes 16-19; the length check above guarantees they exist.
                    for (int i = 0; i < 4; i++)
                    {
                        bRTCTime[i] = bByteDataFrame[16 + i];
                    }
                    UInt32 dwSeconds = BitConverter.ToUInt32(bRTCTime, 0);
                    DateTime t = new DateTime(1970, 1, 1);
                    // The product is computed in 64 bits, so even the largest count, 4294967295,
                    // gives about 4.29e16 ticks, well inside DateTime's range.
                    return t.AddTicks((Int64)dwSeconds * TimeSpan.TicksPerSecond);
                }
                else
                {
                    throw new Exception("RTCTime : Get : Header UDP payload is different from expected header");
                }
            }
            catch (Exception e)
            {
                if (objUDPClient != null)
                {
                    objUDPClient.Close();
                }

                throw e;
            }
        }


        /// <summary>
        /// Writes the clock as whole seconds since 1970-01-01, then checks that the controller
        /// echoes back exactly that second. The fraction of a second in CurrentDateTimeIN is
        /// dropped on both sides; e.g. 12:00:00.750 is sent and compared as 12:00:00.
        /// </summary>
        public static void Set(string strIPAddressIN, DateTime CurrentDateTimeIN)
        {
            UdpClient objUDPClient = null;
            try
            {
                // CompareTo compares ticks only, so the value's Kind plays no part. A time even
                // one tick before 2008-01-01 is refused before any socket is opened, so
                // objUDPClient is still null when the catch runs.
                if (CurrentDateTimeIN.CompareTo(new DateTime(2008, 1, 1)) < 0) //no need to check for timezones or time transitions because request in UTC (so no daylight saving time)
                {
                    throw new Exception("RTCTime : Set : It is not possible to set the RTC time earlier than 00:00:00 1/1/2008");
                }

                objUDPClient = new UdpClient(1800);
                objUDPClient.Client.ReceiveTimeout = 10000; //timeout in milliseconds (10 seconds)
                objUDPClient.Connect(IPAddress.Parse(strIPAddressIN), 1800);
                IPEndPoint objRemoteIPEndPoint = new IPEndPoint(IPAddress.Parse(strIPAddressIN), 1800);

                // The layout matches RTCTime.Get except for message ID 4 at offsets 4-5 and the
                // seconds count at 16-19.
                List<Byte> lstWriteRTCTimeByteFrame = new List<byte>();
                //add UDP payload object type & writing controller's identification
                lstWriteRTCTimeByteFrame.AddRange(BitConverter.GetBytes((UInt16)0xE0F0));
                lstWriteRTCTimeByteFrame.AddRange(BitConverter.GetBytes((UInt16)0));
                //add message ID (0x0004 = R/W RTCTime)
                lstWriteRTCTimeByteFrame.AddRange(BitConverter.GetBytes((UInt16)4));
                //specify 0 write RTCTime requests and 0 answers (message ID 0x0004 will ensure correct content is sent back)
                lstWriteRTCTimeByteFrame.AddRange(BitConverter.GetBytes((UInt16)0));
                lstWriteRTCTimeByteFrame.AddRange(BitConverter.GetBytes((UInt16)0));
                //2 empty bytes must be added to fill the positions where the information can be specified about which answers and requests have been specified
                lstWriteRTCTimeByteFrame.AddRange(BitConverter.GetBytes((UInt16)0));
                //fill the 2 empty bytes belonging to the message part "Request" (reserved for eventual future use) with all 0
                lstWriteRTCTimeByteFrame.AddRange(BitConverter.GetBytes((UInt32)0));
                //compute & add length of 4 bytes
                UInt32 dwSeconds = (UInt32)((CurrentDateTimeIN.Subtract(new DateTime(1970, 1, 1))).Ticks / TimeSpan.TicksPerSecond);
                // The integer division above truncates toward zero, so the fraction of a second is
                // lost; e.g. 2008-01-01 00:00:00.900 gives 1199145600. The four bytes go out in
                // host byte order, like every other multi-byte field.
                lstWriteRTCTimeByteFrame.AddRange(BitConverter.GetBytes(dwSeconds));

                //Convert list to byte array
                Byte[] bWriteRTCTimeByteFrame = lstWriteRTCTimeByteFrame.ToArray();

                //Send data
                objUDPClient.Send(bWriteRTCTimeByteFrame, bWriteRTCTimeByteFrame.Length);

                //Receive answer
                Byte[] bReadRTCTimeByteFrame = objUDPClient.Receive(ref objRemoteIPEndPoint);

                //Check message lengths
                if (bReadRTCTimeByteFrame.Length != bWriteRTCTimeByteFrame.Length)
                {
                    throw new Exception("RTCTime : Set : Number of received bytes is different from number of send bytes");
                }

                //HEADER: 2 bytes for payload object type
                UInt16 wPayloadObjectTypeR = BitConverter.ToUInt16(bReadRTCTimeByteFrame, 0);
                UInt16 wEthernodeIDR       = BitConverter.ToUInt16(bReadRTCTimeByteFrame, 2);
                UInt16 wMessageIDR         = BitConverter.ToUInt16(bReadRTCTimeByteFrame, 4);
                UInt16 wNbRequestsR        = BitConverter.ToUInt16(bReadRTCTimeByteFrame, 8);
                UInt16 wNbAnswersR         = BitConverter.ToUInt16(bReadRTCTimeByteFrame, 10);
                UInt16 wEthernodeIDS       = BitConverter.ToUInt16(bWriteRTCTimeByteFrame, 2);
                UInt16 wMessageIDS         = BitConverter.ToUInt16(bWriteRTCTimeByteFrame, 4);
                UInt16 wNbRequestsS        = BitConverter.ToUInt16(bWriteRTCTimeByteFrame, 8);
                UInt16 wNbAnswersS         = BitConverter.ToUInt16(bWriteRTCTimeByteFrame, 10);
                // The header must pass the same check as in Get; only then is the echoed clock
                // value compared with the request.
                if (wPayloadObjectTypeR == 0xD0C0 &&
                    wEthernodeIDR == wEthernodeIDS &&
                    wMessageIDR == wMessageIDS &&
                    wNbRequestsR == wNbRequestsS &&
                    wNbAnswersR == wNbAnswersS) 
                {
                    //ADDITIONAL INFORMATION:
                    Byte[] bRTCTime = new Byte[4];
                    for (int i = 0; i < 4; i++)
                    {
                        bRTCTime[i] = bReadRTCTimeByteFrame[16 + i];
                    }
                    // dwSeconds now holds the value from the reply; the value that was sent is not
                    // needed once the frame has been built.
                    dwSeconds = BitConverter.ToUInt32(bRTCTime, 0);
                    DateTime t = new DateTime(1970, 1, 1);
                    // The echoed count is rebuilt into a DateTime exactly as Get does, so it can
                    // be compared tick for tick with the truncated request.
                    t = t.AddTicks((Int64)dwSeconds * TimeSpan.TicksPerSecond);
                    //the controller works in whole seconds, so ignore the fraction of a second of the requested time
                    if (t.Equals(CurrentDateTimeIN.AddTicks(-(CurrentDateTimeIN.Ticks % TimeSpan.TicksPerSecond))))
                    {
                        objUDPClient.Close();
                    }
                    else
                    {
                        // Reached when the echoed second differs from the requested one by any
                        // amount, since DateTime.Equals compares ticks and ignores Kind; the catch
                        // then closes the socket.
                        throw new Exception("RTCTime : Set : RTC Time not set correctly");
                    }
                }
                else
                {
                    throw new Exception("RTCTime : Set : Header UDP payload is different from expected header");
                }
            }
            catch (Exception e)
            {
                if (objUDPClient != null)
                {
                    objUDPClient.Close();
                }

                throw e;
            }
        }
    }


    /// <summary>
    /// Requests the controller's program-information text and returns it parsed into a ProgramInfo.
    /// </summary>
    public static class GetProgramInfo
    {
        /// <summary>
        /// Sends a 12-byte request with message ID 6 and accepts a reply with type 0xD0C0 and
        /// echoed offsets 2 and 4. Everything from byte 12 onward goes to the ProgramInfo parser as
        /// ASCII text. Unlike the other exchanges, the reply length is not compared with the
        /// request; the text runs to the end of the datagram.
        /// </summary>
        public static ProgramInfo SendReceive(string strIPAddressIN)
        {
            UdpClient objUDPClient = null;
            try
            {
                objUDPClient = new UdpClient(1800);
                objUDPClient.Client.ReceiveTimeout = 10000; //timeout in milliseconds (10 seconds)
                objUDPClient.Connect(IPAddress.Parse(strIPAddressIN), 1800);
                IPEndPoint objRemoteIPEndPoint = new IPEndPoint(IPAddress.Parse(strIPAddressIN), 1800);

                // Layout: 0-1 request type, 2-3 zero, 4-5 message ID 6, 6-11 zero; there is no
                // request body after the header.
                List<Byte> lstGetProgramInfoByteFrame = new List<byte>();
                //add UDP payload object type & writing controller's identification
                lstGetProgramInfoByteFrame.AddRange(BitConverter.GetBytes((UInt16)0xE0F0));
                lstGetProgramInfoByteFrame.AddRange(BitConverter.GetBytes((UInt16)0));
                //add message ID (0x0006 = Get Program info)
                lstGetProgramInfoByteFrame.AddRange(BitConverter.GetBytes((UInt16)6));
                //Empty bytes must be added to fill the positions where the information can be specified about which answers and requests have been specified
                lstGetProgramInfoByteFrame.AddRange(BitConverter.GetBytes((UInt16)0));
                lstGetProgramInfoByteFrame.AddRange(BitConverter.GetBytes((UInt16)0));
                lstGetProgramInfoByteFrame.AddRange(BitConverter.GetBytes((UInt16)0));

                //Convert list to byte array
                Byte[] bGetProgramInfoByteFrame = lstGetProgramInfoByteFrame.ToArray();

                //Send data
                objUDPClient.Send(bGetProgramInfoByteFrame, bGetProgramInfoByteFrame.Length);

                //Receive answer
                Byte[] bReadSdoByteFrame = objUDPClient.Receive(ref objRemoteIPEndPoint);

                //HEADER: 2 bytes for payload object type
                UInt16 wPayloadObjectTypeR   = BitConverter.ToUInt16(bReadSdoByteFrame, 0);
                UInt16 wIndentificationDataR = BitConverter.ToUInt16(bReadSdoByteFrame, 2);
                UInt16 wMessageIDR           = BitConverter.ToUInt16(bReadSdoByteFrame, 4);
                UInt16 wIndentificationDataS = BitConverter.ToUInt16(bGetProgramInfoByteFrame, 2);
                UInt16 wMessageIDS           = BitConverter.ToUInt16(bGetProgramInfoByteFrame, 4);
                // Only offsets 0, 2 and 4 are checked. Offsets 6-11 of the reply are skipped, and
                // byte 12 onward is treated as text.
                if (wPayloadObjectTypeR == 0xD0C0 &&
                    wIndentificationDataR == wIndentificationDataS &&
                    wMessageIDR == wMessageIDS)
                {
                    objUDPClient.Close();

                    //ADDITIONAL INFORMATION:
                    //retrieve the actual Program Info message (starting from the 13th byte), retrieved by means of previous answer: this information is the last in the returned frame and there is no terminating character at the end of the information, so the loop must end at the end of the received frame
                    Byte[] bProgramInfo = new Byte[bReadSdoByteFrame.Length - 12];
                    for (int i = 0; i < bReadSdoByteFrame.Length - 12; i++)
                    {
                        bProgramInfo[i] = bReadSdoByteFrame[12 + i];
                    }
                    // The parser can throw, for example a FormatException on a module entry that
                    // is not hexadecimal; such an exception reaches the catch and is rethrown.
                    return new ProgramInfo(Encoding.ASCII.GetString(bProgramInfo));
                }
                else
                {
                    throw new Exception("GetProgramInfo : SendReceive : Header UDP payload is different from expected header");
                }
            }
            catch (Exception e)
            {
                if (objUDPClient != null)
                {
                    objUDPClient.Close();
                }

                throw e;
            }
        }
    }


    /// <summary>
    /// Read-only holder for the program-information fields. A field stays null when its tag does
    /// not appear in the text.
    /// </summary>
    public class ProgramInfo
    {
        //private members
        private string _APP;
        /// <summary>
        /// Holds the module entries in the order they appear in the text; the MODULES getter hands
        /// out this same array.
        /// </summary>
        private Module[] _MODULES;
        private string _OS;
        private string _BOOT;
        private string _MAC;

        /// <summary>
        /// Leaves every property null; only the internal constructor fills them.
        /// </summary>
        public ProgramInfo()
        {
            //do nothing
        }

        /// <summary>
        /// Walks every match of '&lt;', two digits and '&gt;', followed by a run of word characters
        /// and commas. The second digit picks the field and the run becomes its value. E.g.
        /// "&lt;01&gt;APPX&lt;02&gt;01,0B" sets APP to "APPX" and MODULES to {STD, IO2}. A value
        /// stops at the first character outside that set, so a space, dot or hyphen cuts it there.
        /// </summary>
        internal ProgramInfo(String ProgramInfoIN)
        {
            Match mProgramInfo = Regex.Match(ProgramInfoIN, @"<\d(?<Number>\d)>(?<Info>(\w|,)+)");
            while (mProgramInfo.Success)
            {
                // Only the second digit is kept, so "<01>" and "<91>" both select field 1. Numbers
                // other than 1-5 match no case and are skipped. A later tag with the same number
                // overwrites an earlier one.
                Int32 iNumber = Int32.Parse(mProgramInfo.Result("${Number}"));
                switch (iNumber)
                {
                    case 1:
                        _APP = mProgramInfo.Result("${Info}");
                        break;
                    case 2:
                        // Split keeps empty entries, so "01,,02" or a trailing comma yields an
                        // empty string, which Byte.Parse rejects with a FormatException. Each
                        // entry is read as hexadecimal.
                        String[] strModules = mProgramInfo.Result("${Info}").Split(new char[] { ',' });
                        _MODULES = new Module[strModules.Length];
                        for (int i = 0; i < strModules.Length; i++)
                        {
                            // The text is parsed as hex but the case labels are decimal, so "0B"
                            // is 11 (IO2), "16" is 22 (IO34), "14" is 20 (SPM), "1E" is 30 (IO5)
                            // and "63" is 99 (GTW). A value above FF throws OverflowException, and
                            // any other parsed value becomes EMPTY.
                            switch (Byte.Parse(strModules[i], System.Globalization.NumberStyles.AllowHexSpecifier))
                            {
                                case 1:
                                    _MODULES[i] = Module.STD;
                                    break;
                                case 2:
                                    _MODULES[i] = Module.GRPH;
                                    break;
                                case 3:
                                    _MODULES[i] = Module.GRPH_PLUS;
                                    break;
                                case 4:
                                    _MODULES[i] = Module.DIN;
                                    break;
                                case 5:
                                    _MODULES[i] = Module.STD_PLUS;
                                    break;
                                case 11:
                                    _MODULES[i] = Module.IO2;
                                    break;
                                case 12:
                                    _MODULES[i] = Module.IO2SSR;
                                    break;
                                case 22:
                                    _MODULES[i] = Module.IO34;
                                    break;
                                case 20:
                                    _MODULES[i] = Module.SPM;
                                    break;
                                case 30:
                                    _MODULES[i] = Module.IO5;
                                    break;
                                case 99:
                                    _MODULES[i] = Module.GTW;
                                    break;
                                default:
                                    _MODULES[i] = Module.EMPTY;
                                    break;
                            }
                        }
                        break;
                    case 3:
                        _OS = mProgramInfo.Result("${Info}");
                        break;
                    case 4:
                        _BOOT = mProgramInfo.Result("${Info}");
                        break;
                    case 5:
                        _MAC = mProgramInfo.Result("${Info}");
                        break;
                }

                // NextMatch continues after the current match, so fields are taken in the order
                // they appear in the text.
                mProgramInfo = mProgramInfo.NextMatch();
            }
        }

        public string APP
        {
            get
            {
                return _APP;
            }
        }

        /// <summary>
        /// Null when no module tag was present; otherwise it has one entry per comma-separated item
        /// of the last such tag.
        /// </summary>
        public Module[] MODULES
        {
            get
            {
                return _MODULES;
            }
        }

        public string OS
        {
            get
            {
                return _OS;
            }
        }

        public string BOOT
        {
            get
            {
                return _BOOT;
            }
        }

        public string MAC
        {
            get
            {
                return _MAC;
            }
        }
    }// ProgramInfo

    /// <summary>
    /// Runs one cycle against a fixed set of controllers: prebuilt status frames go out, their
    /// answers come in, then the caller's input frames go out. The address strings given to the
    /// constructor decide which controllers take part and serve as lookup keys verbatim.
    /// </summary>
    public class SimulateMC
    {
        private OutputFrames _OutputFrames;
        private InputFrames _InputFrames;
        private String[] _IPAddresses;

        /// <summary>
        /// Building OutputFrames queries each listed controller through ReadSdoQuestions before
        /// this constructor returns, and any exception from those queries propagates out. Input
        /// frames start as null and must each be set through the indexer before SendReceive.
        /// </summary>
        public SimulateMC(String[] IPAddressesIN)
        {
            try
            {
                _OutputFrames = new OutputFrames(IPAddressesIN);
                _InputFrames = new InputFrames(IPAddressesIN);
                // The caller's array is kept by reference, while both frame tables hold the
                // addresses as they were at construction; a later change to the array makes
                // SendReceive look up addresses those tables do not contain.
                _IPAddresses = IPAddressesIN;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Stores the input frame sent to that controller in the second phase of SendReceive. The
        /// address must match a constructor entry exactly, or the setter throws. The array is kept
        /// by reference and sent as it stands at send time.
        /// </summary>
        public byte[] this[String IPAddressIN]
        {
            set
            {
                _InputFrames[IPAddressIN] = value;
            }
        }

        /// <summary>
        /// One cycle has two phases. First it sends each controller its output frame, waits 60 ms,
        /// then drains and validates the replies into a ReadSdoAnswersMC keyed by sender. Then it
        /// sends each controller its input frame, waits 60 ms and drains those replies unread. Any
        /// exception, including a 500 ms receive timeout when no reply is waiting, is rethrown, and
        /// finally closes the socket.
        /// </summary>
        public ReadSdoAnswersMC SendReceive()
        {
            ReadSdoAnswersMC objReadSdoAnswersMC = new ReadSdoAnswersMC();
            UdpClient objUDPClient = null;
            try
            {
                // Unlike the single-controller exchanges, this socket is not connected, so it can
                // send to several addresses and Receive accepts datagrams from any sender,
                // reporting the source in objRemoteIPEndPoint.
                objUDPClient = new UdpClient(1800);
                objUDPClient.Client.ReceiveTimeout = 500; //timeout in milliseconds (0.5 seconds)
                IPEndPoint objRemoteIPEndPoint = new IPEndPoint(0, 0);

                //(re)send received input frames (provided by user), together with the corresponding output frame (which is always "dirty", field "repeat previous inputs" is NOT used) to the controllers at the same time: do for all controllers in list of input and output bytes lists
                for (int i = 0; i < _IPAddresses.Length; i++)
                {
                    objUDPClient.Send(_OutputFrames[_IPAddresses[i]], _OutputFrames[_IPAddresses[i]].Length, new IPEndPoint(IPAddress.Parse(_IPAddresses[i]), 1800));
                }

                //wait for a shorter time: a time of 20 ms is a realistic baseline, but 60 ms is used to be a bit closer to the practical situation
                System.Threading.Thread.Sleep(60);

                //collect the answers, send by the different controllers in random order: from the sent IP address, decide to which element of list current answer has to be added (this information is contained in controller's answer instead of reconstructing as described before, based on IP address)
                do
                {
                    // Blocks up to 500 ms for the first datagram. After that the loop only
                    // continues while data is already buffered, so answers that arrive after the
                    // buffer has been found empty are not read in this call.
                    Byte[] bReadSdoByteFrame = objUDPClient.Receive(ref objRemoteIPEndPoint);
                    // The sender's address text is the lookup key, so a reply from an address not
                    // in the constructor's list, or written differently from IPAddress.ToString,
                    // makes this lookup throw and ends the whole cycle.
                    Byte[] bWriteSdoByteFrame = _OutputFrames[objRemoteIPEndPoint.Address.ToString()];
                    String strIPController = objRemoteIPEndPoint.Address.ToString(); 

                    //Check message lengths
                    if (bReadSdoByteFrame.Length != bWriteSdoByteFrame.Length)
                    {
                        throw new Exception("SimulateMultipleControllers : SendReceive : Number of received bytes is different from number of send bytes");
                    }

                    //HEADER: 2 bytes for payload object type
                    UInt16 wPayloadObjectTypeR = BitConverter.ToUInt16(bReadSdoByteFrame, 0);
                    UInt16 wEthernodeIDR = BitConverter.ToUInt16(bReadSdoByteFrame, 2);
                    UInt16 wMessageIDR = BitConverter.ToUInt16(bReadSdoByteFrame, 4);
                    UInt16 wNbRequestsR = BitConverter.ToUInt16(bReadSdoByteFrame, 8);
                    UInt16 wNbAnswersR = BitConverter.ToUInt16(bReadSdoByteFrame, 10);
                    UInt16 wEthernodeIDS = BitConverter.ToUInt16(bWriteSdoByteFrame, 2);
                    UInt16 wMessageIDS = BitConverter.ToUInt16(bWriteSdoByteFrame, 4);
                    UInt16 wNbRequestsS = BitConverter.ToUInt16(bWriteSdoByteFrame, 8);
                    UInt16 wNbAnswersS = BitConverter.ToUInt16(bWriteSdoByteFrame, 10);
                    ReadSdoAnswers objReadSdoAnswers = new ReadSdoAnswers();
                    if (wPayloadObjectTypeR == 0xD0C0 &&
                        wEthernodeIDR == wEthernodeIDS &&
                        wMessageIDR == wMessageIDS &&
                        wNbRequestsR == wNbRequestsS &&
                        wNbAnswersR == wNbAnswersS) 
                    {
                        //CONTENTS:
                        for (int i = 0; i < wNbRequestsR; i++)
                        {
                            //AnswerType & AnswerValue: unsigned char
                            byte[] bReadSdoAnswer = new byte[7];
                            // The count at offset 8 is the number of 8-byte entries the output
                            // frame was built with, and the length check guarantees the reply has
                            // the same size. Each entry's first byte is skipped and its next 7
                            // bytes are passed on; e.g. with three entries the slices start at
                            // offsets 13, 21 and 29.
                            for (int j = 0; j < 7; j++)
                            {
                                bReadSdoAnswer[j] = bReadSdoByteFrame[13 + 8 * i + j];
                            }
                            objReadSdoAnswers.Add(new ReadSdoAnswer(bReadSdoAnswer)); 
                        }
                    }
                    else
                    {
                        throw new Exception("SimulateMultipleControllers : SendReceive : Header received UDP payload is different from expected header");
                    }

                    // Answers are grouped by sender, so a second reply from the same controller in
                    // this drain is merged into that controller's existing entry instead of being
                    // added as a new one.
                    objReadSdoAnswersMC.AddReadSdoAnswersOneController(new ReadSdoAnswersC(strIPController, objReadSdoAnswers));
                }
                while (objUDPClient.Available > 0);

                //write controller's output via separate call now for all controllers again (at same time): some delay might be needed here as well: do separate loop again for all controllers
                for (int i = 0; i < _IPAddresses.Length; i++)
                {
                    // Each input frame must have been set through the indexer beforehand; a frame
                    // that is still null makes Send throw and ends the cycle.
                    objUDPClient.Send(_InputFrames[_IPAddresses[i]], _InputFrames[_IPAddresses[i]].Length, new IPEndPoint(IPAddress.Parse(_IPAddresses[i]), 1800));
                }

                //wait for a shorter time again
                System.Threading.Thread.Sleep(60);

                //collect the answers (the controllers' LEDs should be switched on/off by now)
                do
                {
                    // The first Receive again waits up to 500 ms, so if no controller answers the
                    // input frames the cycle ends with a timeout exception, even though the first
                    // phase succeeded.
                    objUDPClient.Receive(ref objRemoteIPEndPoint); //no need to check for eventual content of answer
                }
                while (objUDPClient.Available > 0);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (objUDPClient != null)
                {
                    objUDPClient.Close();
                }
            }

            // Reached only when both phases finished without an exception; by then finally has
            // closed the socket.
            return objReadSdoAnswersMC;
        }
    } // SimulateMC

    /// <summary>
    /// Builds, once per controller, the fixed frame that SimulateMC sends in its first phase. It
    /// asks which modules are fitted and which of their I/O indexes answer 1 on subindex 1, and
    /// lists one 8-byte entry for each such index.
    /// </summary>
    class OutputFrames
    {
        //private members
        private IP_UDPPL[] _OutputFrames;

        /// <summary>
        /// For each address it writes an 8-byte header, queries module slots 0x2001-0x200F, and for
        /// each slot derives up to four index ranges to query. Every index whose subindex 1 answers
        /// 1 in byte 0 adds an entry. Finally the entry count is inserted at offset 8 and a zero at
        /// 10, giving a frame of 12 + 8 × N bytes.
        /// </summary>
        public OutputFrames(String[] IPAddressesIN)
        {
            try
            {
                //allocate space in array
                _OutputFrames = new IP_UDPPL[IPAddressesIN.Length];

                //search all actual values: do per controller separately
                for (int i = 0; i < IPAddressesIN.Length; i++)
                {
                    //build part that never changes: UDP payload object type & writing controller's identification (always 0) & message ID (always "Controller Status")
                    List<Byte> lstOutputFrame = new List<Byte>();
                    // Header so far: 0-1 request type, 2-3 zero, 4-5 message ID 1, 6-7 zero.
                    // Offsets 8-11 are inserted at the end, once the entry count is known.
                    lstOutputFrame.AddRange(BitConverter.GetBytes((UInt16)0xE0F0));
                    lstOutputFrame.AddRange(BitConverter.GetBytes((UInt16)0));
                    lstOutputFrame.AddRange(BitConverter.GetBytes((UInt16)1));
                    lstOutputFrame.AddRange(BitConverter.GetBytes((UInt16)0));

                    //fill part that has to be found out first, to know actual values of controller: do per module type separately
                    UInt16 wNbAnswers = 0;
                    // wNbAnswers counts the appended entries. It becomes the value at offset 8,
                    // which SimulateMC.SendReceive uses to know how many entries to parse from
                    // each reply.
                    ReadSdoQuestions objReadSdoQuestions = new ReadSdoQuestions();
                    ReadSdoAnswers objReadSdoAnswers = new ReadSdoAnswers();

                    //get module info: init list (objects defined outside loop: contents do not change)
                    for (UInt16 indexModule = 0x2001; indexModule <= 0x200F; indexModule++)
                    {
                        // Fifteen slots, 0x2001 through 0x200F, are each asked for subindexes 1-3
                        // in one round. The answers of this round feed both the type switch and
                        // the four start indexes below.
                        objReadSdoQuestions = new ReadSdoQuestions();                                
                        for (byte subindex = 1; subindex <= 3; subindex++)
                        {
                            objReadSdoQuestions.AddQuestion(indexModule, subindex);
                        }

                        //send questions and receive answers
                        objReadSdoAnswers = objReadSdoQuestions.SendQuestionsReceiveAnswers(IPAddressesIN[i]);

                        //derive needed information from received module info: general
                        Int32 inputImageSize = 0;
                        Int32 outputImageSize = 0;
                        Int32 nbAnalogueSensors = 0;
                        Int32 nbAnalogueActuators = 0;
                        // The module type is byte 0 of subindex 1, and it fixes how many
                        // consecutive indexes each range spans. Types not listed leave all four
                        // counts at 0, so no further questions are sent for that slot.
                        switch (objReadSdoAnswers[indexModule, 1].GetByte(0)) //module type
                        {
                            case 0x01:
                                inputImageSize = 4;
                                outputImageSize = 4;
                                nbAnalogueSensors = 6;
                                break;
                            case 0x02:
                                inputImageSize = 7;
                                outputImageSize = 10;
                                nbAnalogueSensors = 9;
                                break;
                            case 0x04:
                                inputImageSize = 7;
                                outputImageSize = 10;
                                nbAnalogueSensors = 7;
                                break;
                            // Types 0x0B and 0x0C share the same sizes.
                            case 0x0B:
                            case 0x0C:
                                inputImageSize = 17;
                                outputImageSize = 16;
                                nbAnalogueSensors = 15;
                                break;
                            // Type 0x16 has no digital outputs and no analogue sensors, so only
                            // its input range and its 8 actuators are queried.
                            case 0x16:
                                inputImageSize = 26;
                                nbAnalogueActuators = 8;
                                break;
                            case 0x1E:
                                inputImageSize = 10;
                                outputImageSize = 4;
                                nbAnalogueActuators = 4;
                                break;
                            default:
                                //nothing
                                break;
                        }

                        //physical I/O: start indexes of digital inputs, digital outputs, analogue sensors and analogue actuators
                        UInt16 indexDigitalInputs     = objReadSdoAnswers[indexModule, 2].GetUshort(1);
                        UInt16 indexDigitalOutputs    = objReadSdoAnswers[indexModule, 3].GetUshort(1);
                        UInt16 indexAnalogueSensors   = objReadSdoAnswers[indexModule, 3].GetUshort(0);
                        UInt16 indexAnalogueActuators = objReadSdoAnswers[indexModule, 2].GetUshort(0);

                        //physical I/O: digital inputs
                        if (inputImageSize > 0)
                        {
                            objReadSdoQuestions = new ReadSdoQuestions();
                            for (UInt16 j = indexDigitalInputs; j < indexDigitalInputs + inputImageSize; j++)
                            {
                                objReadSdoQuestions.AddQuestion(j, 1);
                            }

                            //send questions and receive answers
                            objReadSdoAnswers = objReadSdoQuestions.SendQuestionsReceiveAnswers(IPAddressesIN[i]);

                            //derive needed information from received module info: digital inputs
                            for (UInt16 j = indexDigitalInputs; j < indexDigitalInputs + inputImageSize; j++)
                            {
                                // An entry is added only when byte 0 of the answer equals 1; any
                                // other value skips that index without changing wNbAnswers.
                                if (objReadSdoAnswers[j, 1].GetByte(0) == 1)
                                {
                                    // Each entry is 8 bytes: a zero byte, a 2-byte group index, a
                                    // 1-byte number and 4 zero data bytes. This is the stride
                                    // SimulateMC.SendReceive relies on when slicing replies.
                                    lstOutputFrame.Add((Byte)0);
                                    lstOutputFrame.AddRange(BitConverter.GetBytes((UInt16)0x3002));
                                    // The number counts from 0x2010, with 1 for the first index;
                                    // e.g. j = 0x2012 gives 0x2012 + 1 - 0x2010 = 3. The (Byte)
                                    // cast keeps only the low 8 bits.
                                    lstOutputFrame.Add((Byte)(j + 1 - 0x2010));
                                    lstOutputFrame.AddRange(new Byte[4]);
                                    wNbAnswers++;
                                }
                            }
                        }

                        //physical I/O: digital outputs
                        if (outputImageSize > 0)
                        {
                            objReadSdoQuestions = new ReadSdoQuestions();
                            for (UInt16 j = indexDigitalOutputs; j < indexDigitalOutputs + outputImageSize; j++)
                            {
                                objReadSdoQuestions.AddQuestion(j, 1);
                            }

                            //send questions and receive answers
                            objReadSdoAnswers = objReadSdoQuestions.SendQuestionsReceiveAnswers(IPAddressesIN[i]);

                            //derive needed information from received module info: digital outputs
                            for (UInt16 j = indexDigitalOutputs; j < indexDigitalOutputs + outputImageSize; j++)
                            {
                                if (objReadSdoAnswers[j, 1].GetByte(0) == 1)
                                {
                                    lstOutputFrame.Add((Byte)0);
                                    lstOutputFrame.AddRange(BitConverter.GetBytes((UInt16)0x3003));
                                    // Same entry layout, numbered from 0x20B0; e.g. j = 0x20B0
                                    // gives 1.
                                    lstOutputFrame.Add((Byte)(j + 1 - 0x20B0));
                                    lstOutputFrame.AddRange(new Byte[4]);
                                    wNbAnswers++;
                                }
                            }
                        }

                        //physical I/O: analogue sensors
                        if (nbAnalogueSensors > 0)
                        {
                            objReadSdoQuestions = new ReadSdoQuestions();
                            for (UInt16 j = indexAnalogueSensors; j < indexAnalogueSensors + nbAnalogueSensors; j++)
                            {
                                objReadSdoQuestions.AddQuestion(j, 1);
                            }

                            //send questions and receive answers
                            objReadSdoAnswers = objReadSdoQuestions.SendQuestionsReceiveAnswers(IPAddressesIN[i]);

                            //derive needed information from received module info: analogue sensors
                            for (UInt16 j = indexAnalogueSensors; j < indexAnalogueSensors + nbAnalogueSensors; j++)
                            {
                                if (objReadSdoAnswers[j, 1].GetByte(0) == 1)
                                {
                                    lstOutputFrame.Add((Byte)0);
                                    lstOutputFrame.AddRange(BitConverter.GetBytes((UInt16)0x3005));
                                    // Same entry layout, numbered from 0x2100; e.g. j = 0x2104
                                    // gives 5.
                                    lstOutputFrame.Add((Byte)(j + 1 - 0x2100));
                                    lstOutputFrame.AddRange(new Byte[4]);
                                    wNbAnswers++;
                                }
                            }
                        }

                        //physical I/O: analogue actuators
                        if (nbAnalogueActuators > 0)
                        {
                            objReadSdoQuestions = new ReadSdoQuestions();
                            for (UInt16 j = indexAnalogueActuators; j < indexAnalogueActuators + nbAnalogueActuators; j++)
                            {
                                objReadSdoQuestions.AddQuestion(j, 1);
                            }

                            //send questions and receive answers
                            objReadSdoAnswers = objReadSdoQuestions.SendQuestionsReceiveAnswers(IPAddressesIN[i]);

                            //derive needed information from received module info: analogue actuators
                            for (UInt16 j = indexAnalogueActuators; j < indexAnalogueActuators + nbAnalogueActuators; j++)
                            {
                                if (objReadSdoAnswers[j, 1].GetByte(0) == 1)
                                {
                                    lstOutputFrame.Add((Byte)0);
                                    lstOutputFrame.AddRange(BitConverter.GetBytes((UInt16)0x3006));
                                    // Same entry layout, numbered from 0x2150; e.g. j = 0x2151
                                    // gives 2.
                                    lstOutputFrame.Add((Byte)(j + 1 - 0x2150));
                                    lstOutputFrame.AddRange(new Byte[4]);
                                    wNbAnswers++;
                                }
                            }
                        }
                    }

                    //add application state to output list
                    for (Byte j = 0x01; j <= 0x01; j++)
                    {
                        // The loop runs exactly once (j = 1), so every frame ends with one 0x3001
                        // entry and N is always at least 1.
                        lstOutputFrame.Add((Byte)0);
                        lstOutputFrame.AddRange(BitConverter.GetBytes((UInt16)0x3001));
                        lstOutputFrame.Add(j);
                        lstOutputFrame.AddRange(new Byte[4]);
                        wNbAnswers++;
                    }

                    //insert nb answers
                    lstOutputFrame.InsertRange(8, BitConverter.GetBytes(wNbAnswers));

                    // This is inserted after the count, so offsets 8-9 hold wNbAnswers, 10-11 hold
                    // zero, and the entries start at offset 12. E.g. one slot with two active
                    // digital inputs gives N = 3 and a 36-byte frame.
                    lstOutputFrame.InsertRange(10, BitConverter.GetBytes((UInt16)0)); //nb requests

                    //create and return the output frame
                    _OutputFrames[i] = new IP_UDPPL(IPAddressesIN[i], lstOutputFrame.ToArray());
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Linear search by exact string equality. With duplicate addresses the first entry wins,
        /// and an unknown address throws.
        /// </summary>
        public byte[] this[String IPAddressIN]
        {
            get
            {
                for (int i = 0; i < _OutputFrames.Length; i++)
                {
                    if (_OutputFrames[i].GetIpAddress() == IPAddressIN)
                    {
                        return _OutputFrames[i].GetUdpPayload();
                    }
                }
                throw new Exception("OutputFrames : this : No output frame can be found for the controller with ip address " + IPAddressIN);
            }
        }
    }

    /// <summary>
    /// Pairs one controller address with its prebuilt payload; the array is kept by reference and
    /// returned as is.
    /// </summary>
    class IP_UDPPL
    {
        private string _IpAddress;
        private byte[] _UdpPayload;

        public IP_UDPPL(String IpAddressIN, byte[] UdpPayloadIN)
        {
            _IpAddress = IpAddressIN;
            _UdpPayload = UdpPayloadIN;
        }

        public String GetIpAddress()
        {
            return _IpAddress;
        }

        public byte[] GetUdpPayload()
        {
            return _UdpPayload;
        }
    }

    /// <summary>
    /// Holds one InputFrame per constructor address, in the same order. The indexer reads or
    /// replaces the bytes of the first entry whose address matches exactly, and throws when none
    /// does.
    /// </summary>
    class InputFrames
    {
        //private members
        private InputFrame[] _InputFrames;

        public InputFrames(String[] IPAddressesIN)
        {
            _InputFrames = new InputFrame[IPAddressesIN.Length];

            for (int i = 0; i < IPAddressesIN.Length; i++)
            {
                _InputFrames[i] = new InputFrame(IPAddressesIN[i]);
            }
        }

        /// <summary>
        /// The getter returns null for a controller whose frame has not been set yet.
        /// </summary>
        public byte[] this[String IPAddressIN]
        {
            get
            {
                for (int i = 0; i < _InputFrames.Length; i++)
                {
                    if (_InputFrames[i].GetIPAddress() == IPAddressIN)
                    {
                        return _InputFrames[i].GetInputFrameBytes();
                    }
                }
                throw new Exception("InputFrames : this : No input frame can be found for the controller with ip address " + IPAddressIN);
            }
            set
            {
                for (int i = 0; i < _InputFrames.Length; i++)
                {
                    if (_InputFrames[i].GetIPAddress() == IPAddressIN)
                    {
                        // Returns right after the first match, so with duplicate addresses only
                        // the first entry is ever updated.
                        _InputFrames[i].SetInputFrameBytes(value); return;
                    }
                }
                throw new Exception("InputFrames : this : No input frame can be found for the controller with ip address " + IPAddressIN);
            }
        }
    }

    /// <summary>
    /// Pairs an address with the caller-supplied bytes. The bytes start as null and are replaced by
    /// reference, not copied, on each set.
    /// </summary>
    class InputFrame
    {
        private string _IPAddress;
        private byte[] _InputFrameBytes;

        public InputFrame(string IPAddressIN)
        {
            _IPAddress = IPAddressIN;
            _InputFrameBytes = null;
        }

        public String GetIPAddress()
        {
            return _IPAddress;
        }

        public byte[] GetInputFrameBytes()
        {
            return _InputFrameBytes;
        }

        public void SetInputFrameBytes(byte[] InputFrameBytesIN)
        {
            _InputFrameBytes = InputFrameBytesIN;
        }
    }

    /// <summary>
    /// Result of one SimulateMC cycle: one ReadSdoAnswersC per controller that sent an accepted
    /// reply, looked up by address.
    /// </summary>
    public class ReadSdoAnswersMC
    {
        //private members
        private List<ReadSdoAnswersC> _lstReadSdoAnswersOneController;

        public ReadSdoAnswersMC()
        {
            _lstReadSdoAnswersOneController = new List<ReadSdoAnswersC>();
        }

        /// <summary>
        /// Keeps at most one entry per address. A second batch for an address already present is
        /// appended through ReadSdoAnswers.Add to that entry's answers instead of creating a new
        /// entry.
        /// </summary>
        internal void AddReadSdoAnswersOneController(ReadSdoAnswersC ReadSdoAnswersOneControllerIN)
        {
            for (int i = 0; i < _lstReadSdoAnswersOneController.Count; i++)
            {
                if (_lstReadSdoAnswersOneController[i].GetIPAddress() == ReadSdoAnswersOneControllerIN.GetIPAddress())
                {
                    _lstReadSdoAnswersOneController[i].AddReadSdoAnswersOneController(ReadSdoAnswersOneControllerIN.GetReadSdoAnswers());
                    return;
                }
            }
            _lstReadSdoAnswersOneController.Add(ReadSdoAnswersOneControllerIN);
        }

        /// <summary>
        /// Throws for an address that sent no accepted reply in the cycle, so a controller that was
        /// silent or answered too late shows up here as an exception rather than an empty result.
        /// </summary>
        public ReadSdoAnswers this[String IPAddressIN]
        {
            get
            {
                for (int i = 0; i < _lstReadSdoAnswersOneController.Count; i++)
                {
                    if (_lstReadSdoAnswersOneController[i].GetIPAddress() == IPAddressIN)
                    {
                        return _lstReadSdoAnswersOneController[i].GetReadSdoAnswers();
                    }
                }
                throw new Exception("ReadSdoAnswersMultipleControllers : this : No ReadSdoAnswers can be found for the controller with ip address " + IPAddressIN);
            }
        }
    }

    /// <summary>
    /// Associates one controller address with the answers collected from it; merges go into the
    /// stored ReadSdoAnswers object itself.
    /// </summary>
    class ReadSdoAnswersC
    {
        //private members
        private String _IPAddress;
        private ReadSdoAnswers _ReadSdoAnswers;

        public ReadSdoAnswersC(String IPAddressIN, ReadSdoAnswers ReadSdoAnswersIN)
        {
            _IPAddress = IPAddressIN;
            _ReadSdoAnswers = ReadSdoAnswersIN;
        }

        public String GetIPAddress()
        {
            return _IPAddress;
        }

        public ReadSdoAnswers GetReadSdoAnswers()
        {
            return _ReadSdoAnswers;
        }

        internal void AddReadSdoAnswersOneController(ReadSdoAnswers ReadSdoAnswersIN)
        {
            _ReadSdoAnswers.Add(ReadSdoAnswersIN);
        }
    }
}
