/*
 * Builds read requests for pairs of a 16-bit index and an 8-bit subindex, sends them over UDP port
 * 1800 to a device at a given address, and parses the replies into lookup collections. Callers add
 * questions to ReadSdoQuestions and then call one send method. That method has
 * GetReadSdoQuestionFrames split the questions into frames of at most 100 entries, then sends each
 * frame and blocks for one reply before sending the next. Each reply must come from the same
 * address, have the request's length, start with 0xD0C0 and echo the request's header fields, or
 * the socket is closed and an exception thrown. Accepted entries become ReadSdoAnswer or
 * ReadSdoAnswerHeader objects, whose 32-bit values are wrapped in DWORD and looked up afterwards
 * by index and subindex.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.IO;

namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// Holds distinct (index, subindex) questions in insertion order; that order decides which
    /// frame each question lands in and the order of the parsed answers.
    /// </summary>
    public class ReadSdoQuestions
    {
        /// <summary>
        /// Shared by all instances; each built frame takes the current value and then increments
        /// it, wrapping from 65535 back to 0 under default unchecked arithmetic. Replies are
        /// matched against the value written into their own frame, not against this field.
        /// </summary>
        private static UInt16 wSequenceNumber = 0; // 16bits unsigned integer
        /// <summary>
        /// Never cleared, so calling a send method again resends the same set with new sequence
        /// numbers.
        /// </summary>
        private List<ReadSdoQuestion> _lstReadSdoQuestion;

        public ReadSdoQuestions()
        {
            _lstReadSdoQuestion = new List<ReadSdoQuestion>();
        }

        /// <summary>
        /// Appends a question unless the same pair is already stored; the check is a linear scan,
        /// so adding n questions costs on the order of n squared comparisons.
        /// </summary>
        public void AddQuestion(UInt16 wIndexIN, byte bSubIndexIN)
        {
            //doubles are ignored
            foreach (ReadSdoQuestion q in _lstReadSdoQuestion)
            {
                if (q.GetIndex() == wIndexIN && q.GetSubIndex() == bSubIndexIN)
                {
                    return;
                }
            }

            _lstReadSdoQuestion.Add(new ReadSdoQuestion(wIndexIN, bSubIndexIN));
        }

        /// <summary>
        /// Splits the questions into request frames of at most 100 entries each: a 12-byte header,
        /// then one 8-byte entry per question. Header fields are two bytes each, in host byte order
        /// from BitConverter: offset 0 identifier 0xE0F0, 2 sequence number, 4 value 0x0001, 6
        /// zero, 8 question count, 10 zero. Example: 250 questions give three frames with 100, 100
        /// and 50 entries, of 812, 812 and 412 bytes. An empty list gives an empty array.
        /// </summary>
        internal byte[][] GetReadSdoQuestionFrames()
        {
            // get UDP packets to send
            List<byte[]> lstFramesToSend = new List<byte[]>();
            //max 100 questions per frame

            UInt16 packetCounter = 0;
            // The remaining count is held in 16 bits and reduced per frame; with no questions the
            // loop never runs, so no frames are built and no sequence numbers are used.
            UInt16 countQuestions = (UInt16)_lstReadSdoQuestion.Count;

            while (countQuestions > 0)
            {
                List<byte> lstFrame = new List<byte>();

                // Identifier
                lstFrame.AddRange(BitConverter.GetBytes((UInt16)0xE0F0));

                // Packet number //counters are used to keep track of commands
                lstFrame.AddRange(BitConverter.GetBytes(wSequenceNumber++));
                // Command pending
                lstFrame.AddRange(BitConverter.GetBytes((UInt16)0x0001));
                // Packet size
                lstFrame.AddRange(BitConverter.GetBytes((UInt16)0x0000));
                // Number of questions
                UInt16 wMaxQuestFrame = (ushort)0;
                // Caps this frame at 100 entries; the rest carry over to the next pass of the
                // loop.
                if (countQuestions > 100)
                    wMaxQuestFrame = (ushort)100;
                else
                    wMaxQuestFrame = countQuestions;

                // Offset 8; the reply must echo this same count, and the parser uses the reply's
                // copy to know how many entries to read.
                lstFrame.AddRange(BitConverter.GetBytes(wMaxQuestFrame));
                // Padding
                lstFrame.AddRange(BitConverter.GetBytes((UInt16)0x0000));

                //get send questions
                for (Int32 i = packetCounter * 100; i < packetCounter * 100 + wMaxQuestFrame; i++)
                {
                    // Each 8-byte entry is one 0x00 byte, the 2-byte index and 1-byte subindex
                    // from ReadSdoQuestion.GetBytes, and four zero bytes that the reply fills with
                    // data.
                    lstFrame.Add(0x00); //read

                    // packetCounter * 100 selects this frame's slice of the list; with
                    // packetCounter 2 and 50 entries, i runs from 200 to 249.
                    lstFrame.AddRange(_lstReadSdoQuestion[i].GetBytes());

                    //maximum data length: 4bytes
                    lstFrame.AddRange(new byte[4] { 0, 0, 0, 0 });
                }

                // Build array from list
                lstFramesToSend.Add(lstFrame.ToArray());
                // Subtracts what this frame took; for 250 questions the count goes 250, 150, 50, 0
                // over three passes.
                countQuestions = (UInt16)(countQuestions - wMaxQuestFrame);
                packetCounter++;
            }
            //convert list to array
            return lstFramesToSend.ToArray();
        }

        /// <summary>
        /// Sends every frame to strIPAddressIN and collects the parsed answers, with a fixed
        /// 10-second receive timeout. Local port 1800 is bound for the length of the call, so a
        /// concurrent call or any other socket already holding that port makes the constructor
        /// throw a SocketException. Any failure, including a timeout, closes the socket and
        /// rethrows, so no partial answers are returned.
        /// </summary>
        public ReadSdoAnswers SendQuestionsReceiveAnswers(string strIPAddressIN)
        {
            ReadSdoAnswers lstAnswers = new ReadSdoAnswers();
            //Create and open UDP connection
            UdpClient udpClient = null;
            try
            {
                //**************************************************
                // open connection with Mk5
                udpClient = new UdpClient(1800);
                // The value is in milliseconds; when no datagram arrives within 10 s, Receive
                // throws a SocketException that ends the whole exchange.
                udpClient.Client.ReceiveTimeout = 10000; //default value is infinite, this means that receive never times out
                // IPAddress.Parse throws a FormatException for text that is not an address, before
                // any frame is sent; Connect fixes the default destination so Send needs no
                // endpoint.
                udpClient.Connect(IPAddress.Parse(strIPAddressIN), 1800);

                // Receive overwrites this endpoint with the actual sender of each datagram, which
                // is checked below.
                IPEndPoint iepRemoteIP = new IPEndPoint(IPAddress.Parse(strIPAddressIN), 1800);
                //**************************************************

                byte[][] baFramesToSend = GetReadSdoQuestionFrames();

                // Strictly one request and then one reply per frame; a lost reply stops the loop
                // at the timeout instead of moving on to the next frame.
                for (Int32 i = 0; i < baFramesToSend.GetLength(0); i++)
                {
                    //**************************************************
                    // send UDP frame
                    udpClient.Send(baFramesToSend[i], baFramesToSend[i].Length);
                    // get response
                    byte[] baReceivedBytes = udpClient.Receive(ref iepRemoteIP);
                    //**************************************************

                    if (iepRemoteIP.Address.ToString() != strIPAddressIN)
                    {
                        // The comparison is on text, so the caller's string must match the form
                        // IPAddress.ToString produces for the same address, or every reply is
                        // rejected.
                        throw new Exception("ReadSdoQuestions : SendQuestionsReceiveAnswers : A UDP packet was received from ip address " + iepRemoteIP.Address.ToString() + " instead of " + strIPAddressIN);
                    }

                    //no proper answer received
                    if (baReceivedBytes.Length != baFramesToSend[i].Length)
                    {
                        // Equal length means the reply holds 12 + 8 × count bytes, so once the
                        // counts also match, the entry loop below stays inside the array.
                        throw new Exception("ReadSdoQuestions : SendQuestionsReceiveAnswers : Number of received bytes is different from number of send bytes");
                    }

                    //check answer header
                    UInt16 wHeader_Identifier = BitConverter.ToUInt16(baReceivedBytes, 0); //identifies the UDP payload as being HMI message
                    UInt16 wHeader_Packet_number = BitConverter.ToUInt16(baReceivedBytes, 2); //unique packet identifier, needs to be the same as the packet sent to Mk5
                    UInt16 wHeader_Command_pending = BitConverter.ToUInt16(baReceivedBytes, 4); //command pending or command pending data transfer must be 0
                    UInt16 wHeader_Num_objects_read = BitConverter.ToUInt16(baReceivedBytes, 8); //maximum answers possible limit & number of returned data set
                    // Offset 10 holds the zero padding written by the frame builder; the reply
                    // must carry the same two bytes there.
                    UInt16 wHeader_Packet_size = BitConverter.ToUInt16(baReceivedBytes, 10);

                    // Read back from the built frame rather than recomputed, so the comparison
                    // uses exactly the bytes that were sent.
                    UInt16 wHeaderSend_Packet_number = BitConverter.ToUInt16(baFramesToSend[i], 2); //unique packet identifier
                    UInt16 wHeaderSend_Command_pending = BitConverter.ToUInt16(baFramesToSend[i], 4);
                    UInt16 wHeaderSend_Num_objects_read = BitConverter.ToUInt16(baFramesToSend[i], 8); //number of questions sent
                    UInt16 wHeaderSend_Packet_size = BitConverter.ToUInt16(baFramesToSend[i], 10);

                    // All five checks must pass: the reply identifier is 0xD0C0 rather than the
                    // request's 0xE0F0, and the sequence number, offset-4 value, count and
                    // offset-10 bytes equal the request's; offset 6 is not compared.
                    if (wHeader_Identifier == (UInt16)0xD0C0
                        && wHeaderSend_Packet_number == wHeader_Packet_number
                        && wHeaderSend_Command_pending == wHeader_Command_pending
                        && wHeaderSend_Num_objects_read == wHeader_Num_objects_read
                        && wHeaderSend_Packet_size == wHeader_Packet_size
                        )
                    {
                        //**************************************************
                        for (Int32 j = 0; j < wHeader_Num_objects_read; j++)
                        {
                            // Each reply entry is 8 bytes starting at 12 + j × 8; skipping its
                            // first byte leaves the index, subindex and 4 data bytes for
                            // ReadSdoAnswer. Example: entry 2 is copied from bytes 29 through 35.
                            Byte[] baReceivedAnswer = new Byte[7];
                            for (int k = 0; k < 7; k++)
                            {
                                baReceivedAnswer[k] = baReceivedBytes[13 + j * 8 + k];
                            }
                            // Answers accumulate across frames in question order; a mismatch in a
                            // later frame throws, and the answers parsed from earlier frames are
                            // lost with it.
                            lstAnswers.Add(new ReadSdoAnswer(baReceivedAnswer));
                        }
                    }
                    else
                    {
                        throw new Exception("ReadSdoQuestions : SendQuestionsReceiveAnswers : Header UDP payload is different from expected header");
                    }
                }
                //**************************************************

                // close connection
                udpClient.Close();

                // Reached only when every frame was answered and accepted.
                return lstAnswers;
            }
            // Transfer unhandled exceptions
            catch (Exception ex)
            {
                // udpClient is still null when the constructor itself fails, for example when the
                // port is taken, so there is nothing to close.
                if (udpClient != null)
                    udpClient.Close();
                throw ex;
            }
        }


        /// <summary>
        /// Same exchange as the overload above, but the receive timeout is chosen by the caller,
        /// and when the length or header checks fail, a hex dump of both frames is appended to the
        /// exception message.
        /// </summary>
        public ReadSdoAnswers SendQuestionsReceiveAnswers(string strIPAddressIN, int ReceiveTimeout)
        {
            ReadSdoAnswers lstAnswers = new ReadSdoAnswers();
            //Create and open UDP connection
            UdpClient udpClient = null;
            try
            {
                //**************************************************
                // open connection with Mk5
                udpClient = new UdpClient(1800);
                // Passed straight to the socket in milliseconds; 0 or -1 waits without limit, so a
                // lost reply then blocks the call indefinitely.
                udpClient.Client.ReceiveTimeout = ReceiveTimeout; //default value is infinite, this means that receive never times out
                udpClient.Connect(IPAddress.Parse(strIPAddressIN), 1800);

                IPEndPoint iepRemoteIP = new IPEndPoint(IPAddress.Parse(strIPAddressIN), 1800);
                //**************************************************

                byte[][] baFramesToSend = GetReadSdoQuestionFrames();

                for (Int32 i = 0; i < baFramesToSend.GetLength(0); i++)
                {
                    //**************************************************
                    // send UDP frame
                    udpClient.Send(baFramesToSend[i], baFramesToSend[i].Length);
                    // get response
                    byte[] baReceivedBytes = udpClient.Receive(ref iepRemoteIP);
                    //**************************************************

                    if (iepRemoteIP.Address.ToString() != strIPAddressIN)
                    {
                        throw new Exception("ReadSdoQuestions : SendQuestionsReceiveAnswers : A UDP packet was received from ip address " + iepRemoteIP.Address.ToString() + " instead of " + strIPAddressIN);
                    }

                    //no proper answer received
                    if (baReceivedBytes.Length != baFramesToSend[i].Length)
                    {
                        // Dump format: "SND : ", the 12 header bytes as two hex digits each, " |
                        // ", then the entry bytes; the reply follows in the same form after "RCV :
                        // ".
                        String strException = Environment.NewLine + "SND : ";
                        for (Int32 j = 0; j < Math.Min(12, baFramesToSend[i].Length); j++)
                            strException += baFramesToSend[i][j].ToString("X2");
                        strException += " | ";
                        for (Int32 j = 12; j < baFramesToSend[i].Length; j++)
                            strException += baFramesToSend[i][j].ToString("X2");

                        strException += Environment.NewLine + "RCV : ";
                        // Math.Min stops a reply shorter than 12 bytes from being read past its
                        // end, and the loop after " | " then runs zero times.
                        for (Int32 j = 0; j < Math.Min(12, baReceivedBytes.Length); j++)
                            strException += baReceivedBytes[j].ToString("X2");
                        strException += " | ";
                        for (Int32 j = 12; j < baReceivedBytes.Length; j++)
                            strException += baReceivedBytes[j].ToString("X2");
                        strException += Environment.NewLine;

                        throw new Exception("ReadSdoQuestions : SendQuestionsReceiveAnswers : Number of received bytes is different from number of send bytes" + strException);
                    }

                    //check answer header
                    UInt16 wHeaderSend_Packet_number = BitConverter.ToUInt16(baFramesToSend[i], 2); //unique packet identifier
                    UInt16 wHeaderSend_Command_pending = BitConverter.ToUInt16(baFramesToSend[i], 4);
                    UInt16 wHeaderSend_Num_objects_read = BitConverter.ToUInt16(baFramesToSend[i], 8); //number of questions sent
                    UInt16 wHeaderSend_Packet_size = BitConverter.ToUInt16(baFramesToSend[i], 10);

                    UInt16 wHeader_Identifier = BitConverter.ToUInt16(baReceivedBytes, 0); //identifies the UDP payload as being HMI message
                    UInt16 wHeader_Packet_number = BitConverter.ToUInt16(baReceivedBytes, 2); //unique packet identifier, needs to be the same as the packet sent to Mk5
                    UInt16 wHeader_Command_pending = BitConverter.ToUInt16(baReceivedBytes, 4); //command pending or command pending data transfer must be 0
                    UInt16 wHeader_Num_objects_read = BitConverter.ToUInt16(baReceivedBytes, 8); //maximum answers possible limit & number of returned data set
                    UInt16 wHeader_Packet_size = BitConverter.ToUInt16(baReceivedBytes, 10);

                    if (wHeader_Identifier == (UInt16)0xD0C0
                        && wHeaderSend_Packet_number == wHeader_Packet_number
                        && wHeaderSend_Command_pending == wHeader_Command_pending
                        && wHeaderSend_Num_objects_read == wHeader_Num_objects_read
                        && wHeaderSend_Packet_size == wHeader_Packet_size
                        )
                    {
                        //**************************************************
                        for (Int32 j = 0; j < wHeader_Num_objects_read; j++)
                        {
                            Byte[] baReceivedAnswer = new Byte[7];
                            for (int k = 0; k < 7; k++)
                            {
                                baReceivedAnswer[k] = baReceivedBytes[13 + j * 8 + k];
                            }
                            lstAnswers.Add(new ReadSdoAnswer(baReceivedAnswer));
                        }
                    }
                    else
                    {
                        // Same dump as for the length mismatch, so the differing header field can
                        // be read off the two lines.
                        String strException = Environment.NewLine + "SND : ";
                        for (Int32 j = 0; j < Math.Min(12, baFramesToSend[i].Length); j++)
                            strException += baFramesToSend[i][j].ToString("X2");
                        strException += " | ";
                        for (Int32 j = 12; j < baFramesToSend[i].Length; j++)
                            strException += baFramesToSend[i][j].ToString("X2");

                        strException += Environment.NewLine + "RCV : ";
                        for (Int32 j = 0; j < Math.Min(12, baReceivedBytes.Length); j++)
                            strException += baReceivedBytes[j].ToString("X2");
                        strException += " | ";
                        for (Int32 j = 12; j < baReceivedBytes.Length; j++)
                            strException += baReceivedBytes[j].ToString("X2");
                        strException += Environment.NewLine;

                        throw new Exception("ReadSdoQuestions : SendQuestionsReceiveAnswers : Header UDP payload is different from expected header" + strException);
                    }
                }
                //**************************************************

                // close connection
                udpClient.Close();

                return lstAnswers;
            }
            // Transfer unhandled exceptions
            catch (Exception ex)
            {
                if (udpClient != null)
                    udpClient.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Like SendQuestionsReceiveAnswers with its fixed 10 s timeout, but keeps each reply
        /// entry's first byte as a status byte and returns ReadSdoAnswerHeaders, which can report
        /// for each question whether it failed. Frame building, validation and error handling are
        /// the same.
        /// </summary>
        public ReadSdoAnswerHeaders SendQuestionsReceiveAnswerHeaders(string strIPAddressIN)
        {
            ReadSdoAnswerHeaders lstAnswers = new ReadSdoAnswerHeaders();
            //Create and open UDP connection
            UdpClient udpClient = null;
            try
            {
                //**************************************************
                // open connection with Mk5
                udpClient = new UdpClient(1800);
                udpClient.Client.ReceiveTimeout = 10000; //default value is infinite, this means that receive never times out
                udpClient.Connect(IPAddress.Parse(strIPAddressIN), 1800);

                IPEndPoint iepRemoteIP = new IPEndPoint(IPAddress.Parse(strIPAddressIN), 1800);
                //**************************************************

                byte[][] baFramesToSend = GetReadSdoQuestionFrames();

                for (Int32 i = 0; i < baFramesToSend.GetLength(0); i++)
                {
                    //**************************************************
                    // send UDP frame
                    udpClient.Send(baFramesToSend[i], baFramesToSend[i].Length);
                    // get response
                    byte[] baReceivedBytes = udpClient.Receive(ref iepRemoteIP);
                    //**************************************************

                    if (iepRemoteIP.Address.ToString() != strIPAddressIN)
                    {
                        throw new Exception("ReadSdoQuestions : SendQuestionsReceiveAnswers : A UDP packet was received from ip address " + iepRemoteIP.Address.ToString() + " instead of " + strIPAddressIN);
                    }

                    //no proper answer received
                    if (baReceivedBytes.Length != baFramesToSend[i].Length)
                    {
                        throw new Exception("ReadSdoQuestions : SendQuestionsReceiveAnswers : Number of received bytes is different from number of send bytes");
                    }

                    //check answer header
                    UInt16 wHeader_Identifier = BitConverter.ToUInt16(baReceivedBytes, 0); //identifies the UDP payload as being HMI message
                    UInt16 wHeader_Packet_number = BitConverter.ToUInt16(baReceivedBytes, 2); //unique packet identifier, needs to be the same as the packet sent to Mk5
                    UInt16 wHeader_Command_pending = BitConverter.ToUInt16(baReceivedBytes, 4); //command pending or command pending data transfer must be 0
                    UInt16 wHeader_Num_objects_read = BitConverter.ToUInt16(baReceivedBytes, 8); //maximum answers possible limit & number of returned data set
                    UInt16 wHeader_Packet_size = BitConverter.ToUInt16(baReceivedBytes, 10);

                    UInt16 wHeaderSend_Packet_number = BitConverter.ToUInt16(baFramesToSend[i], 2); //unique packet identifier
                    UInt16 wHeaderSend_Command_pending = BitConverter.ToUInt16(baFramesToSend[i], 4);
                    UInt16 wHeaderSend_Num_objects_read = BitConverter.ToUInt16(baFramesToSend[i], 8); //number of questions sent
                    UInt16 wHeaderSend_Packet_size = BitConverter.ToUInt16(baFramesToSend[i], 10);

                    if (wHeader_Identifier == (UInt16)0xD0C0
                        && wHeaderSend_Packet_number == wHeader_Packet_number
                        && wHeaderSend_Command_pending == wHeader_Command_pending
                        && wHeaderSend_Num_objects_read == wHeader_Num_objects_read
                        && wHeaderSend_Packet_size == wHeader_Packet_size
                        )
                    {
                        //**************************************************
                        for (Int32 j = 0; j < wHeader_Num_objects_read; j++)
                        {
                            // Takes the whole 8-byte entry starting at 12 + j × 8, status byte
                            // included; entry 2 spans bytes 28 through 35.
                            Byte[] baReceivedAnswer = new Byte[8]; //it will directly be added to lstReadSdoAnswerHeader
                            for (int k = 0; k < 8; k++)
                            {
                                baReceivedAnswer[k] = baReceivedBytes[12 + j * 8 + k];
                            }
                            lstAnswers.Add(new ReadSdoAnswerHeader(baReceivedAnswer));
                        }
                    }
                    else
                    {
                        throw new Exception("ReadSdoQuestions : SendQuestionsReceiveAnswers : Header UDP payload is different from expected header");
                    }
                }
                //**************************************************

                // close connection
                udpClient.Close();
                // After Close, the reference is dropped and GC.Collect forces a full collection
                // before returning; the catch path closes and clears the reference but does not
                // collect.
                udpClient = null;
                GC.Collect();

                return lstAnswers;
            }
            // Transfer unhandled exceptions
            catch (Exception ex)
            {
                if (udpClient != null)
                {
                    udpClient.Close();
                    udpClient = null;
                }
                throw ex;
            }
        }
    }

    /// <summary>
    /// One question made of a 16-bit index and an 8-bit subindex; AddQuestion compares these two
    /// values, not object identity.
    /// </summary>
    class ReadSdoQuestion
    {
        private UInt16 _wIndex;
        private Byte _bSubIndex;

        public ReadSdoQuestion(UInt16 wIndexIN, Byte bSubIndexIN)
        {
            _wIndex = wIndexIN;
            _bSubIndex = bSubIndexIN;
        }

        public UInt16 GetIndex()
        {
            return _wIndex;
        }

        public Byte GetSubIndex()
        {
            return _bSubIndex;
        }

        /// <summary>
        /// Returns 3 bytes: the index in host byte order from BitConverter, then the subindex.
        /// Example on a little-endian host: index 0x1234 with subindex 5 gives 34 12 05.
        /// </summary>
        public Byte[] GetBytes()
        {
            List<byte> lstReturn = new List<byte>();
            lstReturn.AddRange(BitConverter.GetBytes(_wIndex));
            lstReturn.Add(_bSubIndex);
            return lstReturn.ToArray();
        }
    }

    //-----------------------------------------------
    //-----------------------------------------------
    //-----------------------------------------------

    public class DWORD
    {
        /// <summary>
        /// Set once by the internal constructor and never changed, so only this assembly can create
        /// instances.
        /// </summary>
        private UInt32 _dwData;

        internal DWORD(UInt32 dwDataIN)
        {
            _dwData = dwDataIN;
        }

        //-----------------------------
        public Boolean GetBit(Int32 IndexIN)
        {
            // Bit 0 is the least significant; for the value 0x00000005, bits 0 and 2 return true
            // and all others false.
            if (IndexIN < 0 || IndexIN > 31)
                throw new Exception("DWORD : GetBit : Please use the range [0,31] as bit index");

            return (((_dwData >> IndexIN) & (UInt32)1) == (UInt32)1);
        }

        /// <summary>
        /// BitConverter.GetBytes follows host order, so on a little-endian host index 0 is the
        /// lowest-order byte: 0x12345678 gives 0x78 for index 0 and 0x12 for index 3.
        /// </summary>
        public Byte GetByte(Int32 IndexIN)
        {
            if (IndexIN < 0 || IndexIN > 3)
                throw new Exception("DWORD : GetByte : Please use the range [0,3] as byte index");

            //Little Indian
            return BitConverter.GetBytes(_dwData)[IndexIN];
        }

        /// <summary>
        /// On a little-endian host index 0 is the low 16 bits and index 1 the high 16 bits:
        /// 0x12345678 gives 0x5678 and 0x1234.
        /// </summary>
        public UInt16 GetUshort(Int32 IndexIN)
        {
            if (IndexIN < 0 || IndexIN > 1)
                throw new Exception("DWORD : GetWord : Please use the range [0,1] as word index");

            //Little Indian
            return BitConverter.ToUInt16(BitConverter.GetBytes(_dwData), IndexIN * 2);
        }
        /// <summary>
        /// Same halves as GetUshort, read as signed: a half of 0xFFFF returns -1 and 0x8000 returns
        /// -32768.
        /// </summary>
        public Int16 GetShort(Int32 IndexIN)
        {
            if (IndexIN < 0 || IndexIN > 1)
                throw new Exception("DWORD : GetWord : Please use the range [0,1] as word index");

            //Little Indian
            return BitConverter.ToInt16(BitConverter.GetBytes(_dwData), IndexIN * 2);
        }

        /// <summary>
        /// Returns the stored value unchanged; no byte reordering happens here.
        /// </summary>
        public UInt32 GetDWord()
        {
            //Little Indian
            return _dwData;
        }
    }

    /// <summary>
    /// One plain answer, parsed from the 7 bytes that follow a reply entry's status byte.
    /// </summary>
    class ReadSdoAnswer
    {
        private UInt16 _wIndex;
        private Byte _bSubIndex;
        private DWORD _dwData;

        /// <summary>
        /// Expects at least 7 bytes: index at 0–1, subindex at 2, data at 3–6, with multi-byte
        /// fields in host byte order.
        /// </summary>
        public ReadSdoAnswer(Byte[] I_SI_DIN)
        {
            _wIndex = BitConverter.ToUInt16(I_SI_DIN, 0);
            _bSubIndex = I_SI_DIN[2];
            _dwData = new DWORD(BitConverter.ToUInt32(I_SI_DIN, 3));
        }

        //-----------------------------
        public UInt16 GetIndex()
        {
            return _wIndex;
        }

        public Byte GetSubIndex()
        {
            return _bSubIndex;
        }

        public DWORD GetData()
        {
            return _dwData;
        }
    }
    //-----------------------------------------------
    //-----------------------------------------------
    //-----------------------------------------------

    public class ReadSdoAnswers
    {
        /// <summary>
        /// Duplicate pairs can enter through Add(ReadSdoAnswers); lookups return the first match.
        /// </summary>
        private List<ReadSdoAnswer> _lstReadSdoAnswer;

        public ReadSdoAnswers()
        {
            _lstReadSdoAnswer = new List<ReadSdoAnswer>();
        }

        internal void Add(ReadSdoAnswer ReadSdoAnswerIN)
        {
            _lstReadSdoAnswer.Add(ReadSdoAnswerIN);
        }

        /// <summary>
        /// Appends the other collection's answers after these ones, keeping their order, and leaves
        /// the other collection unchanged.
        /// </summary>
        internal void Add(ReadSdoAnswers ReadSdoAnswersIN)
        {
            for (Int32 i = 0; i < ReadSdoAnswersIN._lstReadSdoAnswer.Count; i++)
            {
                this.Add(ReadSdoAnswersIN._lstReadSdoAnswer[i]);
            }
        }

        /// <summary>
        /// Linear search for the first answer with this index and subindex; throws when none
        /// matches, so callers must ask only for pairs that were added as questions and answered.
        /// </summary>
        public DWORD this[UInt16 wIndexIN, Byte bSubIndexIN]
        {
            get
            {
                for (Int32 i = 0; i < _lstReadSdoAnswer.Count; i++)
                {
                    // & evaluates both comparisons instead of short-circuiting; the result is the
                    // same as with &&.
                    if (_lstReadSdoAnswer[i].GetIndex() == wIndexIN & _lstReadSdoAnswer[i].GetSubIndex() == bSubIndexIN)
                    {
                        return _lstReadSdoAnswer[i].GetData();
                    }
                }
                throw new Exception("ReadSdoAnswers : this : (0x" + wIndexIN.ToString("X") + " | " + wIndexIN.ToString() + "," + bSubIndexIN.ToString() + ") was not found amongst the possible combinations");
            }
        }

        /// <summary>
        /// Concatenates the 4-byte data of every answer with this index, in stored order, so three
        /// matching subindexes yield 12 bytes; with no match the stream is empty and no exception
        /// is thrown.
        /// </summary>
        public MemoryStream this[UInt16 wIndexIN]
        {
            get
            {
                MemoryStream msReturn = new MemoryStream();
                for (Int32 i = 0; i < _lstReadSdoAnswer.Count; i++)
                {
                    if (_lstReadSdoAnswer[i].GetIndex() == wIndexIN)
                    {
                        msReturn.Write(BitConverter.GetBytes(_lstReadSdoAnswer[i].GetData().GetDWord()), 0, 4);
                    }
                }
                // Write leaves Position at the end of the data, so readers must seek to 0 before
                // reading.
                return msReturn;
            }
        }
    }

    /// <summary>
    /// Answer entry that keeps the leading status byte of the 8-byte reply entry.
    /// </summary>
    class ReadSdoAnswerHeader
    {
        private UInt16 _wIndex;
        private Byte _bSubIndex;
        private Byte _bHeader;
        private DWORD _dwData;

        /// <summary>
        /// Expects 8 bytes: status at 0, index at 1–2, subindex at 3, data at 4–7.
        /// </summary>
        public ReadSdoAnswerHeader(Byte[] I_SI_DIN)
        {
            _bHeader = I_SI_DIN[0];
            _wIndex = BitConverter.ToUInt16(I_SI_DIN, 1);
            _bSubIndex = I_SI_DIN[3];
            _dwData = new DWORD(BitConverter.ToUInt32(I_SI_DIN, 4));
        }

        //-----------------------------
        public UInt16 GetIndex()
        {
            return _wIndex;
        }

        public Byte GetSubIndex()
        {
            return _bSubIndex;
        }

        public Byte GetHeader()
        {
            return _bHeader;
        }

        public DWORD GetData()
        {
            return _dwData;
        }
    }
    //-----------------------------------------------
    //-----------------------------------------------
    //-----------------------------------------------

    public class ReadSdoAnswerHeaders
    {
        /// <summary>
        /// Entries from SendQuestionsReceiveAnswerHeaders, in arrival order.
        /// </summary>
        private List<ReadSdoAnswerHeader> _lstReadSdoAnswerHeader;

        public ReadSdoAnswerHeaders()
        {
            _lstReadSdoAnswerHeader = new List<ReadSdoAnswerHeader>();
        }

        internal void Add(ReadSdoAnswerHeader ReadSdoAnswerIN)
        {
            _lstReadSdoAnswerHeader.Add(ReadSdoAnswerIN);
        }

        /// <summary>
        /// Returns false only when the first matching entry's status byte is exactly 0x80; any
        /// other value counts as success. Throws when the pair is absent.
        /// </summary>
        public Boolean this[UInt16 wIndexIN, Byte bSubIndexIN]
        {
            get
            {
                for (Int32 i = 0; i < _lstReadSdoAnswerHeader.Count; i++)
                {
                    if (_lstReadSdoAnswerHeader[i].GetIndex() == wIndexIN & _lstReadSdoAnswerHeader[i].GetSubIndex() == bSubIndexIN)
                    {
                        if (_lstReadSdoAnswerHeader[i].GetHeader() == 0x80)
                            return false; // ERROR
                        else
                            return true; // OK

                    }
                }
                throw new Exception("ReadSdoAnswers : this : (0x" + wIndexIN.ToString("X") + " | " + wIndexIN.ToString() + "," + bSubIndexIN.ToString() + ") was not found amongst the possible combinations");
            }
        }

        /// <summary>
        /// Same lookup as the indexer, but the status byte is not consulted, so data from an entry
        /// marked 0x80 is returned as it stands.
        /// </summary>
        public DWORD GetData(UInt16 wIndexIN, Byte bSubIndexIN)
        {
            for (Int32 i = 0; i < _lstReadSdoAnswerHeader.Count; i++)
            {
                if (_lstReadSdoAnswerHeader[i].GetIndex() == wIndexIN & _lstReadSdoAnswerHeader[i].GetSubIndex() == bSubIndexIN)
                {
                    return _lstReadSdoAnswerHeader[i].GetData();
                }
            }
            throw new Exception("ReadSdoAnswers : this : (0x" + wIndexIN.ToString("X") + " | " + wIndexIN.ToString() + "," + bSubIndexIN.ToString() + ") was not found amongst the possible combinations");
        }
    }
}
