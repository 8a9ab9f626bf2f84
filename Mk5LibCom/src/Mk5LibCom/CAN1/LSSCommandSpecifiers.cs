/*
 * Byte-sized command specifier codes, one per named LSS operation, for use where a single command
 * byte is sent or matched.
 */
namespace Mk5LibCom.CAN1
{
    /// <summary>
    /// The byte underlying type lets each member cast straight to one message byte.
    /// </summary>
    public enum LSSCommandSpecifiers : byte
    {
        GoGlobal = 0x04,
        SetNodeID = 0x11,
        SetBitTiming = 0x13,
        SetActualBitTiming = 0x15,
        StoreConfiguration = 0x17,
        VendorID = 0x40,
        ProductCode = 0x41,
        SoftwareVersion = 0x42,
        SerialNumber = 0x43,
        SwitchModeSelectiveResponse = 0x44,
        IdentifySalve = 0x4F,
        IdentifyNonConfiguredSlave = 0x50,
        GetNodeID = 0x5E,
        PreopNode = 0x80,
        ResetNode = 0x81
    }
}
