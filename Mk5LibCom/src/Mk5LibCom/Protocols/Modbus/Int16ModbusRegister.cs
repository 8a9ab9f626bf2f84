/*
 * Describes one 16-bit Modbus register, counted by ModbusHandler as one word: its address, name,
 * unit, limits, current value and an image. All members except the image are serialized as a data
 * contract, in the given order.
 */
using System.Drawing;
using System.Runtime.Serialization;

namespace Mk5LibCom.Protocols.Modbus
{
    [DataContract(Namespace = "Mk5LibCom.Protocols.Modbus")]
    public class Int16ModbusRegister : IModbusRegister
    {
        [DataMember(Order = 0)]
        public int Address { get; set; }
        [DataMember(Order = 1)]
        public string Name { get; set; }
        [DataMember(Order = 2)]
        public string Unit { get; set; }
        [DataMember(Order = 3)]
        public object MinimumValue { get; set; }
        [DataMember(Order = 4)]
        public object CurrentValue { get; set; }
        [DataMember(Order = 5)]
        public object MaximumValue { get; set; }
        public Image Image { get; set; }

        public Int16ModbusRegister(int address, string name = "New Register Value", string unit = "", short minimumValue = short.MinValue, short defaultValue = 0, short maximumValue = short.MaxValue, Image image = null)
        {
            this.Address = address;
            this.Name = name;
            this.Unit = unit;
            // The limits and the value are boxed as short. The response builder unboxes
            // CurrentValue with a (short) cast, which throws if a value of another type is stored
            // later.
            this.MinimumValue = minimumValue;
            this.CurrentValue = defaultValue;
            this.MaximumValue = maximumValue;
            this.Image = image;
        }
    }
}
