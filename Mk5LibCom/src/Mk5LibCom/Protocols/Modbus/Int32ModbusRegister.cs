/*
 * Describes one 32-bit Modbus register, counted by ModbusHandler as two words: its address, name,
 * unit, limits, current value and an image. The image is left out of the data contract.
 */
using System.Drawing;
using System.Runtime.Serialization;

namespace Mk5LibCom.Protocols.Modbus
{
    [DataContract(Namespace = "Mk5LibCom.Protocols.Modbus")]
    public class Int32ModbusRegister : IModbusRegister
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

        public Int32ModbusRegister(int address, string name = "New Register Value", string unit = "", int minimumValue = int.MinValue, int defaultValue = 0, int maximumValue = int.MaxValue, Image image = null)
        {
            this.Address = address;
            this.Name = name;
            this.Unit = unit;
            this.MinimumValue = minimumValue;
            // The value is boxed as int and must stay an int, because the response builder unboxes
            // it with an (int) cast.
            this.CurrentValue = defaultValue;
            this.MaximumValue = maximumValue;
            this.Image = image;
        }
    }
}
