/*
 * Lists connected serial port names and checks whether one name is available.
 */
using System.Collections.Generic;

namespace Mk5LibCom.Protocols.Modbus
{
    public interface ISerialPortService
    {
        bool IsPortAvailable(string portName);
        IEnumerable<string> GetConnectedSerialPorts();
    }
}
