/*
 * Models one Modbus slave as a data-contract object holding its address, name and a register list.
 * AddRegister keeps list entries unique by Address, GetRegister looks them up by that address, and
 * UpdateAddress only replaces the slave address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Mk5LibCom.Protocols.Modbus
{
    [DataContract(Name = "ModbusDevice", Namespace = "Mk5LibCom.Protocols.Modbus")]
    public class ModbusDevice : IModbusDevice
    {
        [DataMember(Name = "SlaveAddress", Order = 0)]
        public byte SlaveAddress { get; set; }
        [DataMember(Name = "Name", Order = 1)]
        public string Name { get; set; }
        [DataMember(Name = "Registers", Order = 2)]
        public List<IModbusRegister> Registers { get; set; }

        public ModbusDevice(byte slaveAddress, string name = "New Modbus device")
        {
            this.SlaveAddress = slaveAddress;
            this.Name = name;
            // Starts with an empty list so AddRegister and GetRegister work on a freshly built
            // device.
            this.Registers = new List<IModbusRegister>();

        }

        public void AddRegister(IModbusRegister register)
        {
            // Duplicates are detected by Address alone, and assigning the Registers property
            // directly does not go through this check.
            if (Registers.Any(x => x.Address == register.Address))
            {
                throw new Exception(string.Format("A modbus register with address {0:X4} has already been added.", register.Address));
            }
            Registers.Add(register);
        }
        public void RemoveRegister(IModbusRegister register)
        {
            // List.Remove simply returns false for a register that isn't in the list, so removing
            // an absent register does nothing.
            Registers.Remove(register);
        }
        public IModbusRegister GetRegister(int address)
        {
            // Takes the first register whose Address matches; when there is none, the exception
            // shows the address as four hex digits, e.g. 0x1F becomes 001F.
            var result = Registers.FirstOrDefault(register => register.Address == address);
            if (result == null)
            {
                throw new KeyNotFoundException(string.Format("Unknown register address: {0:X4}", address));
            }
            return result;
        }
        public void UpdateAddress(byte slaveAddress)
        {
            this.SlaveAddress = slaveAddress;
        }
    }
}
