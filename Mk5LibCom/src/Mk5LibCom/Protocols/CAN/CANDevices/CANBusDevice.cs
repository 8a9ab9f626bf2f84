/*
 * Wraps a CANopen device from the base class so that it reacts only to frames for its own node ID
 * and forwards PDO payloads to the host through the DataReceived callback. A constructor sets the
 * address and runs initialisation, either plainly or from an EDS file, and records whether it
 * worked. StartDevice then checks that flag and subscribes to the driver's receive event.
 * StopDevice removes that subscription again. PDO frames are filtered by node ID, repacked into a
 * nine-byte list and handed to DataReceived. SDO requests for objects the dictionary lacks get a
 * placeholder uint32 entry first, so the base handler can still answer them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using obritia.be.Mk5LibCom.CanOpen;
using static obritia.be.Mk5LibCom.CanOpen.CanOpenDev;
using Mk5LibCom.Driver;

namespace Mk5LibCom.Protocols.CAN.CANDevices
{
  public class CANBusDevice : CanOpenDev, ICANBusDevice
    {
        private byte initAddress = 0xFF;

        public byte SlaveAddress
        {
            get { return NodeID; }
        }

        public bool NoAnswer { get; private set; }

        private readonly bool isInitialized;

        public Action<List<byte>> DataReceived { get; set; }
        
        public CANBusDevice(ICanOpenDriver canDriver, byte? slaveAddress, bool noAnswer) : base(canDriver)
        {
            // A null slaveAddress becomes node 0 through GetValueOrDefault, replacing the 0xFF
            // field default.
            initAddress = slaveAddress.GetValueOrDefault();
            NoAnswer = noAnswer;
            Init(initAddress);
            // This constructor marks the device initialised whatever Init returns; only the EDS
            // constructor takes the result.
            isInitialized = true;
        }

        public CANBusDevice(ICanOpenDriver canDriver, byte? slaveAddress, string edsFileName, bool noAnswer) : base(canDriver)
        {
            initAddress = slaveAddress.GetValueOrDefault();
            NoAnswer = noAnswer;
            isInitialized = InitDevice(true, edsFileName);
        }

        private bool InitDevice(bool goToInitState, string edsFileName)
        {
            // The EDS file is looked up in an "EDS" folder beside the running executable, e.g.
            // <exe dir>\EDS\FITBearing.eds.
            string path = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "EDS",edsFileName);
            return Init(path, initAddress, goToInitState);
        }

        public virtual void StartDevice(ICanOpenDriver canDriver)
        {
            // Both failure cases throw before the receive handler is attached, so a device that
            // failed to initialise never sees driver traffic.
            if (isInitialized)
            {
                if (canDriver != null)
                {
                    canDriver.CanDataReceived += DriverCanDataReceived;
                    StartDevice();
                }
                else
                {
                    throw new Exception("CAN Device could not  be started");
                }

            }
            else
            {
                throw new Exception("CAN Device could not be initialised");
            }
        }

        public void StopDevice(ICanOpenDriver canDriver)
        {
            // Unsubscribing from a null driver is skipped, but the base device is stopped either
            // way.
            StopDevice();

            if (canDriver != null)
            {
                canDriver.CanDataReceived -= DriverCanDataReceived;
            }
        }

        public void UpdateAddress(byte slaveAddress)
        {
            initAddress = slaveAddress;
            // initAddress is kept in step with the node ID, which SlaveAddress reads and all frame
            // filtering compares against.
            SetNodeId(this, slaveAddress);
        }

        protected override byte ProceedPDO(CanOpenDev device, CanMsg canMsg)
        {
            if(canMsg == null)
            {
                throw new ArgumentNullException("canMsg");
            }

            // The node ID is taken from the low eight bits of the COB-ID, e.g. ID 0x205 gives node
            // 0x05; frames for other nodes are dropped and 0 is returned.
            uint nodeID = (byte)(canMsg.ID & 0xFF);
            if (nodeID == this.SlaveAddress)
            {
                CustomProceedPDO(device, canMsg);
                base.ProceedPDO(device, canMsg);
            }
            return 0;
        }

        protected virtual void CustomProceedPDO(CanOpenDev device, CanMsg canMsg)
        {
            if (canMsg == null)
            {
                throw new ArgumentNullException("canMsg");
            }

            // Masking with 0xF80 keeps only COB-IDs 0x200 to 0x27F, so the other PDO ranges reach
            // the base handler without raising DataReceived.
            if ((canMsg.ID & 0xF80) == 0x200)
            {
                // The list is slot 0 = slave address followed by eight data slots, pre-filled with
                // zeros so shorter messages stay padded.
                List<byte> dataList = new List<byte>();

                dataList.Add(this.SlaveAddress);
                dataList.Add(0);
                dataList.Add(0);
                dataList.Add(0);
                dataList.Add(0);
                dataList.Add(0);
                dataList.Add(0);
                dataList.Add(0);
                dataList.Add(0);

                int i = 1;
                // Each byte pair is swapped: with MsgLen 4 and data [a,b,c,d] the list becomes
                // [addr,b,a,d,c,0,0,0,0].
                for (int b = 0; b < canMsg.MsgLen; b += 2)
                {
                    dataList[i++] = canMsg.Data[b + 1];
                    dataList[i++] = canMsg.Data[b];
                }

                DataReceived?.Invoke(dataList);
            }
        }


        protected override byte ProceedSDO(CanOpenDev device, CanMsg canMsg)
        {
            if (canMsg == null)
            {
                throw new ArgumentNullException("canMsg");
            }

            if ((byte)(canMsg.ID & 0xFF) != SlaveAddress)
            {
                return 0;
            }
            // The command specifier, index and sub-index are read from data bytes 0 to 3 using the
            // base helpers.
            byte cs = GetSDOcs(canMsg.Data[0]);
            ushort index = GetSDOindex(canMsg.Data[1], canMsg.Data[2]);
            byte subIndex = GetSDOsubIndex(canMsg.Data[3]);

            // Index 0 is returned as 0 without reaching the base SDO handler.
            if (index == 0)
            {
                return 0;
            }

            // For command specifiers 1 and 2, a missing index or a sub-index at or above the
            // entry's sub-entry count gets a writable and readable uint32 entry with value 0.
            if ((cs == 1 || cs == 2) &&
                (!ObjectDictionary.ContainsKey(index) || ObjectDictionary[index].SubEntry.Count <= subIndex))
            {
                ODSubEntry subEntry = new ODSubEntry
                {
                    Index = uint.Parse(index.ToString("X4") + subIndex.ToString("X2"), System.Globalization.NumberStyles.HexNumber),
                    Type = ODType.uint32,
                    Attribute = ODAttribute.WritePermission | ODAttribute.ReadPermission,
                    Value = 0x00000000u,
                    ObjectType = 7
                };
                AddODEntry(index, subIndex, subEntry);
            }

            return base.ProceedSDO(device, canMsg);
        }

    }
}
