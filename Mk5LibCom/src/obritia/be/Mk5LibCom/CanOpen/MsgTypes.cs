/*
 * CAN message flags that can be combined; STANDARD is zero, so it means none of RTR, EXTENDED or
 * STATUS is set.
 */
using System;

namespace obritia.be.Mk5LibCom.CanOpen
{
    [Flags]
    public enum MsgTypes
    {
        MSGTYPE_STANDARD = 0x00,
        MSGTYPE_RTR = 0x01,
        MSGTYPE_EXTENDED = 0x02,
        MSGTYPE_STATUS = 0x80
    }
}
