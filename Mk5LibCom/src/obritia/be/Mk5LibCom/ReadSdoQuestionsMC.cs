namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// Collects the read questions of several controllers, keyed by IP address, and sends them in
    /// rounds so every controller gets its next frame in the same round.
    /// </summary>
    public class ReadSdoQuestionsMC
    {
        private System.Collections.Generic.List<ReadSdoQuestionsC> _lstReadSdoQuestionsOneController;

        public ReadSdoQuestionsMC()
        {
            _lstReadSdoQuestionsOneController = new System.Collections.Generic.List<ReadSdoQuestionsC>();
        } //end constructor

        public void AddReadSdoQuestionsOneController(string IPAddressIN, ReadSdoQuestions ReadSdoQuestionsIN)
        {
            // The IP address must be unique, because replies are matched back to their request by
            // the sender's address alone.
            for (int i = 0; i < _lstReadSdoQuestionsOneController.Count; i++)
            {
                if (_lstReadSdoQuestionsOneController[i].GetIPAddress() == IPAddressIN)
                {
                    throw new System.Exception("ReadSdoQuestionsMultipleControllers : AddReadSdoQuestionsOneController : ReadSdoQuestions were already added for the controller with ip address " + IPAddressIN);
                }
            }
            _lstReadSdoQuestionsOneController.Add(new ReadSdoQuestionsC(IPAddressIN, ReadSdoQuestionsIN));
        } //end method

        /// <summary>
        /// For each controller we add, one at a time, the Frame questions in an udpClient, from here we receive their answers and put them together in a ReadSdoAnswersMC.
        /// </summary>
        /// <returns></returns>
        public ReadSdoAnswersMC SendReceive()
        {
            ReadSdoAnswersMC iReadSdoAnswersMC = new ReadSdoAnswersMC();   //deze gaan we straks opvullen 
            System.Net.Sockets.UdpClient iUdpClient = null;
            try
            {
                // Binds local port 1800, the same port the controllers are addressed on, so only
                // one instance can run at a time on this machine.
                iUdpClient = new System.Net.Sockets.UdpClient(1800);
                iUdpClient.Client.ReceiveTimeout = 10000;                                            //We have 10 s timeout.
                // Placeholder only; Receive overwrites it with the sender of each datagram.
                System.Net.IPEndPoint iIP_PORT = new System.Net.IPEndPoint(0x0000000000000000, 0);   //niveau: this is een object waarvan de waarde gelijk gaat zijn aan het laatste IPENDPOINT ontvangen via iUdpClient.Receive(ref iIP_PORT). 
                IP_UDPPL[][] iAdaptedFormat = this.AdaptFormat();                                    //dus een iets omstandige methode: we versturen alles (tot op zeker hoogtr parallel) maar we lezen het resultaat 1 x per controller
                // Each round i holds at most one frame per controller. With controllers of 3, 1
                // and 2 frames there are 3 rounds, of 3, 2 and 1 frames.
                for (int i = 0; i < iAdaptedFormat.GetLength(0); i++)
                {                                                                                    //i loopt hier over de verschillende frames, met lengte = max aantal requests gesommeerd van alle controllers. Normaal loopt de for-loop over de requests.  
                    for (int j = 0; j < iAdaptedFormat[i].GetLength(0); j++)                         //j loopt over de verschillende controllers, dus als er 3 controllers zijn dan hier maximaal 3
                    {
                        iUdpClient.Send(iAdaptedFormat[i][j].GetUdpPayload(), iAdaptedFormat[i][j].GetUdpPayload().Length, new System.Net.IPEndPoint(System.Net.IPAddress.Parse(iAdaptedFormat[i][j].GetIpAddress()), 1800));  //dit is de verzendding
                    }
                    // Gives the controllers time to answer before the replies are read.
                    System.Threading.Thread.Sleep(60);
                    // Reads one reply per controller in this round. A missing reply makes Receive throw
                    // after the 10 s timeout.
                    for (int r = 0; r < iAdaptedFormat[i].GetLength(0); r++)
                    {
                        byte[] iFRAME = iUdpClient.Receive(ref iIP_PORT);         // this actually receives a response
                        byte[] iUDP = null;
                        for (int j = 0; j < iAdaptedFormat[i].GetLength(0); j++)
                        {
                            // A reply is matched to the request that went to the same address in
                            // this round. A late reply from an earlier round is checked against
                            // the wrong frame and fails the header check.
                            if (iAdaptedFormat[i][j].GetIpAddress() == iIP_PORT.Address.ToString())   // we willen decoderen per controller
                            {
                                iUDP = iAdaptedFormat[i][j].GetUdpPayload();
                                break;
                            }
                        }
                        if (iUDP == null)                               //dit is een soort foutafhandeling als het IP-adres niet herkend wordt. 
                        {
                            throw new System.Exception(i + " ++ " + iIP_PORT.Address.ToString());
                        }
                        // The reply must be as long as the request, so the answer slots line up
                        // with the question slots.
                        if (iFRAME.Length != iUDP.Length)
                        {
                            throw new System.Exception("SimulateMultipleControllers : SendReceive : Number of received bytes is different from number of send bytes");
                        }
                        //vanaf hier gaan we het UDP-packet parsen
                        ushort iID = System.BitConverter.ToUInt16(iFRAME, 0);
                        ushort iLENGTH_Questions = System.BitConverter.ToUInt16(iFRAME, 2);
                        ushort iINDEX_Questions = System.BitConverter.ToUInt16(iFRAME, 4);
                        ushort iNRFRAMES_Questions = System.BitConverter.ToUInt16(iFRAME, 8);
                        ushort iNRFRAME_Questions = System.BitConverter.ToUInt16(iFRAME, 10);
                        ushort iLENGTH_Questions_Check = System.BitConverter.ToUInt16(iUDP, 2);
                        ushort iINDEX_Questions_Check = System.BitConverter.ToUInt16(iUDP, 4);
                        ushort iNRFRAMES_Questions_Check = System.BitConverter.ToUInt16(iUDP, 8);
                        ushort iNRFRAME_Questions_Check = System.BitConverter.ToUInt16(iUDP, 10);
                        ReadSdoAnswers iReadSdoAnswers = new ReadSdoAnswers();   //we leggen alle received response data in deze een object aan
                        // Besides the reply id 0xD0C0, the length, index and frame-count fields at
                        // bytes 2, 4, 8 and 10 must echo the request. Bytes 6 and 12 are not
                        // compared.
                        if ((iID == (ushort)0xD0C0) && (iLENGTH_Questions == iLENGTH_Questions_Check) && (iINDEX_Questions == iINDEX_Questions_Check) && (iNRFRAMES_Questions == iNRFRAMES_Questions_Check) && (iNRFRAME_Questions == iNRFRAME_Questions_Check))
                        {
                            // The count field at offset 8 gives the number of answers. Each answer
                            // takes 8 bytes from offset 12, and its first byte is skipped. Answer
                            // x = 2 uses bytes 29 to 35.
                            for (int x = 0; x < iNRFRAMES_Questions; x++)
                            {
                                byte[] iSdodatafields = new byte[7];          //           1 enkel simple sdoAnswer bevat 7  databytes
                                for (int y = 0; y < 7; y++)
                                {
                                    iSdodatafields[y] = iFRAME[13 + 8 * x + y];
                                }
                                iReadSdoAnswers.Add(new ReadSdoAnswer(iSdodatafields));   
                            }
                        }
                        else
                        {
                            throw new System.Exception("SimulateMultipleControllers : SendReceive : Header received UDP payload is different from expected header");
                        }
                        // Each reply is added separately, so a controller with several frames gets
                        // one entry per frame. The duplicate handling is inside ReadSdoAnswersMC.
                        iReadSdoAnswersMC.AddReadSdoAnswersOneController(new ReadSdoAnswersC(iIP_PORT.Address.ToString(), iReadSdoAnswers));
                    }    //this for program of reading all the received packets is needed, because we have an array .
                }              // for-lus over i
            } // try 
            catch (System.Exception ex)
            {
                // Rethrowing this way resets the stack trace to this line.
                throw ex;
            }
            finally
            {
                if (iUdpClient != null)
                {
                    iUdpClient.Close();
                }
            } //end final.

            return iReadSdoAnswersMC;
        } //end method SendReceive()

        /// <summary>
        /// Transposes the per-controller frame lists into rounds. A controller is left out of the
        /// rounds past its last frame. The loop ends at the first round in which no controller has
        /// a frame left, and that empty round is not kept.
        /// </summary>
        private IP_UDPPL[][] AdaptFormat()  
        {
            System.Collections.Generic.List<IP_UDPPL[]> lstIP_UDPPL = new System.Collections.Generic.List<IP_UDPPL[]>();
            bool boolAllTransmitted;
            int i = 0;
            do
            {
                boolAllTransmitted = true;
                System.Collections.Generic.List<IP_UDPPL> lstOneIP_UDPPL = new System.Collections.Generic.List<IP_UDPPL>();
                for (int j = 0; j < _lstReadSdoQuestionsOneController.Count; j++)
                {
                    byte[][] JobQuestionFrames = _lstReadSdoQuestionsOneController[j].GetReadSdoQuestions().GetReadSdoQuestionFrames();
                    // True when controller j has no frame at index i, that is, it is finished.
                    bool boolTransmits = (i >= JobQuestionFrames.GetLength(0));
                    if (!boolTransmits)
                    {
                        lstOneIP_UDPPL.Add(new IP_UDPPL(_lstReadSdoQuestionsOneController[j].GetIPAddress(), JobQuestionFrames[i]));
                    }
                    boolAllTransmitted &= boolTransmits;
                } //end for-loop
                if (!boolAllTransmitted)
                {
                    lstIP_UDPPL.Add(lstOneIP_UDPPL.ToArray());
                }
                i++;
            } while (!boolAllTransmitted);

            return lstIP_UDPPL.ToArray();
        } //end method AdaptFormat()
    } //end class
}
