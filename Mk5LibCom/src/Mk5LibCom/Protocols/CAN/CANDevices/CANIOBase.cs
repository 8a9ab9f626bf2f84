/*
 * Gives the I/O simulator devices a shared base whose update methods do nothing by default.
 * Derived modules override only the ones that their object dictionary supports. The empty
 * CustomProceedPDO means incoming PDOs in the 0x200 range are not repacked or passed to
 * DataReceived.
 */
using System;
using System.Collections.Generic;
using telvedor.Common;
using obritia.be.Mk5LibCom.CanOpen;
using Mk5LibCom.Protocols.CAN;

namespace Mk5LibCom.Protocols.CAN.CANDevices
{
  public abstract class CANIOBase : CANBusDevice
    {
        public Action ResetReceived { get; set; }


        protected CANIOBase(ICanOpenDriver canDriver, byte address, string edsFileName) : base(canDriver, address, edsFileName, false)
        {
            
        }

        protected override void CustomProceedPDO(CanOpenDev device, CanMsg canMsg)
        {
        }

        public virtual void UpdateAnalogInput(object value, AnalogInputTypeSimulator type, byte offset)
        {
        }

        public virtual void UpdateDigitalInput(bool bitValue, byte bitPosition)
        {
        }

        public virtual void UpdateTransmitterIn(int value, ushort offset)
        {
        }

        public virtual void UpdateLSS(List<uint> lss)
        {
        }

        public virtual void UpdateError(object value)
        {
        }
    }
}
