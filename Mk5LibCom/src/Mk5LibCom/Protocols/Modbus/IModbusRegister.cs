/*
 * One register's address, name and unit, untyped minimum, current and maximum values, and a
 * settable image.
 */
using System.Drawing;

namespace Mk5LibCom.Protocols.Modbus
{
    public interface IModbusRegister
    {
        int  Address { get; }
        string Name { get; }
        string Unit { get; }
        object MinimumValue { get; }
        object CurrentValue { get; set; }
        object MaximumValue { get; }
        Image Image { get; set; }
    }
}
