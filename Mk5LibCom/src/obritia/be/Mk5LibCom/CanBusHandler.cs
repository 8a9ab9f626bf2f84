/*
 * Keeps a list of CAN devices keyed by slave address, opens the shared port and starts each device
 * on its driver, and later stops them and closes the port. The isRunning flag keeps a second start
 * from reopening the port. WritePDO packs a byte buffer into up to four CAN frames and sends them
 * through the same port handler.
 */
using obritia.be.Mk5LibCom.CanOpen;
using Mk5LibCom.Protocols.CAN.CANDevices;
using System;
using System.Collections.Generic;
using System.Linq;
using Ixxat.Vci4;
using Ixxat.Vci4.Bal.Can;

namespace obritia.be.Mk5LibCom
{
    public class CANBusHandler : ICANBusHandler
    {
        private bool isRunning;

        public ICANPortHandler CanPortHandler { get; }

        public List<ICANBusDevice> SubscribedCANDevices { get; private set; }

		public Action<List<byte>> DataReceived;

		public CANBusHandler(ICANPortHandler canPortHandler)
        {
            CanPortHandler = canPortHandler;
            SubscribedCANDevices = new List<ICANBusDevice>();
        }

        public void Subscribe(ICANBusDevice device)
        {
            if (device == null)
                throw new ArgumentNullException(nameof(device));

            // Address 127 is exempt from the duplicate check, so several devices with that address
            // can be subscribed.
            if (SubscribedCANDevices.Exists(x => x.SlaveAddress == device.SlaveAddress && x.SlaveAddress != 127))
                throw new Exception($"A canbus device with address {device.SlaveAddress} has already been added.");

            SubscribedCANDevices.Add(device);
        }

        public void Unsubscribe(byte slaveAddress)
        {
            // Only the first match is removed; if none matches, Find yields null and Remove leaves
            // the list unchanged.
            var entryToRemove = SubscribedCANDevices.Find(d => d.SlaveAddress == slaveAddress);
            SubscribedCANDevices.Remove(entryToRemove);
        }

		public void Unsubscribe(ICANBusDevice device)
		{
			SubscribedCANDevices.Remove(device);
		}

		public void StartCommunication()
        {
            if (SubscribedCANDevices.Any() && !isRunning)
            {
                CanPortHandler.OpenPort();
                foreach (var device in SubscribedCANDevices)
                {
                    device.StartDevice(CanPortHandler.Driver);
                }
                isRunning = true;
            }
        }

        public void StopCommunication()
        {
            // Runs even if communication was never started, stopping every listed device before
            // closing the port.
            foreach (var device in SubscribedCANDevices)
            {
                device.StopDevice(CanPortHandler.Driver);
            }
            CanPortHandler.ClosePort();
            isRunning = false;
        }

        #region WritePDO
        public bool WritePDO(byte[] data, bool noAnswer)
        {
            if (data is null)
                return false;
            try
            {
                var factory = VciServer.Instance().MsgFactory;

                // Byte 0 is the node offset, so the payload is Length − 1 bytes, cut into whole
                // 8-byte frames, at most four: for 20 bytes, 19 / 8 gives 2 frames and the last 3
                // bytes are not sent. An empty array throws on data[0] and returns false.
                int pdosUsed = Math.Min((data.Length - 1) / 8, 4);
                byte rid = data[0];
                // Each pass builds one frame whose identifier is the px-th transmit COB-ID plus
                // the offset; a failed send ends the loop, but frames already sent stay sent.
                for (int px = 0; px < pdosUsed; ++px)
                {
                    ICanMessage msg = (ICanMessage)factory.CreateMsg(typeof(ICanMessage));
                    msg.TimeStamp = 0;
                    msg.Identifier = CanOpenDev.transmitCobIds[px] + rid;
                    msg.FrameType = CanMsgFrameType.Data;
                    msg.DataLength = 8;
                    msg.RemoteTransmissionRequest = false;
                    msg.SelfReceptionRequest = false;

                    // Bytes are swapped in pairs: frame byte 0 takes data[2 + px*8] and byte 1
                    // takes data[1 + px*8], and so on.
                    for (int i = 1; i <= 8; i += 2)
                    {
                        msg[i - 1] = data[i + 1 + px * 8];
                        msg[i] = data[i + px * 8];
                    }
                    // send 
                    if (!CanPortHandler.SendMessage(msg, noAnswer))
                        return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
    }
}
