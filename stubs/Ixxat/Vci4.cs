// Stands in for the Ixxat VCI4 CAN adapter driver (a device driver that can't be had here): the
// members VciDriver, CANBusHandler and CANPortSettings use. It finds no adapter.
using System;
using System.Collections;
using System.Collections.Generic;
using Ixxat.Vci4.Bal.Can;

namespace Ixxat.Vci4
{
    public interface IVciDevice
    {
        long VciObjectId { get; }
        IBalObject OpenBusAccessLayer();
    }

    public interface IBalObject : IDisposable
    {
        object OpenSocket(byte portNumber, Type socketType);
    }

    public interface IVciDeviceList : IEnumerable
    {
    }

    public interface IVciDeviceManager
    {
        IVciDeviceList GetDeviceList();
    }

    public interface IMessageFactory
    {
        object CreateMsg(Type messageType);
    }

    public sealed class VciServer
    {
        private static readonly VciServer instance = new VciServer();

        public static VciServer Instance() => instance;

        public IVciDeviceManager DeviceManager { get; } = new DeviceManagerImpl();

        public IMessageFactory MsgFactory { get; } = new MessageFactoryImpl();

        /// <summary>No adapter is ever present.</summary>
        private class DeviceManagerImpl : IVciDeviceManager, IVciDeviceList
        {
            public IVciDeviceList GetDeviceList() => this;
            public IEnumerator GetEnumerator() => new List<IVciDevice>().GetEnumerator();
        }

        private class MessageFactoryImpl : IMessageFactory
        {
            public object CreateMsg(Type messageType)
            {
                if (messageType != typeof(ICanMessage))
                {
                    throw new NotSupportedException(messageType.FullName);
                }
                return new CanMessage();
            }
        }

        private class CanMessage : ICanMessage
        {
            private readonly byte[] data = new byte[8];
            public uint TimeStamp { get; set; }
            public uint Identifier { get; set; }
            public byte DataLength { get; set; }
            public CanMsgFrameType FrameType { get; set; }
            public bool RemoteTransmissionRequest { get; set; }
            public bool SelfReceptionRequest { get; set; }
            public byte this[int index] { get => data[index]; set => data[index] = value; }
        }
    }
}

namespace Ixxat.Vci4.Bal.Can
{
    public enum CanMsgFrameType
    {
        Data = 0
    }

    [Flags]
    public enum CanOperatingModes
    {
        Standard = 0x01,
        ErrFrame = 0x04
    }

    public enum CanFilter
    {
        Std = 1
    }

    public struct CanBitrate
    {
        public static readonly CanBitrate Cia10KBit = new CanBitrate(10);
        public static readonly CanBitrate Cia20KBit = new CanBitrate(20);
        public static readonly CanBitrate Cia50KBit = new CanBitrate(50);
        public static readonly CanBitrate Cia125KBit = new CanBitrate(125);
        public static readonly CanBitrate Cia250KBit = new CanBitrate(250);
        public static readonly CanBitrate Cia500KBit = new CanBitrate(500);
        public static readonly CanBitrate Cia800KBit = new CanBitrate(800);
        public static readonly CanBitrate Cia1000KBit = new CanBitrate(1000);

        public static readonly CanBitrate[] CiaBitRates =
            { Cia10KBit, Cia20KBit, Cia50KBit, Cia125KBit, Cia250KBit, Cia500KBit, Cia800KBit, Cia1000KBit };

        private readonly int kBit;

        private CanBitrate(int kBit)
        {
            this.kBit = kBit;
        }

        public override string ToString() => kBit + " KBit";
    }

    public interface ICanMessage
    {
        uint TimeStamp { get; set; }
        uint Identifier { get; set; }
        byte DataLength { get; set; }
        CanMsgFrameType FrameType { get; set; }
        bool RemoteTransmissionRequest { get; set; }
        bool SelfReceptionRequest { get; set; }
        byte this[int index] { get; set; }
    }

    public interface ICanMessageReader : IDisposable
    {
        ushort Threshold { get; set; }
        void AssignEvent(System.Threading.AutoResetEvent receiveEvent);
        bool ReadMessage(out ICanMessage message);
    }

    public interface ICanMessageWriter : IDisposable
    {
        ushort Threshold { get; set; }
        ushort Capacity { get; }
        void Lock();
        void Unlock();
        bool SendMessage(ICanMessage message);
    }

    public interface ICanChannel : IDisposable
    {
        void Initialize(ushort receiveFifoSize, ushort transmitFifoSize, bool exclusive);
        ICanMessageReader GetMessageReader();
        ICanMessageWriter GetMessageWriter();
        void Activate();
    }

    public interface ICanControl : IDisposable
    {
        void InitLine(CanOperatingModes operatingMode, CanBitrate bitrate);
        void SetAccFilter(CanFilter select, uint code, uint mask);
        void StartLine();
        void StopLine();
    }
}
