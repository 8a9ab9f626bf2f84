/*
 * CANopen base identifiers; for the per-node services the node id is added to the base, so a write
 * SDO to node 5 uses 0x600 + 5 = 0x605.
 */
namespace Mk5LibCom.Protocols.CAN.CANOpen
{
    public static class COBId
    {
        public const ushort Commands = 0x000;

        // PDOs
        public const ushort TransmitPDO1 = 0x180;
        public const ushort ReceivePDO1 = 0x200;
        public const ushort TransmitPDO2 = 0x280;
        public const ushort ReceivePDO2 = 0x300;
        public const ushort TransmitPDO3 = 0x380;
        public const ushort ReceivePDO3 = 0x400;
        public const ushort TransmitPDO4 = 0x480;
        public const ushort ReceivePDO4 = 0x500;

        // SDOs
        public const ushort ReadSDO = 0x580;
        public const ushort WriteSDO = 0x600;

        // NMT
        public const ushort NMT = 0x700;

        // LSS
        public const ushort ReadLSS = 0x7E4;
        public const ushort WriteLSS = 0x7E5;
    }
}
