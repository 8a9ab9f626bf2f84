/*
 * Declares the asynchronous operations a client uses to query and command a controller over the
 * network. Every method takes the controller's IPEndPoint and a network card IPEndPoint, so each
 * call names both ends explicitly. Low-level calls build or carry Mk5UdpMessage values with
 * ePsiFunc and eACFunc codes. Higher-level calls return typed results such as eMk5MainLoop states,
 * DateTime?, bool? or a MemoryStream. SequenceNumber, NumberOf1secLoops and UpdatingMessage are
 * read-write properties of the sender rather than per-call arguments.
 */
using System.Net;
using System.IO;
using System;
using System.Collections.Generic;
using obritia.be.Mk5msg;
using System.Threading.Tasks;
using System.Threading;

namespace obritia.be.Mk5LibCom
{
    public interface IUdpMk5MessageSender
    {
        /// <summary>
        /// Settable by callers, so the counter can be repositioned; as a ushort it spans 0 to
        /// 65535.
        /// </summary>
        ushort SequenceNumber { get; set; }
        int NumberOf1secLoops { get; set; }
        /// <summary>
        /// Callback taking a string and a bool, replaceable through its setter at any time.
        /// </summary>
        Action<string, bool> UpdatingMessage { get; set; }
        /// <summary>
        /// Returns only a bool, whereas ReadSubIndexAsync returns the whole Mk5UdpMessage reply.
        /// </summary>
        Task<bool> WriteSubIndexAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, ushort index, byte subindex, uint value);
        Task<Mk5UdpMessage> ReadSubIndexAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, ushort index, byte subindex);
        Task<Mk5UdpMessage> CreateMessageAndSendAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, ePsiFunc PSIfunctioncode, eACFunc functioncode, byte b3, byte b2, byte b1, byte b0);
        /// <summary>
        /// Overload that adds a ushort windex and a byte wsubindex before the four data bytes b3 to
        /// b0.
        /// </summary>
        Task<Mk5UdpMessage> CreateMessageAndSendAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, ePsiFunc PSIfunctioncode, eACFunc functioncode, ushort windex, byte wsubindex, byte b3, byte b2, byte b1, byte b0);
        Task<IEnumerable<string>> GetConnectivityInformationAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint);
        Task<MemoryStream> GetSdoStreamAsync(IPEndPoint controllerEndPoint, IPEndPoint networkcardEndPoint, ushort index, byte startSubIndex, byte nrOfSubIndexes);
        /// <summary>
        /// The nullable DateTime lets the call report an absent clock value as null.
        /// </summary>
        Task<DateTime?> GetClockAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint);
        Task<string> GetExpansionsXmlAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint);
        Task<eMk5MainLoop> GetStatusAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint);
        Task<Mk5MainLoopInfo> GetStatusMainLoopInfoAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint);
        Task<bool> IsControllerDownloadableAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint);
        /// <summary>
        /// bool? allows three outcomes: true, false or null.
        /// </summary>
        Task<bool?> IsLocalControlAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint);
        /// <summary>
        /// checkCurrentStatus is optional and defaults to true when omitted.
        /// </summary>
        Task<bool> MakeOperativeAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, bool checkCurrentStatus = true);
        Task<bool> MakePreOperativeAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint);
        Task<bool> SaveRetainControllerAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint);
        Task<bool> SetClockAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, uint EpochTime);
        Task<eMk5MainLoop> WaitOnAliveAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint);
        Task<bool> WaitOnEndRelaysTestAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint);
        /// <summary>
        /// Unlike WaitOnAliveAsync, this takes a CancellationToken, so the caller can abandon the
        /// wait.
        /// </summary>
        Task<eMk5MainLoop> WaitOnStatusAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, eMk5MainLoop waiton, CancellationToken cancellationToken);
        /// <summary>
        /// Has no CancellationToken, unlike SendCommandAndWaitOnAsync below.
        /// </summary>
        Task<eMk5MainLoop> SendCommandContinuouslyAndWaitOnAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint,eMk5Cmd command, eMk5MainLoop waiton);
        Task<eMk5MainLoop> SendCommandAndWaitOnAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, eMk5Cmd command, eMk5MainLoop waiton, CancellationToken cancellationToken);
        Task<bool> SendCommandAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, eMk5Cmd command);
        /// <summary>
        /// Takes a ready-built Mk5UdpMessage question instead of separate codes and bytes, and
        /// returns the reply as a Mk5UdpMessage.
        /// </summary>
        Task<Mk5UdpMessage> SendReceiveDataAsync(IPEndPoint controllerEndPoint, IPEndPoint networkcardEndPoint, Mk5UdpMessage question);
    }
}
