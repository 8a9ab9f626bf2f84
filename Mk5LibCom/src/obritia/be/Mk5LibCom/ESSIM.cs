/*
 * Talks to one device over UDP port 1800. Read sends a fixed 12-byte request, checks the reply
 * header, then parses five 68-byte input blocks and thirty 16-byte process data blocks into
 * INPUTBUFFER and PDO objects. Write sends the same kind of header followed by the current state
 * of the five OUTPUTBUFFERs. Callers set that state through the DO bit setters and CLO values, and
 * getBytes and OUTPUTBUFFER.GetBytes serialise it. Each call opens and closes its own UdpClient,
 * so Read and Write share only the buffer and PDO properties. Multi-byte fields use BitConverter
 * and so the machine's byte order, except the two swapped flow words in PDO.
 */
using System.Collections.Generic;

namespace obritia.be.Mk5LibCom
{
    public class ESSIM
    {
        private string IpAddress;

        public OUTPUTBUFFER[] OutputBuffers { get; private set; }
        public Dictionary<string, PDO> ProcessDataObjects { get; private set; }

        /// <summary>
        /// Null until the first Read whose reply header is accepted. Each such Read replaces the
        /// whole array, and slots whose present flag is not 1 stay null.
        /// </summary>
        public INPUTBUFFER[] InputBuffers { get; private set; }

        public ESSIM(string IPAddress)
        {
            this.IpAddress = IPAddress;

            // Five slots, matching the five type/REG pairs and five 68-byte blocks that getBytes
            // writes. The last two are Module.EMPTY, which gets REG 0.
            OutputBuffers = new OUTPUTBUFFER[5];

            OutputBuffers[0] = new OUTPUTBUFFER(Module.GRPH);
            OutputBuffers[1] = new OUTPUTBUFFER(Module.IO2);
            OutputBuffers[2] = new OUTPUTBUFFER(Module.IO34);
            OutputBuffers[3] = new OUTPUTBUFFER(Module.EMPTY);
            OutputBuffers[4] = new OUTPUTBUFFER(Module.EMPTY);

            ProcessDataObjects = new Dictionary<string, PDO>();

            // Keys are the strings "1" to "30". Each entry starts from 16 zero bytes, so byte 1 is
            // 0 and FlowPercentage stays null until Read replaces the entry.
            for (int i = 1; i <= 30; i++)
            {
                ProcessDataObjects.Add(i.ToString(), new PDO(new byte[16]));
            }
        }

