/*
 * Bus participant with a one-byte slave address, started and stopped against a driver, passing
 * received bytes to a settable callback.
 */
using System;
using System.Collections.Generic;
using obritia.be.Mk5LibCom.CanOpen;

namespace Mk5LibCom.Protocols.CAN.CANDevices
{
    public interface ICANBusDevice
    {
        byte SlaveAddress { get; }
        Action<List<byte>> DataReceived { get; set; }
        void StartDevice(ICanOpenDriver canDriver);
        void StopDevice(ICanOpenDriver canDriver);
        void UpdateAddress(byte slaveAddress);
    }
}
