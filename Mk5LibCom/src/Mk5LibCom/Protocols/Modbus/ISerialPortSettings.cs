/*
 * Serial line parameters using the System.IO.Ports Parity and StopBits types, plus read and write
 * timeouts and an enable flag.
 */
using System.IO.Ports;

namespace Mk5LibCom.Protocols.Modbus
{
    public interface ISerialPortSettings
    {
        bool EnableCommunication { get; set; }
        string PortName { get; set; }
        int BaudRate { get; set; }
        Parity Parity { get; set; }
        StopBits StopBits { get; set; }
        int WriteTimeout { get; set; }
        int ReadTimeout { get; set; }
    }
}