        public void Read()
        {
            System.Net.Sockets.UdpClient iUdpClient = null;
            try
            {
                // Binding local port 1800 means Read and Write cannot run at the same time, and
                // the constructor throws if another socket holds the port.
                iUdpClient = new System.Net.Sockets.UdpClient(1800);
                // Receive throws a SocketException if no reply arrives within 10 s. The catch
                // below closes the socket and rethrows it.
                iUdpClient.Client.ReceiveTimeout = 10000;
                iUdpClient.Connect(System.Net.IPAddress.Parse(IpAddress), 1800);
                System.Net.IPEndPoint iIP_PORT = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(IpAddress), 1800);
                List<byte> output = new List<byte>();
                // The request is six 16-bit words. Only the third differs from Write's: 0x0064
                // here, 0x0065 there. The second and third words are what the reply must echo.
                output.AddRange(System.BitConverter.GetBytes((ushort)0xE0F0));
                output.AddRange(System.BitConverter.GetBytes((ushort)0x0000));
                output.AddRange(System.BitConverter.GetBytes((ushort)0x0064));
                output.AddRange(System.BitConverter.GetBytes((ushort)0x0000));
                output.AddRange(System.BitConverter.GetBytes((ushort)0x0000));
                output.AddRange(System.BitConverter.GetBytes((ushort)0x0000));
                byte[] iFRAME = output.ToArray();
                iUdpClient.Send(iFRAME, iFRAME.Length);
                byte[] iUDP = iUdpClient.Receive(ref iIP_PORT);
                ushort iID = System.BitConverter.ToUInt16(iUDP, 0);
                ushort iLENGTH = System.BitConverter.ToUInt16(iUDP, 2);
                ushort iINDEX = System.BitConverter.ToUInt16(iUDP, 4);
                ushort iLENGTH_Check = System.BitConverter.ToUInt16(iFRAME, 2);
                ushort iINDEX_Check = System.BitConverter.ToUInt16(iFRAME, 4);
                // A reply is accepted only if it starts with 0xD0C0 and repeats the request's
                // words at offsets 2 and 4. Otherwise the exception below reaches the catch, which
                // closes the socket.
                if ((iID == 0xD0C0) && (iLENGTH == iLENGTH_Check) && (iINDEX == iINDEX_Check))
                {
                    iUdpClient.Close();
                    // The array is replaced before byte 12 is checked. If that byte is not 1, the
                    // caller sees five null slots and the PDOs keep their previous values.
                    InputBuffers = new INPUTBUFFER[5];
                    if (iUDP[12] == 1)
                    {
                        for (int i = 0; i < InputBuffers.Length; i++)
                        {
                            // Byte 14+2i holds the type and byte 15+2i the present flag; for
                            // example, buffer 2 uses bytes 18 and 19.
                            if (iUDP[15 + (i * 2)] == 1)
                            {
                                byte tType = iUDP[14 + (i * 2)];

                                byte[] loBytes = new byte[68];

                                // Blocks start after the ten pair bytes, at 24 + 68*i, so buffer 2
                                // is copied from bytes 160 to 227. A reply too short for this
                                // makes Array.Copy throw.
                                System.Array.Copy(iUDP, 14 + (2 * InputBuffers.Length) + (68 * i), loBytes, 0, loBytes.Length);

                                InputBuffers[i] = new INPUTBUFFER(tType, loBytes);
                            }
                        }

                        for (int i = 0; i < 30; i++)
                        {
                            byte[] loBytes = new byte[16];

                            // PDO blocks follow all five input blocks, at 24 + 340 + 16*i. PDO "1"
                            // therefore comes from bytes 364 to 379, and a full reply needs at
                            // least 844 bytes.
                            System.Array.Copy(iUDP, 14 + (2 * InputBuffers.Length) + (68 * InputBuffers.Length) + (16 * i), loBytes, 0, loBytes.Length);

                            ProcessDataObjects[(i + 1).ToString()] = new PDO(loBytes);
                        }
                    }
                }
                else
                {
                    throw new System.Exception("SIM : Read : Header UDP payload is different from expected header");
                }
            }
            catch (System.Exception ex)
            {
                if (iUdpClient != null)
                {
                    iUdpClient.Close();
                }
                throw ex;
            }
        }

