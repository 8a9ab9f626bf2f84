/*
 * Holds one CAN message: identifier, eight-byte data buffer, length byte and message type.
 */
namespace obritia.be.Mk5LibCom.CanOpen
{
    public class CanMsg
    {
        public uint ID;

        public byte[] Data = new byte[8];

        public byte MsgLen;

        public MsgTypes MsgType;
    }
}
