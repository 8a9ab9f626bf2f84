/*
 * Contract for a CAN driver: received frames arrive through an event, and sending a frame returns
 * a bool result.
 */
using System;

namespace obritia.be.Mk5LibCom.CanOpen
{
    public interface ICanOpenDriver
    {
        event EventHandler<CanMsgEventArgs> CanDataReceived;
        bool SendMsg(CanMsg MsgToSend);

    }
}
