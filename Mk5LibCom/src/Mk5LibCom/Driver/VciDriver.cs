/*
 * Drives an IXXAT VCI CAN adapter for the CAN and CANopen driver interfaces. The constructor
 * checks that a VCI system driver exists and, if so, caches the device list in static fields that
 * every instance shares. Open builds a channel and a control socket on port 0 once, starts the bus
 * line and runs a background loop that turns each received frame into a CanMsg and raises
 * CanDataReceived. SendMsg converts a CanMsg back into a VCI message and writes it. Close stops
 * the line, ends the loop and disposes the sockets, so a later Open rebuilds them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using obritia.be.Mk5LibCom.CanOpen;
using Ixxat.Vci4.Bal.Can;
using Ixxat.Vci4;
using System.Management;
using System.Diagnostics;

namespace Mk5LibCom.Driver
{
    public class VciDriver : ICanDriver, ICanOpenDriver, IDisposable
    {
        public bool IsInstalled { get; private set; }
        public bool IsOpen { get; private set; }

        /// <summary>
        /// Static, so a new VciDriver replaces the manager, list and enumerator that older
        /// instances also use.
        /// </summary>
        private static IVciDeviceManager deviceManager;
        private static IVciDeviceList deviceList;
        private static System.Collections.IEnumerator deviceEnumerator;
        private ICanChannel channel;
        private ICanControl control;
        private ICanMessageReader Reader;
        private ICanMessageWriter Writer;
        private AutoResetEvent receiveEvent;
        private CancellationTokenSource cancellationTokenSource;

        public event EventHandler<CanMsgEventArgs> CanDataReceived;

        public VciDriver()
        {
            // Blocks the constructor until the WMI query finishes; when no driver is found, the
            // device fields are left unset and GetPortIDs yields nothing.
            IsInstalled = Task.Run(() => CheckInstalledDriver()).Result;
            if (IsInstalled)
            {
                deviceManager = VciServer.Instance().DeviceManager;
                deviceList = deviceManager.GetDeviceList();
                deviceEnumerator = deviceList.GetEnumerator();
            }
        }

        private bool CheckInstalledDriver()
        {
            using var searcher = new ManagementObjectSearcher(
                @"SELECT * FROM Win32_SystemDriver WHERE Name LIKE 'vci%'");

            // True when any Win32_SystemDriver name begins with "vci"; the LIKE pattern is
            // case-insensitive in WQL.
            return searcher.Get().Cast<ManagementBaseObject>().Any();
        }

        public IVciDevice GetCurrentDevice(long portId)
        {
            // The enumerator is shared with GetPortIDs, so each lookup rewinds it and scans
            // linearly; it returns null when no device has this object id.
            deviceEnumerator.Reset();
            while (deviceEnumerator.MoveNext())
            {
                if (deviceEnumerator.Current is not IVciDevice device)
                    continue;

                if (device.VciObjectId == portId)
                    return device;
            }
            return null;
        }

        public CanBitrate GetCurrentBitRate(int index)
        {
            // Falls back to 125 kbit until a control socket exists; InitSocket assigns control
            // just before calling this, so there the index is used.
            if (control == null)
                return CanBitrate.Cia125KBit;
            
            return CanBitrate.CiaBitRates[index];
        }

        /// <summary>
        /// Lazy iterator: nothing is enumerated until the caller iterates, and the rewind happens
        /// at that point.
        /// </summary>
        public IEnumerable<long> GetPortIDs()
        {
            if (!IsInstalled)
                yield break;

            deviceEnumerator.Reset();
            while (deviceEnumerator.MoveNext())
            {
                var device = (IVciDevice)deviceEnumerator.Current;
                if (device != null)
                    yield return device.VciObjectId;
            }
        }

        private void InitSocket(long portId, byte portNumber, int bitRateIndex)
        {
            try
            {
                // The bus access layer is disposed when the try block ends; the sockets opened
                // from it are kept in fields.
                using var balObj = GetCurrentDevice(portId).OpenBusAccessLayer();
                channel = balObj.OpenSocket(portNumber, typeof(ICanChannel)) as ICanChannel;
                // Receive FIFO of 1024 messages, transmit FIFO of 512, opened non-exclusively.
                channel.Initialize(1024, 512, false);
                Reader = channel.GetMessageReader();
                // A threshold of 1 signals receiveEvent as soon as a single message is queued,
                // which is what wakes ReceiveData.
                Reader.Threshold = 1;
                receiveEvent = new AutoResetEvent(false);
                Reader.AssignEvent(receiveEvent);
                Writer = channel.GetMessageWriter();
                Writer.Threshold = 1;
                channel.Activate();

                control = (ICanControl)balObj.OpenSocket(portNumber, typeof(ICanControl));
                CanOperatingModes canOpMode = CanOperatingModes.Standard | CanOperatingModes.ErrFrame;
                control.InitLine(canOpMode, GetCurrentBitRate(bitRateIndex));
                // A zero acceptance code and mask compare no identifier bits, so every
                // standard-frame identifier is accepted.
                control.SetAccFilter(CanFilter.Std, 0U, 0U);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                // The original exception is only traced; callers get a generic message and IsOpen
                // stays false.
                throw new Exception($"Could not init CAN {portId} socket");
            }
            
            IsOpen = true;
        }

        public void Open(long portId, int bitRateIndex)
        {
            // A second Open while already open reuses the existing sockets and only restarts the
            // line and receive loop.
            if (!IsOpen)
            {
                InitSocket(portId, 0x00, bitRateIndex);
            }
            control.StartLine();
            cancellationTokenSource?.Cancel();
            receiveEvent?.Set();
            cancellationTokenSource = new();
            var token = cancellationTokenSource.Token;
            // Each Open starts a new receive loop with a new token source; calling Open twice
            // without Close cancels the earlier loop first.
            Task.Run(() => { ReceiveData(token); }, token );
        }

        public void Close()
        {
            if (!IsOpen)
                return;

            try
            {
                control?.StopLine();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
            finally
            {
                // The token is cancelled before the reader is disposed, and receiveEvent is set so
                // the waiting loop notices the cancellation and ends.
                cancellationTokenSource?.Cancel();
                // IsOpen is cleared before disposal, so the next Open runs InitSocket again.
                receiveEvent?.Set();
                IsOpen = false;
                DisposeVciObject(Reader);
                DisposeVciObject(Writer);
                DisposeVciObject(channel);
                DisposeVciObject(control);
            }
        }

        public bool SendMessage(object message, bool noAnswer)
        {
            // A caller passing noAnswer true gets false and nothing is sent.
            if (noAnswer == true)
                return false;

            if (Writer == null || Writer.Capacity <= 0)
                return false;

            if (message is ICanMessage canMessage)
            {
                // The writer is locked only around the single send; the result reports whether the
                // message was queued.
                Writer.Lock();
                var returnVal = Writer.SendMessage(canMessage);
                Writer.Unlock();
                return returnVal;
            }

            return false;
        }

        private CanMsg ConvertToCanMsg(ICanMessage message)
        {
            var msg = new CanMsg
            {
                ID = message.Identifier,
                MsgLen = 8,
                MsgType = (MsgTypes)(message.RemoteTransmissionRequest ? 0x01 : 0x00)
            };

            for (int i = 0; i < message.DataLength; i++)
            {
                msg.Data[i] = message[i];
            }

            return msg;
        }

        private ICanMessage ConvertToCanMessage(CanMsg msg)
        {
            ICanMessage message = (ICanMessage)VciServer.Instance().MsgFactory.CreateMsg(typeof(ICanMessage));
            // Zero timestamp, data frame, no self reception; only identifier, length, RTR and the
            // first MsgLen bytes come from msg.
            message.TimeStamp = 0;
            message.Identifier = msg.ID;
            message.DataLength = msg.MsgLen;
            message.FrameType = CanMsgFrameType.Data;
            message.RemoteTransmissionRequest = msg.MsgType == MsgTypes.MSGTYPE_RTR;
            message.SelfReceptionRequest = false;

            for (int i = 0; i < msg.MsgLen; i++)
            {
                message[i] = msg.Data[i];
            }

            return message;
        }

        public void ReceiveData(CancellationToken cancelToken)
        {
            do
            {
                // If Reader is null the loop skips reading and goes straight to the cancellation
                // test.
                if (receiveEvent.WaitOne() == false || Reader == null)
                    continue;

                try
                {
                    // Drains every queued message per wake-up; handlers run on this background
                    // thread, one after another.
                    while (cancelToken.IsCancellationRequested == false && Reader.ReadMessage(out ICanMessage cmsg))
                    {
                        var msg = ConvertToCanMsg(cmsg);
                        CanDataReceived?.Invoke(this, new CanMsgEventArgs { msg = msg });
                    }
                }
                catch (Exception ex)
                {
                    // A failure while reading or in a handler is traced and the loop keeps running
                    // until cancelled.
                    Trace.TraceError(ex.ToString());
                }
            }
            while (cancelToken.IsCancellationRequested == false);
        }

        public bool SendMsg(CanMsg msg)
        {
            try
            {
                ICanMessage m = ConvertToCanMessage(msg);
                return SendMessage(m, false);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                return false;
            }
        }
        
        public void DisposeVciObject(object obj)
        {
            // Null and non-disposable objects are ignored.
            if (obj is IDisposable disposableObject)
            {
                disposableObject.Dispose();
            }
        }

        public void Dispose()
        {
            Close();
        }
    }
}
