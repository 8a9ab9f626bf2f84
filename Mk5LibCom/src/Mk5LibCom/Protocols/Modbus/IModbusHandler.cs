/*
 * Keeps a list of subscribed Modbus devices and runs their communication over one serial-port
 * handler, started and stopped explicitly.
 */
using System.Collections.Generic;

namespace Mk5LibCom.Protocols.Modbus
{
    public interface IModbusHandler
    {
        ISerialPortHandler SerialPortHandler { get; }
        List<IModbusDevice> SubscribedModbusDevices { get; }
        void SubscribeDevice(IModbusDevice device);
        void UnsubscribeDevice(IModbusDevice device);
        void StartCommunication();
        void StopCommunication();
    }
}
