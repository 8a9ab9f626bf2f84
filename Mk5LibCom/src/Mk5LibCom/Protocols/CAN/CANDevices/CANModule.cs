/*
 * Simulates a generic CAN I/O module. Each signal has one object index, and a channel is chosen by
 * sub-index rather than by index offset. Analog inputs, digital inputs, LSS identity values and
 * errors are written into the object dictionary. Sub-index 0 of these entries is never written
 * here.
 */
using System.Collections.Generic;
using System.Linq;
using obritia.be.Mk5LibCom.CanOpen;
using telvedor.Common;
using Mk5LibCom.Driver;
using static obritia.be.Mk5LibCom.CanOpen.CanOpenDev;

namespace Mk5LibCom.Protocols.CAN.CANDevices
{
  public class CANModule : CANIOBase
    {
        private const ushort SdoLssInfo = 0x1018;
        private const ushort SdoCurrentIn = 0x2000;
        private const ushort SdoCurrentOut = 0x2001;
        private const ushort SdoPressure = 0x2002;
        private const ushort SdoTemperature = 0x2003;
        private const ushort SdoDigitalInput = 0x2004;
        private const ushort SdoDigitalOutput = 0x2005;
        protected const ushort SdoErrors = 0x2100;

        /// <summary>
        /// Only these three types are mapped; any other type makes UpdateAnalogInput throw
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<AnalogInputTypeSimulator, ushort> inputTypeSimulatorToIndex = new Dictionary<AnalogInputTypeSimulator, ushort>
        {
            {AnalogInputTypeSimulator.Pressure, SdoPressure},
            {AnalogInputTypeSimulator.Temperature, SdoTemperature},
            {AnalogInputTypeSimulator.CurrentLoop, SdoCurrentIn}
        };

        public CANModule(ICanDriver canDriver, byte slaveAddress, string typeName) : base(canDriver, slaveAddress, typeName + ".eds")
        {
        }

        public override void UpdateAnalogInput(object value, AnalogInputTypeSimulator type, byte offset)
        {
            
            var index = inputTypeSimulatorToIndex[type];
            // Channel n goes to sub-index n+1, e.g. Pressure offset 0 writes 0x2002 sub 1.
            ChangeParameter(index, (byte)(offset+1), value);
        }

        public override void UpdateDigitalInput(bool bitValue, byte bitPosition)
        {
            if (ObjectDictionary.TryGetValue(SdoDigitalInput, out var e))
            {
                if (e?.SubEntry?.ElementAtOrDefault(0) != null)
                {
                    // The digital inputs live in sub-index 1, although the guard checks that
                    // sub-entry 0 exists.
                    ushort digitalIn = (ushort)(e.SubEntry[1].Value ?? 0);
                    int BITVALUE = 1 << bitPosition;
                    if (bitValue)
                    {
                        digitalIn = (ushort)(digitalIn | BITVALUE);
                    }
                    else
                    {
                        digitalIn &= (ushort)~BITVALUE;
                    }

                    ChangeParameter(SdoDigitalInput, 1,digitalIn);
                }
            }
        }

        public override void UpdateLSS(List<uint> lss)
        {
            // List element i goes to sub-index i+1 of 0x1018, so four values fill sub-indexes 1 to
            // 4.
            for (byte index = 0; index < lss.Count(); index ++)
            {
                ChangeParameter(SdoLssInfo, (byte)(index+1), lss[index]);
            }
        }

        public override void UpdateError(object value)
        {
            // The error value is converted to ushort and stored in sub-index 1.
            ChangeParameter(SdoErrors, 1, System.Convert.ToUInt16(value));
        }

    }
}
