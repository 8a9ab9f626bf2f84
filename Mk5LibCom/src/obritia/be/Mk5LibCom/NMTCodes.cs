/*
 * Command bytes for CANopen NMT node control, such as starting, stopping or resetting a node.
 */
namespace obritia.be.Mk5LibCom
{
    public static class NMTCodes
    {
        public const byte StartNode = 0x01;
        public const byte StopNode = 0x02;
        public const byte EnterPreOperational = 0x80;
        public const byte ResetNode = 0x81;
        public const byte ResetComunication = 0x82;
    }
}
