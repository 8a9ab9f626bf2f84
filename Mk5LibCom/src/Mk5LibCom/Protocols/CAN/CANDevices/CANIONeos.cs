/*
 * Simulates a Neos I/O module built from an EDS file named after its type. Master PDO writes come
 * back through PDODataReceived and are raised as digital-output, current-output or reset events.
 * The Update methods write simulated inputs and errors into the matching object dictionary
 * entries. Channels are picked by adding an offset to the object index, and sub-index 0 is used.
 */
using System;
using System.Linq;
using telvedor.Common;
using obritia.be.Mk5LibCom.CanOpen;
using Mk5LibCom.Driver;
using static obritia.be.Mk5LibCom.CanOpen.CanOpenDev;

namespace Mk5LibCom.Protocols.CAN.CANDevices
{
  public class CANIONeos : CANIOBase
    {
        public Action<UInt32> DigitalOutputChanged { get; set; }
        public Action<short, byte> CurrentOutputChanged { get; set; }

        /// <summary>
        /// The trailing numbers are the same indexes in decimal.
        /// </summary>
        private const ushort SdoTemperature = 0x7100;  // 28928
        private const ushort SdoPressure = 0x70EA; //28906
        private const ushort SdoCurrentIn = 0x7200; //29184
        private const ushort SdoCurrentOut = 0x70E4; //28900
        private const ushort SdoDigitalInput = 0x2053; // 8275
        private const ushort SdoDigitalOutput = 0x2054; // 8276
        private const ushort SdoDigitalRelays = 0x2055; // 8277
        private const ushort SdoServiceCommandRequest = 0x2044; // 8260
        private const ushort SdoErrors = 0x70A3; // 28835

        public CANIONeos(ICanDriver canDriver, byte address, string typeName) : base(canDriver, address, typeName + ".eds")
        {
            // Every receive-mapped object reports to PDODataReceived, which filters by index.
            foreach (var item in RXMappedObjects)
            {
                item.Callback += PDODataReceived;
            }
        }

        public uint PDODataReceived(CanOpenDev dev, ushort index, byte subIndex)
        {
            if (ObjectDictionary.TryGetValue(index, out var e))
            {
                if (e?.SubEntry?.ElementAtOrDefault(0) != null)
                {
                    // The value is read from the sub-index that changed, but the guard above only
                    // checks that a first sub-entry exists.
                    var val = e.SubEntry[subIndex].Value ?? 0;
                    
                    switch (index)
                    {
                        case SdoDigitalOutput: DigitalOutputChanged?.Invoke((UInt32)val); break;
                        // Relay bits are shifted 14 places so they sit above the digital outputs
                        // in one word, e.g. relay value 0b11 gives 0xC000.
                        case SdoDigitalRelays: DigitalOutputChanged?.Invoke(((UInt32)val)<<14); break;
                        case SdoCurrentOut:
                        // Two current-output channels exist: 0x70E4 reports channel 0 and 0x70E5
                        // reports channel 1.
                        case 0x70E5: CurrentOutputChanged?.Invoke(Convert.ToInt16(val), (byte)(index - SdoCurrentOut)); break;
                            
                        // Only service command 0x0116 raises ResetReceived; other values are
                        // ignored.
                        case SdoServiceCommandRequest: if(Convert.ToUInt16(val) == 0x0116) {ResetReceived?.Invoke();} break;
                    }
                }
            }
            return 0;
        }

        protected override void CustomProceedPDO(CanOpenDev device, CanMsg canMsg)
        {
        }

        public override void StartDevice(ICanOpenDriver canDriver)
        {
            base.StartDevice(canDriver);
            // After the base start subscribes to the driver, the node is put into the Operational
            // state directly.
            SetState(this, NodeState.Operational);

        }

        public override void UpdateDigitalInput(bool bitValue, byte bitPosition)
        {
            if (ObjectDictionary.TryGetValue(SdoDigitalInput, out var e))
            {
                if (e?.SubEntry?.ElementAtOrDefault(0) != null)
                {
                    ushort digitalIn = (ushort)(e.SubEntry[0].Value ?? 0);
                    // For example, input word 0x0001 with bit 3 set becomes 0x0009.
                    int BITVALUE = 1 << bitPosition;
                    if (bitValue)
                    {
                        digitalIn = (ushort)(digitalIn | BITVALUE);
                    }
                    else
                    {
                        digitalIn &= (ushort)~BITVALUE;
                    }

                    ChangeParameter(SdoDigitalInput, 0,digitalIn);
                }
            }
        }

        public override void UpdateAnalogInput(object value, AnalogInputTypeSimulator type, byte offset)
        {
            ushort index = 0;
            switch(type)
            {
                // The channel is the index offset, e.g. Temperature with offset 2 writes 0x7102;
                // an unlisted type leaves index 0 and nothing is written.
                case AnalogInputTypeSimulator.Pressure: index = (ushort)(SdoPressure + offset); break;
                case AnalogInputTypeSimulator.Temperature: index = (ushort)(SdoTemperature + offset); break;
                case AnalogInputTypeSimulator.CurrentLoop: index = (ushort)(SdoCurrentIn + offset); break;
            }
            if(index > 0)
            {
                ChangeParameter(index, 0, value);
            }  
        }

        public override void UpdateTransmitterIn(int value, ushort offset)
        {
            ChangeParameter(SdoCurrentIn, 0, value);
        }

        public override void UpdateError(object value)
        {
            ChangeParameter(SdoErrors, 0, Convert.ToUInt16(value));
        }

    }
}
