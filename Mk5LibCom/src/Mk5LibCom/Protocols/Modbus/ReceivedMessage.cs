/*
 * Holds the fields of one 8-byte Modbus read request and turns them back into bytes, with
 * multi-byte fields high byte first. Being a struct, it is copied on assignment.
 */
namespace Mk5LibCom.Protocols.Modbus
{
    internal struct ReceivedMessage
    {
        public byte SlaveAddress { get; set; }
        public byte Function { get; set; }
        public ushort RegisterAddress { get; set; }
        public ushort NumberOfWords { get; set; }
        public ushort CRC16 { get; set; }

        /// <summary>
        /// With false it returns the six bytes the CRC is computed over; with true, all eight. For
        /// example, RegisterAddress 0x0102 gives bytes 0x01 and 0x02.
        /// </summary>
        public byte[] ToBigEndianArray(bool includeCrc16)
        {
            if (includeCrc16)
            {
                return new byte[8]
                {
                    SlaveAddress,
                    Function,
                    (byte)(RegisterAddress >> 8),
                    (byte)(RegisterAddress),
                    (byte)(NumberOfWords >> 8),
                    (byte)(NumberOfWords),
                    (byte)(CRC16 >> 8),
                    (byte)CRC16
                };
            }

            return new byte[6]
            {
                SlaveAddress,
                Function,
                (byte)(RegisterAddress >> 8),
                (byte)(RegisterAddress),
                (byte)(NumberOfWords >> 8),
                (byte)(NumberOfWords)
            };
        }
    }
}
