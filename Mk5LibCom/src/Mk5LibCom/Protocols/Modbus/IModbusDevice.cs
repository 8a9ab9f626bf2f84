/*
 * Slave address with a mutable register list; GetRegister looks a register up by its integer
 * address.
 */
using System.Collections.Generic;

namespace Mk5LibCom.Protocols.Modbus
{
    public interface IModbusDevice
    {
        byte SlaveAddress { get; set; }
        string Name { get; set; }   // Attach an optional device name for presentation purposes.
        List<IModbusRegister> Registers { get; }
        void AddRegister(IModbusRegister register);
        void RemoveRegister(IModbusRegister register);
        IModbusRegister GetRegister(int address);
    }
}
