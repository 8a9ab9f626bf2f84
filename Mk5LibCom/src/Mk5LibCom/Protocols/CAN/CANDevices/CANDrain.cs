/*
 * Makes UpdateError write its value, converted to a byte, through ChangeParameter to 0x2100, with
 * 1 as the second argument.
 */
using System;
using Mk5LibCom.Driver;

namespace Mk5LibCom.Protocols.CAN.CANDevices
{
    public class CANDrain : CANModule
    {
        public CANDrain(ICanDriver canDriver, byte slaveAddress, string typeName) : base(canDriver, slaveAddress, typeName)
        {
        }

        public override void UpdateError(object value)
        {
            ChangeParameter(0x2100, 1, Convert.ToByte(value));
        }
    }
}
