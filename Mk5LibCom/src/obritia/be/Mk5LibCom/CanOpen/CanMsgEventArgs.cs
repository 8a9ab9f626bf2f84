/*
 * Carries one CAN message as event arguments through its public msg field.
 */
using System;

namespace obritia.be.Mk5LibCom.CanOpen
{
    public class CanMsgEventArgs : EventArgs
    {
        public CanMsg msg;
    }
}
