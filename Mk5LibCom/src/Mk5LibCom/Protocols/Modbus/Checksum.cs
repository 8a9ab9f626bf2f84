/*
 * Computes a Modbus CRC-16 over a byte array. It starts at 0xFFFF, shifts each byte in
 * least-significant-bit first using the reflected polynomial 0xA001, and returns the result with
 * its two bytes swapped.
 */
namespace Mk5LibCom.Protocols.Modbus
{
    public static class Checksum
    {
        public static ushort CalculateCrc16(byte[] bytes)
        {
            ushort result = 0xFFFF;

            foreach (byte b in bytes)
            {
                result ^= b;
                for (int i = 0; i < 8; i++)
                {
                    if ((result & 1) != 0)
                    {
                        result = (ushort)((result >> 1) ^ 0xA001);
                    }
                    else
                    {
                        result >>= 1;
                    }
                }
            }

            // The swap turns 0x1234 into 0x3412, and empty input gives 0xFFFF.
            return (ushort)((result >> 8) | (result << 8));
        }
    }
}