        public void Write()
        {
            System.Net.Sockets.UdpClient iUdpClient = null;
            try
            {
                // Uses the same port, timeout, header check and socket cleanup as Read. The reply
                // is only checked, never parsed.
                iUdpClient = new System.Net.Sockets.UdpClient(1800);
                iUdpClient.Client.ReceiveTimeout = 10000;
                iUdpClient.Connect(System.Net.IPAddress.Parse(IpAddress), 1800);
                System.Net.IPEndPoint iIP_PORT = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(IpAddress), 1800);
                List<byte> output = new List<byte>();
                output.AddRange(System.BitConverter.GetBytes((ushort)0xE0F0));
                output.AddRange(System.BitConverter.GetBytes((ushort)0x0000));
                output.AddRange(System.BitConverter.GetBytes((ushort)0x0065));
                output.AddRange(System.BitConverter.GetBytes((ushort)0x0000));
                output.AddRange(System.BitConverter.GetBytes((ushort)0x0000));
                output.AddRange(System.BitConverter.GetBytes((ushort)0x0000));
                // Appends the 352-byte body from getBytes, giving a 364-byte frame. Its offsets
                // match the reply layout Read parses: marker at 12, type/REG pairs from 14, blocks
                // from 24.
                output.AddRange(getBytes());
                byte[] iFRAME = output.ToArray();
                iUdpClient.Send(iFRAME, iFRAME.Length);
                byte[] iUDP = iUdpClient.Receive(ref iIP_PORT);
                ushort iID = System.BitConverter.ToUInt16(iUDP, 0);
                ushort iLENGTH = System.BitConverter.ToUInt16(iUDP, 2);
                ushort iINDEX = System.BitConverter.ToUInt16(iUDP, 4);
                ushort iLENGTH_Check = System.BitConverter.ToUInt16(iFRAME, 2);
                ushort iINDEX_Check = System.BitConverter.ToUInt16(iFRAME, 4);
                if ((iID == 0xD0C0) && (iLENGTH == iLENGTH_Check) && (iINDEX == iINDEX_Check))
                {
                    iUdpClient.Close();
                }
                else
                {
                    throw new System.Exception("SIM : Write : Header UDP payload is different from expected header");
                }
            }
            catch (System.Exception ex)
            {
                if (iUdpClient != null)
                {
                    iUdpClient.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// Builds the write body: bytes 0x01 and 0x00, then TYPE and REG for each of the five
        /// buffers, then each buffer's 68-byte block, for 2 + 10 + 340 = 352 bytes. The pair loop
        /// must finish before the block loop so that all pairs precede all blocks.
        /// </summary>
        private byte[] getBytes()
        {
            List<byte> output = new List<byte>();

            output.Add(0x01);
            output.Add(0x00);

            foreach (OUTPUTBUFFER o in OutputBuffers)
            {
                output.Add(o.TYPE);
                output.Add(o.REG);
            }

            foreach (OUTPUTBUFFER o in OutputBuffers)
            {
                output.AddRange(o.GetBytes());
            }

            return output.ToArray();
        }
    }

    /// <summary>
    /// Holds one output slot: the module type byte, a REG byte, and either a 16-bit digital word or
    /// eight current-loop words, depending on the module.
    /// </summary>
    public class OUTPUTBUFFER
    {
        public byte TYPE { get; private set; }
        public byte REG { get; private set; }

        public DO DIGITALOUTPUT { get; private set; }

        public CLO[] CURRENTLOOPOUTPUTS { get; private set; }


        /// <summary>
        /// REG is 1 for modules that get a digital word or current-loop outputs. Any other module
        /// gets REG 0 and leaves both DIGITALOUTPUT and CURRENTLOOPOUTPUTS null.
        /// </summary>
        public OUTPUTBUFFER(Module M)
        {
            TYPE = (byte)M;

            switch (M)
            {
                case Module.GRPH:
                case Module.IO2:
                case Module.IO5:
                    REG = 0x01;

                    DIGITALOUTPUT = new DO();

                    break;
                case Module.IO34:
                    REG = 0x01;

                    CURRENTLOOPOUTPUTS = new CLO[8];

                    for (int i = 0; i < CURRENTLOOPOUTPUTS.Length; i++)
                    {
                        CURRENTLOOPOUTPUTS[i] = new CLO();
                    }

                    break;
                default:

                    REG = 0x00;
                    break;
            }
        }

        /// <summary>
        /// Chooses the content by the raw TYPE byte rather than by Module, then pads with zeros to
        /// exactly 68 bytes. A digital word gives 2 bytes plus 66 zeros, eight current loops give
        /// 16 bytes plus 52 zeros, and any other type gives 68 zeros.
        /// </summary>
        public byte[] GetBytes()
        {
            List<byte> output = new List<byte>();

            switch (TYPE)
            {
                case 0x02:
                case 0x0b:
                case 0x0c:
                    output.AddRange(DIGITALOUTPUT.GetBytes());
                    break;
                case 0x16:
                    foreach (CLO co in CURRENTLOOPOUTPUTS)
                    {
                        output.AddRange(co.GetBytes());
                    }
                    break;
            }

            output.AddRange(new byte[68 - output.Count]);

            return output.ToArray();
        }
    }

    /// <summary>
    /// Sixteen digital outputs packed into one word, all off at the start. Bits can only be written
    /// through the indexer and leave the object only as the two bytes GetBytes returns.
    /// </summary>
    public class DO
    {
        private ushort Value;

        public DO()
        {
            Value = 0x0000;
        }

        public bool this[int i]
        {
            set
            {
                if (i < 0 || i > 15)
                {
                    throw new System.Exception("DI : Index out of bounds");
                }
                else
                {
                    // Bit i maps to the mask 1<<i; for example, i = 3 gives 0x0008. Setting ORs
                    // the mask in, and clearing ANDs with its complement, so other bits are left
                    // unchanged.
                    ushort iBitPattern = (ushort)(1 << i);

                    if (value == true)
                    {
                        Value |= iBitPattern;
                    }
                    else
                    {
                        Value &= (ushort)(~iBitPattern);
                    }
                }
            }
        }

        public byte[] GetBytes()
        {
            return System.BitConverter.GetBytes(Value);
        }
    }

    public class CLO
    {
        private ushort Value;

        public CLO()
        {
            Value = 12000;
        }

        public double VALUE
        {
            set
            {
                // The double is truncated to a whole number, so 12345.9 stores 12345. Until it is
                // set, the word sent is 12000.
                Value = (ushort)value;
            }
        }

        public byte[] GetBytes()
        {
            return System.BitConverter.GetBytes(Value);
        }
    }

    /// <summary>
    /// Decodes one 68-byte input block as consecutive 16-bit words whose count and order depend on
    /// the type byte.
    /// </summary>
    public class INPUTBUFFER
    {
        public byte TYPE { get; private set; }

        public DI DIGITALINPUTS { get; private set; }

        public P[] PRESSURES { get; private set; }

        public T[] TEMPERATURES { get; private set; }

        public CLI[] CURRENTLOOPINPUTS { get; private set; }

        internal INPUTBUFFER(byte Type, byte[] Data)
        {
            this.TYPE = Type;

            int iCounter = 0;
            // Layouts by type: 0x01/0x05 are digital, 2 temperatures, 1 pressure; 0x02 is digital,
            // 5 temperatures, 2 pressures; 0x0B/0x0C are digital, 5 pressures, 11 temperatures;
            // 0x16 is 4 pressures, 10 temperatures, 12 current loops and no digital word. Any
            // other type leaves all arrays and DIGITALINPUTS null. The largest layout, 0x16, uses
            // 52 of the 68 bytes.
            switch (Type)
            {
                case 0x01:
                case 0x05:
                    DIGITALINPUTS = new DI(System.BitConverter.ToUInt16(Data, iCounter));
                    iCounter += 2;

                    TEMPERATURES = new T[2];
                    for (int i = 0; i < TEMPERATURES.Length; i++)
                    {
                        // Temperatures are read as signed words, while pressures and current loops
                        // are unsigned. The bytes 0xFF 0xFF therefore give -1 here but 65535 for a
                        // pressure.
                        TEMPERATURES[i] = new T(System.BitConverter.ToInt16(Data, iCounter));
                        iCounter += 2;
                    }

                    PRESSURES = new P[1];
                    for (int i = 0; i < PRESSURES.Length; i++)
                    {
                        PRESSURES[i] = new P(System.BitConverter.ToUInt16(Data, iCounter));
                        iCounter += 2;
                    }
                    break;
                case 0x02:
                    DIGITALINPUTS = new DI(System.BitConverter.ToUInt16(Data, iCounter));
                    iCounter += 2;

                    TEMPERATURES = new T[5];
                    for (int i = 0; i < TEMPERATURES.Length; i++)
                    {
                        TEMPERATURES[i] = new T(System.BitConverter.ToInt16(Data, iCounter));
                        iCounter += 2;
                    }

                    PRESSURES = new P[2];
                    for (int i = 0; i < PRESSURES.Length; i++)
                    {
                        PRESSURES[i] = new P(System.BitConverter.ToUInt16(Data, iCounter));
                        iCounter += 2;
                    }
                    break;
                case 0x0b:
                case 0x0c:
                    DIGITALINPUTS = new DI(System.BitConverter.ToUInt16(Data, iCounter));
                    iCounter += 2;

                    PRESSURES = new P[5];
                    for (int i = 0; i < PRESSURES.Length; i++)
                    {
                        PRESSURES[i] = new P(System.BitConverter.ToUInt16(Data, iCounter));
                        iCounter += 2;
                    }

                    TEMPERATURES = new T[11];
                    for (int i = 0; i < TEMPERATURES.Length; i++)
                    {
                        TEMPERATURES[i] = new T(System.BitConverter.ToInt16(Data, iCounter));
                        iCounter += 2;
                    }
                    break;
                case 0x16:
                    PRESSURES = new P[4];
                    for (int i = 0; i < PRESSURES.Length; i++)
                    {
                        PRESSURES[i] = new P(System.BitConverter.ToUInt16(Data, iCounter));
                        iCounter += 2;
                    }

                    TEMPERATURES = new T[10];
                    for (int i = 0; i < TEMPERATURES.Length; i++)
                    {
                        TEMPERATURES[i] = new T(System.BitConverter.ToInt16(Data, iCounter));
                        iCounter += 2;
                    }

                    CURRENTLOOPINPUTS = new CLI[12];
                    for (int i = 0; i < CURRENTLOOPINPUTS.Length; i++)
                    {
                        CURRENTLOOPINPUTS[i] = new CLI(System.BitConverter.ToUInt16(Data, iCounter));
                        iCounter += 2;
                    }
                    break;
            }
        }
    }

    public class DI
    {
        private ushort Value;

        public DI(ushort Value)
        {
            this.Value = Value;
        }
        public bool this[int i]
        {
            get
            {
                if (i < 0 || i > 15)
                {
                    throw new System.Exception("DI : Index out of bounds");
                }
                else
                {
                    // Tests bit i of the received word. With Value 0x0005, index 2 uses the mask
                    // 0x0004 and returns true, while index 1 returns false. Indexes outside 0 to
                    // 15 throw.
                    ushort iBitPattern = (ushort)(1 << i);

                    return ((Value & iBitPattern) == iBitPattern);
                }
            }
        }
    }

    public class P
    {
        private ushort Value;

        public P(ushort Value)
        {
            this.Value = Value;
        }

        /// <summary>
        /// Returns the raw received integer as a double with no scaling; T and CLI do the same.
        /// </summary>
        public double VALUE { get { return Value; } }
    }

    public class T
    {
        private short Value;

        public T(short Value)
        {
            this.Value = Value;
        }

        public double VALUE { get { return Value; } }
    }

    public class CLI
    {
        private ushort Value;

        public CLI(ushort Value)
        {
            this.Value = Value;
        }

        public double VALUE { get { return Value; } }
    }

    /// <summary>
    /// Derives FlowPercentage from a 16-byte block, choosing the case by byte 1. A block whose byte
    /// 1 is not 1, 11 or 12 yields null.
    /// </summary>
    public class PDO
    {
        public double? FlowPercentage { get; private set; }

        internal PDO(byte[] aB)
        {
            this.FlowPercentage = null;

            switch (aB[1])
            {
                case 1:
                    // For case 1 only bit 0x04 of byte 2 is checked: if set, the result is 1.0; if
                    // clear, it stays null.
                    if ((aB[2] & 0x04) == 0x04)
                    {
                        this.FlowPercentage = 1.0;
                        return;
                    }
                    break;
                case 11:
                case 12:
                    // Each array puts the second byte first, so on a little-endian machine the
                    // word is read high byte first. For example, byte 10 = 0x01 and byte 11 = 0x2C
                    // give 300.
                    ushort realFlow = System.BitConverter.ToUInt16(new byte[] { aB[11], aB[10] }, 0);
                    ushort demandedFlow = System.BitConverter.ToUInt16(new byte[] { aB[13], aB[12] }, 0);

                    // The result is a fraction, not a percent: 150 of 300 gives 0.5. A demanded
                    // flow of 0 gives infinity, or NaN if the real flow is also 0, and throws no
                    // exception.
                    this.FlowPercentage = ((double)realFlow) / ((double)demandedFlow);
                    break;
            }
        }
    }
}
