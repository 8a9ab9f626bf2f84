/*
 * Simulates a Trinamics stepper actuator from Trinamics.eds. When the node becomes operational, it
 * tells the host through DataReceived with a list that holds only its slave address. It also lets
 * callers load LSS identity values and the full-step range into the dictionary.
 */
using System;
using System.Collections.Generic;
using obritia.be.Mk5LibCom.CanOpen;
using Mk5LibCom.Protocols;
using Mk5LibCom.Protocols.CAN;
using static obritia.be.Mk5LibCom.CanOpen.CanOpenDev;

namespace Mk5LibCom.Protocols.CANBus.CANDevices
{
  public class CANActuatorSTC : CAN.CANDevices.CANBusDevice
    {
        private const ushort SdoLssInfo = 0x1018;
        private const ushort SdoFullStepRange= 0x20C2;
        public CANActuatorSTC(ICanOpenDriver canDriver, byte? slaveAddress, bool noAnswer) : base(canDriver, slaveAddress, "Trinamics.eds", noAnswer)
        {
            Operational_Callback += this.SendPdoToMaster;
        }

        void SendPdoToMaster(object sender, DevInfoArgs e)
        {
            List<byte> dataList = new List<byte>();
            // This one-byte list differs from the nine-byte PDO list built in CANBusDevice;
            // receivers can tell the two apart by length.
            dataList.Add(this.SlaveAddress);
            DataReceived?.Invoke(dataList);
        }

        public void UpdateLSS(List<uint> lss)
        {
            byte index = 0;
            foreach (UInt32 value in lss)
            {
                // Pre-increment starts at sub-index 1, so list element i goes to sub-index i+1 of
                // 0x1018.
                ChangeParameter(SdoLssInfo, ++index, value);
            }
        }

        public void UpdateFullStepRange(int value)
        {
            // The range is stored scaled by 256, e.g. 200 becomes 51200.
            ChangeParameter(SdoFullStepRange, 0, (uint)(value * 256));
        }
    }
}
