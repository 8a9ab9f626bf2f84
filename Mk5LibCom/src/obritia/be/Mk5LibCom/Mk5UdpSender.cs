/*
 * Exposes controller operations over UDP by forwarding each call to one of three collaborators
 * built in the constructor: a UDP client wrapper, a message sender layered on that client, and a
 * CAN sender layered on the message sender, so all traffic shares one client. Each operation comes
 * as a family of three overloads. One uses the ControllerIP and NetworkCardIP properties, one
 * parses address strings into endpoints on port 1800, and one takes endpoints and does the
 * forwarding. The property-based overloads need both properties set to parseable addresses first.
 * Raw byte exchanges skip the message layer and go straight to the client.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net;
using obritia.be.Mk5msg;
using Mk5LibCom.Protocols.UDP;
using Mk5LibCom.CAN1;
using System.Threading;

namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// Keeps no per-call state of its own apart from the two address strings, so a call's behaviour
    /// and any shared counters depend on the collaborators' state.
    /// </summary>
    public class Mk5UdpSender
    {
        /// <summary>
        /// The one transport object for this sender; the message sender and, through it, the CAN
        /// sender are built on this same instance, so IsBusy reflects traffic from every overload.
        /// </summary>
        protected IUdpClientWrapper Client;
        /// <summary>
        /// Handles protocol-level requests, and also backs SequenceNumber, UpdatingMessage and
        /// NumberOf1secLoops, so replacing it in a derived class changes all of those together.
        /// </summary>
        protected IUdpMk5MessageSender Mk5MessageSender;
        /// <summary>
        /// Wraps the message sender rather than the client, so CAN payloads travel as protocol
        /// messages on the shared transport.
        /// </summary>
        protected IUdpCanMessageSender CanMessageSender;

        protected IPEndPoint ControllerEP;
        protected IPEndPoint NetworkCardEP;
        /// <summary>
        /// Used as the port for both the controller endpoint and the network card endpoint in every
        /// string-based overload, so the two endpoints differ only in address.
        /// </summary>
        private const int m_ControllerPort = 1800;

        /// <summary>
        /// Passes through to the message sender's value. When that sender is null, reads return 20
        /// and writes are dropped without error.
        /// </summary>
        public int NumberOf1secLoops
        {
            get
            {
                // The constructor always assigns the message sender, so the fallback of 20 is only
                // reached if a derived class sets the protected field to null.
                return Mk5MessageSender?.NumberOf1secLoops ?? 20;
            }
            set
            {
                // A null check keeps the setter from throwing when there is no message sender; the
                // assigned value is then lost, and a later read returns 20.
                if (Mk5MessageSender != null)
                {
                    Mk5MessageSender.NumberOf1secLoops = value;
                }
            }
        }

        /// <summary>
        /// Builds the stack bottom-up, because each layer takes the one below it as its constructor
        /// argument; reversing the order would pass nulls.
        /// </summary>
        public Mk5UdpSender()
        {
            Client = new UdpClientWrapper();
            Mk5MessageSender = new UdpMk5MessageSender(Client);
            CanMessageSender = new UdpCanMessageSender(Mk5MessageSender);
        }

        /// <summary>
        /// Read by every overload without address parameters and parsed on each call, so a change
        /// takes effect on the next call; null or malformed text makes IPAddress.Parse throw before
        /// anything is sent.
        /// </summary>
        public string ControllerIP { get; set; }

        /// <summary>
        /// Paired with ControllerIP in every parameterless overload; it gets the same port and the
        /// same parsing rules, so it must also hold a valid address.
        /// </summary>
        public string NetworkCardIP { get; set; }

        /// <summary>
        /// Reports the client wrapper's state, and the client is shared, so a request in flight
        /// from any overload here makes this true.
        /// </summary>
        public bool IsBusy
        {
            get { return Client.IsBusy; }
        }

        /// <summary>
        /// Stored in the message sender, not here; setting it changes the number that sender uses
        /// for its next messages.
        /// </summary>
        public ushort SequenceNumber
        {
            get { return Mk5MessageSender.SequenceNumber; }
            set { Mk5MessageSender.SequenceNumber = value; }
        }

        /// <summary>
        /// Stored on the message sender, which is the one that calls it; the callback takes a
        /// string and a flag.
        /// </summary>
        public Action<string, bool> UpdatingMessage
        {
            get { return Mk5MessageSender.UpdatingMessage; }
            set { Mk5MessageSender.UpdatingMessage = value; }
        }

        /// <summary>
        /// Goes through the string overload, so the stored addresses are parsed again on every
        /// call.
        /// </summary>
        public async Task<bool> IsControllerDownloadableAsync()
        {
            return await IsControllerDownloadableAsync(ControllerIP, NetworkCardIP);
        }

        public async Task<bool> IsControllerDownloadableAsync(string controllerIP, string networkCardIP)
        {
            // A FormatException from a bad controller address is raised here, before the network
            // card address is looked at and before any traffic.
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await Mk5MessageSender.IsControllerDownloadableAsync(controllerEndPoint, networkCardEndPoint);
        }

        /// <summary>
        /// The endpoint overload is where every path meets; endpoints are passed on unchanged, so
        /// callers can use a port other than 1800 here.
        /// </summary>
        public async Task<bool> IsControllerDownloadableAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint)
        {
            return await Mk5MessageSender.IsControllerDownloadableAsync(controllerEndPoint, networkCardEndPoint);
        }
        /// <summary>
        /// The nullable result comes unchanged from the message sender, so a null answer reaches
        /// the caller as null.
        /// </summary>
        public async Task<bool?> IsLocalControlAsync()
        {
            return await IsLocalControlAsync(ControllerIP, NetworkCardIP);
        }
        public async Task<bool?> IsLocalControlAsync(string controllerIP, string networkCardIP)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await Mk5MessageSender.IsLocalControlAsync(controllerEndPoint, networkCardEndPoint);
        }
        public async Task<bool?> IsLocalControlAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint)
        {
            return await Mk5MessageSender.IsLocalControlAsync(controllerEndPoint, networkCardEndPoint);
        }
        /// <summary>
        /// Returns whatever sequence of text lines the message sender produces; this class adds
        /// nothing to it.
        /// </summary>
        public async Task<IEnumerable<string>> GetConnectivityInformationAsync()
        {
            return await GetConnectivityInformationAsync(ControllerIP, NetworkCardIP);
        }
        public async Task<IEnumerable<string>> GetConnectivityInformationAsync(string controllerIP, string networkCardIP)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await Mk5MessageSender.GetConnectivityInformationAsync(controllerEndPoint, networkCardEndPoint);
        }
        public async Task<IEnumerable<string>> GetConnectivityInformationAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint)
        {
            return await Mk5MessageSender.GetConnectivityInformationAsync(controllerEndPoint, networkCardEndPoint);
        }

        /// <summary>
        /// A null result from the message sender is passed through unchanged.
        /// </summary>
        public async Task<DateTime?> GetClockAsync()
        {
            return await GetClockAsync(ControllerIP, NetworkCardIP);
        }
        public async Task<DateTime?> GetClockAsync(string controllerIP, string networkCardIP)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await Mk5MessageSender.GetClockAsync(controllerEndPoint, networkCardEndPoint);
        }
        public async Task<DateTime?> GetClockAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint)
        {
            return await Mk5MessageSender.GetClockAsync(controllerEndPoint, networkCardEndPoint);
        }

        /// <summary>
        /// Sends a raw seconds count; the DateTime overloads compute this value and then come back
        /// to the endpoint form of this family.
        /// </summary>
        public async Task<bool> SetClockAsync(UInt32 EpochTime)
        {
            return await SetClockAsync(ControllerIP, NetworkCardIP, EpochTime);
        }
        public async Task<bool> SetClockAsync(string controllerIP, string networkCardIP, UInt32 EpochTime)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await Mk5MessageSender.SetClockAsync(controllerEndPoint, networkCardEndPoint, EpochTime);
        }
        public async Task<bool> SetClockAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, UInt32 EpochTime)
        {
            return await Mk5MessageSender.SetClockAsync(controllerEndPoint, networkCardEndPoint, EpochTime);
        }

        public async Task<bool> SetClockAsync(DateTime time)
        {
            return await SetClockAsync(ControllerIP, NetworkCardIP, time);
        }
        /// <summary>
        /// Does not forward to the message sender directly; it goes to the DateTime endpoint
        /// overload, which converts the time before sending.
        /// </summary>
        public async Task<bool> SetClockAsync(string controllerIP, string networkCardIP, DateTime time)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await SetClockAsync(controllerEndPoint, networkCardEndPoint, time);
        }
        public async Task<bool> SetClockAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, DateTime time)
        {
            // Takes whole seconds since 1970-01-01 and ignores DateTime.Kind, so a local time is
            // sent as if it were UTC. The cast drops the fraction: 2000-01-01 00:00:00.7 gives
            // 946684800.7, and 946684800 is sent. Only times from 1970 up to early 2106 fit in 32
            // unsigned bits.
            var epochTime = (UInt32)(time - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
            return await SetClockAsync(controllerEndPoint, networkCardEndPoint, epochTime);
        }

        /// <summary>
        /// The XML arrives as a string; this class neither parses nor checks it.
        /// </summary>
        public async Task<string> GetExpansionsXmlAsync()
        {
            return await GetExpansionsXmlAsync(ControllerIP, NetworkCardIP);
        }
        public async Task<string> GetExpansionsXmlAsync(string controllerIP, string networkCardIP)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await Mk5MessageSender.GetExpansionsXmlAsync(controllerEndPoint, networkCardEndPoint);
        }
        public async Task<string> GetExpansionsXmlAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint)
        {
            return await Mk5MessageSender.GetExpansionsXmlAsync(controllerEndPoint, networkCardEndPoint);
        }

        /// <summary>
        /// ConfigureAwait(false) lets the code after the await resume off the caller's
        /// synchronisation context, in this overload and in the string overload.
        /// </summary>
        public async Task<bool> SaveRetainControllerAsync()
        {
            return await SaveRetainControllerAsync(ControllerIP, NetworkCardIP).ConfigureAwait(false);
        }
        public async Task<bool> SaveRetainControllerAsync(string controllerIP, string networkCardIP)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            // The endpoint overload awaits without ConfigureAwait(false), so only the first two
            // layers of this family skip the captured context.
            return await SaveRetainControllerAsync(controllerEndPoint, networkCardEndPoint).ConfigureAwait(false);
        }
        public async Task<bool> SaveRetainControllerAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint)
        {
            return await Mk5MessageSender.SaveRetainControllerAsync(controllerEndPoint, networkCardEndPoint);
        }

        /// <summary>
        /// No cancellation token is taken, so the wait lasts as long as the message sender decides.
        /// </summary>
        public async Task<eMk5MainLoop> WaitOnAliveAsync()
        {
            return await WaitOnAliveAsync(ControllerIP, NetworkCardIP);
        }
        public async Task<eMk5MainLoop> WaitOnAliveAsync(string controllerIP, string networkCardIP)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await Mk5MessageSender.WaitOnAliveAsync(controllerEndPoint, networkCardEndPoint);
        }
        public async Task<eMk5MainLoop> WaitOnAliveAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint)
        {
            return await Mk5MessageSender.WaitOnAliveAsync(controllerEndPoint, networkCardEndPoint);
        }

        /// <summary>
        /// Unlike WaitOnAliveAsync, this family takes the target state and a cancellation token,
        /// and passes both to the message sender unchanged.
        /// </summary>
        public async Task<eMk5MainLoop> WaitOnStatusAsync(eMk5MainLoop waiton, CancellationToken cancellationToken)
        {
            return await WaitOnStatusAsync(ControllerIP, NetworkCardIP, waiton, cancellationToken);
        }
        public async Task<eMk5MainLoop> WaitOnStatusAsync(string controllerIP, string networkCardIP, eMk5MainLoop waiton, CancellationToken cancellationToken)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await Mk5MessageSender.WaitOnStatusAsync(controllerEndPoint, networkCardEndPoint, waiton, cancellationToken); ;
        }
        public async Task<eMk5MainLoop> WaitOnStatusAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, eMk5MainLoop waiton, CancellationToken cancellationToken)
        {
            return await Mk5MessageSender.WaitOnStatusAsync(controllerEndPoint, networkCardEndPoint, waiton, cancellationToken);
        }

        /// <summary>
        /// Returns the message sender's boolean outcome for the end of the relay test.
        /// </summary>
        public async Task<bool> WaitOnEndRelaysTestAsync()
        {
            return await WaitOnEndRelaysTestAsync(ControllerIP, NetworkCardIP);
        }
        public async Task<bool> WaitOnEndRelaysTestAsync(string controllerIP, string networkCardIP)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await Mk5MessageSender.WaitOnEndRelaysTestAsync(controllerEndPoint, networkCardEndPoint);
        }
        public async Task<bool> WaitOnEndRelaysTestAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint)
        {
            return await Mk5MessageSender.WaitOnEndRelaysTestAsync(controllerEndPoint, networkCardEndPoint);
        }

        /// <summary>
        /// Returns only the state value; GetStatusMainLoopInfoAsync below asks the same sender for
        /// the fuller Mk5MainLoopInfo object.
        /// </summary>
        public async Task<eMk5MainLoop> GetStatusAsync()
        {
            return await GetStatusAsync(ControllerIP, NetworkCardIP);
        }
        public async Task<eMk5MainLoop> GetStatusAsync(string controllerIP, string networkCardIP)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await Mk5MessageSender.GetStatusAsync(controllerEndPoint, networkCardEndPoint);
        }
        public async Task<eMk5MainLoop> GetStatusAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint)
        {
            return await Mk5MessageSender.GetStatusAsync(controllerEndPoint, networkCardEndPoint);
        }

        public async Task<Mk5MainLoopInfo> GetStatusMainLoopInfoAsync()
        {
            return await GetStatusMainLoopInfoAsync(ControllerIP, NetworkCardIP);
        }
        public async Task<Mk5MainLoopInfo> GetStatusMainLoopInfoAsync(string controllerIP, string networkCardIP)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await Mk5MessageSender.GetStatusMainLoopInfoAsync(controllerEndPoint, networkCardEndPoint);
        }
        public async Task<Mk5MainLoopInfo> GetStatusMainLoopInfoAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint)
        {
            return await Mk5MessageSender.GetStatusMainLoopInfoAsync(controllerEndPoint, networkCardEndPoint);
        }

        /// <summary>
        /// Sends a single command and returns the sender's success flag, with no wait for a state
        /// change.
        /// </summary>
        public async Task<bool> SendCommandAsync(eMk5Cmd command)
        {
            return await SendCommandAsync(ControllerIP, NetworkCardIP, command);
        }
        public async Task<bool> SendCommandAsync(string controllerIP, string networkCardIP, eMk5Cmd command)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await Mk5MessageSender.SendCommandAsync(controllerEndPoint, networkCardEndPoint, command);
        }
        public async Task<bool> SendCommandAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, eMk5Cmd command)
        {
            return await Mk5MessageSender.SendCommandAsync(controllerEndPoint, networkCardEndPoint, command);
        }


        /// <summary>
        /// The overloads without a token pass default(CancellationToken), a token that never
        /// cancels, so the wait cannot be stopped from outside.
        /// </summary>
        public async Task<eMk5MainLoop> SendCommandAndWaitOnAsync(eMk5Cmd command, eMk5MainLoop waiton)
        {
            return await SendCommandAndWaitOnAsync(ControllerIP, NetworkCardIP, command, waiton);
        }
        public async Task<eMk5MainLoop> SendCommandAndWaitOnAsync(string controllerIP, string networkCardIP, eMk5Cmd command, eMk5MainLoop waiton)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            // Goes to the token-taking endpoint overload, so both the tokenless and token forms of
            // this family end in one call to the message sender.
            return await SendCommandAndWaitOnAsync(controllerEndPoint, networkCardEndPoint, command, waiton, default(CancellationToken));
        }
        public async Task<eMk5MainLoop> SendCommandAndWaitOnAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, eMk5Cmd command, eMk5MainLoop waiton)
        {
            return await SendCommandAndWaitOnAsync(controllerEndPoint, networkCardEndPoint, command, waiton, default(CancellationToken));
        }

        /// <summary>
        /// Same as the tokenless family, but the caller's token goes through to the message sender,
        /// which is the one that reacts to it.
        /// </summary>
        public async Task<eMk5MainLoop> SendCommandAndWaitOnAsync(eMk5Cmd command, eMk5MainLoop waiton, CancellationToken cancellationToken)
        {
            return await SendCommandAndWaitOnAsync(ControllerIP, NetworkCardIP, command, waiton, cancellationToken);
        }
        public async Task<eMk5MainLoop> SendCommandAndWaitOnAsync(string controllerIP, string networkCardIP, eMk5Cmd command, eMk5MainLoop waiton, CancellationToken cancellationToken)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await SendCommandAndWaitOnAsync(controllerEndPoint, networkCardEndPoint, command, waiton, cancellationToken);
        }
        public async Task<eMk5MainLoop> SendCommandAndWaitOnAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, eMk5Cmd command, eMk5MainLoop waiton, CancellationToken cancellationToken)
        {
            return await Mk5MessageSender.SendCommandAndWaitOnAsync(controllerEndPoint, networkCardEndPoint, command, waiton, cancellationToken);
        }


        /// <summary>
        /// Has no cancellation token in any overload; repeat timing and how the wait ends are
        /// decided by the message sender.
        /// </summary>
        public async Task<eMk5MainLoop> SendCommandContinuouslyAndWaitOnAsync(eMk5Cmd command, eMk5MainLoop waiton)
        {
            return await SendCommandContinuouslyAndWaitOnAsync(ControllerIP, NetworkCardIP, command, waiton);
        }
        public async Task<eMk5MainLoop> SendCommandContinuouslyAndWaitOnAsync(string controllerIP, string networkCardIP, eMk5Cmd command, eMk5MainLoop waiton)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await Mk5MessageSender.SendCommandContinuouslyAndWaitOnAsync(controllerEndPoint, networkCardEndPoint, command, waiton);
        }
        public async Task<eMk5MainLoop> SendCommandContinuouslyAndWaitOnAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, eMk5Cmd command, eMk5MainLoop waiton)
        {
            return await Mk5MessageSender.SendCommandContinuouslyAndWaitOnAsync(controllerEndPoint, networkCardEndPoint, command, waiton);
        }

        /// <summary>
        /// Delegates the move to pre-operative entirely to the message sender and returns its
        /// result.
        /// </summary>
        public async Task<bool> MakePreOperativeAsync()
        {
            return await MakePreOperativeAsync(ControllerIP, NetworkCardIP);
        }
        public async Task<bool> MakePreOperativeAsync(string controllerIP, string networkCardIP)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await Mk5MessageSender.MakePreOperativeAsync(controllerEndPoint, networkCardEndPoint);
        }
        public async Task<bool> MakePreOperativeAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint)
        {
            return await Mk5MessageSender.MakePreOperativeAsync(controllerEndPoint, networkCardEndPoint);
        }

        /// <summary>
        /// checkCurrentStatus defaults to true in every overload and is passed down unchanged, so
        /// leaving it out in one layer never changes its value.
        /// </summary>
        public async Task<bool> MakeOperativeAsync(bool checkCurrentStatus = true)
        {
            return await MakeOperativeAsync(ControllerIP, NetworkCardIP, checkCurrentStatus);
        }
        public async Task<bool> MakeOperativeAsync(string controllerIP, string networkCardIP, bool checkCurrentStatus = true)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await Mk5MessageSender.MakeOperativeAsync(controllerEndPoint, networkCardEndPoint, checkCurrentStatus);
        }
        public async Task<bool> MakeOperativeAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, bool checkCurrentStatus = true)
        {
            return await Mk5MessageSender.MakeOperativeAsync(controllerEndPoint, networkCardEndPoint, checkCurrentStatus);
        }

        /// <summary>
        /// Returns the reply message itself rather than a decoded value, so the caller reads the
        /// data from the returned object.
        /// </summary>
        public async Task<Mk5UdpMessage> ReadSubIndexAsync(UInt16 index, Byte subindex)
        {
            return await ReadSubIndexAsync(ControllerIP, NetworkCardIP, index, subindex);
        }
        public async Task<Mk5UdpMessage> ReadSubIndexAsync(string controllerIP, string networkCardIP, UInt16 index, Byte subindex)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await Mk5MessageSender.ReadSubIndexAsync(controllerEndPoint, networkCardEndPoint, index, subindex);
        }
        public async Task<Mk5UdpMessage> ReadSubIndexAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, UInt16 index, Byte subindex)
        {
            return await Mk5MessageSender.ReadSubIndexAsync(controllerEndPoint, networkCardEndPoint, index, subindex);
        }

        /// <summary>
        /// Writes a 32-bit value to the given index and subindex; the boolean result comes from the
        /// message sender.
        /// </summary>
        public async Task<bool> WriteSubIndexAsync(UInt16 index, Byte subindex, UInt32 value)
        {
            return await WriteSubIndexAsync(ControllerIP, NetworkCardIP, index, subindex, value);
        }
        public async Task<bool> WriteSubIndexAsync(string controllerIP, string networkCardIP, UInt16 index, Byte subindex, UInt32 value)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await Mk5MessageSender.WriteSubIndexAsync(controllerEndPoint, networkCardEndPoint, index, subindex, value);
        }
        public async Task<bool> WriteSubIndexAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, UInt16 index, Byte subindex, UInt32 value)
        {
            return await Mk5MessageSender.WriteSubIndexAsync(controllerEndPoint, networkCardEndPoint, index, subindex, value);
        }

        /// <summary>
        /// Takes the four data bytes as separate arguments, with b3 first and b0 last; together
        /// with index and subindex they are passed on to the message sender unchanged.
        /// </summary>
        public async Task<Mk5UdpMessage> CreateMessageAndSendAsync(ePsiFunc PSIfunctioncode, eACFunc functioncode, UInt16 windex, Byte wsubindex, Byte b3, Byte b2, Byte b1, Byte b0)
        {
            return await CreateMessageAndSendAsync(ControllerIP, NetworkCardIP, PSIfunctioncode, functioncode, windex, wsubindex, b3, b2, b1, b0);
        }
        public async Task<Mk5UdpMessage> CreateMessageAndSendAsync(string controllerIP, string networkCardIP, ePsiFunc PSIfunctioncode, eACFunc functioncode, UInt16 windex, Byte wsubindex, Byte b3, Byte b2, Byte b1, Byte b0)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await Mk5MessageSender.CreateMessageAndSendAsync(controllerEndPoint, networkCardEndPoint, PSIfunctioncode, functioncode, windex, wsubindex, b3, b2, b1, b0);
        }
        public async Task<Mk5UdpMessage> CreateMessageAndSendAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, ePsiFunc PSIfunctioncode, eACFunc functioncode, UInt16 windex, Byte wsubindex, Byte b3, Byte b2, Byte b1, Byte b0)
        {
            return await Mk5MessageSender.CreateMessageAndSendAsync(controllerEndPoint, networkCardEndPoint, PSIfunctioncode, functioncode, windex, wsubindex, b3, b2, b1, b0);
        }

        /// <summary>
        /// This form has no index and subindex arguments and calls a different message sender
        /// overload that takes only the function codes and the four bytes.
        /// </summary>
        public async Task<Mk5UdpMessage> CreateMessageAndSendAsync(ePsiFunc PSIfunctioncode, eACFunc functioncode, Byte b3, Byte b2, Byte b1, Byte b0)
        {
            return await CreateMessageAndSendAsync(ControllerIP, NetworkCardIP, PSIfunctioncode, functioncode, b3, b2, b1, b0);
        }
        public async Task<Mk5UdpMessage> CreateMessageAndSendAsync(string controllerIP, string networkCardIP, ePsiFunc PSIfunctioncode, eACFunc functioncode, Byte b3, Byte b2, Byte b1, Byte b0)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkCardIP), m_ControllerPort);
            return await Mk5MessageSender.CreateMessageAndSendAsync(controllerEndPoint, networkCardEndPoint, PSIfunctioncode, functioncode, b3, b2, b1, b0);
        }
        public async Task<Mk5UdpMessage> CreateMessageAndSendAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, ePsiFunc PSIfunctioncode, eACFunc functioncode, Byte b3, Byte b2, Byte b1, Byte b0)
        {
            return await Mk5MessageSender.CreateMessageAndSendAsync(controllerEndPoint, networkCardEndPoint, PSIfunctioncode, functioncode, b3, b2, b1, b0);
        }

        /// <summary>
        /// Byte arrays go straight to the client wrapper and skip the message sender, so the caller
        /// builds and decodes the whole packet.
        /// </summary>
        public async Task<Byte[]> SendReceiveDataAsync(Byte[] data)
        {
            return await SendReceiveDataAsync(ControllerIP, NetworkCardIP, data);
        }
        public async Task<Byte[]> SendReceiveDataAsync(string controllerIP, string networkcardIP, Byte[] data)
        {
            var controllerEP = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEP = new IPEndPoint(IPAddress.Parse(networkcardIP), m_ControllerPort);
            return await Client.SendReceiveDataAsync(controllerEP, networkCardEP, data);
        }
        /// <summary>
        /// Calls the client wrapper directly; the reply bytes are returned as the client gives
        /// them.
        /// </summary>
        public async Task<Byte[]> SendReceiveDataAsync(IPEndPoint controllerEndPoint, IPEndPoint networkcardEndPoint, Byte[] data)
        {
            return await Client.SendReceiveDataAsync(controllerEndPoint, networkcardEndPoint, data);
        }

        /// <summary>
        /// Builds both endpoints inline from the properties instead of going through the string
        /// overload, but with the same port and parsing rules.
        /// </summary>
        public async Task<Mk5UdpMessage> SendReceiveDataAsync(Mk5UdpMessage question)
        {
            var controllerEP = new IPEndPoint(IPAddress.Parse(ControllerIP), m_ControllerPort);
            var networkCardEP = new IPEndPoint(IPAddress.Parse(NetworkCardIP), m_ControllerPort);
            return await Mk5MessageSender.SendReceiveDataAsync(controllerEP, networkCardEP, question);
        }
        public async Task<Mk5UdpMessage> SendReceiveDataAsync(string controllerIP, string networkcardIP, Mk5UdpMessage question)
        {
            var controllerEP = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEP = new IPEndPoint(IPAddress.Parse(networkcardIP), m_ControllerPort);
            return await Mk5MessageSender.SendReceiveDataAsync(controllerEP, networkCardEP, question);
        }
        /// <summary>
        /// Message objects go through the message sender, which converts between the message and
        /// bytes on the shared client.
        /// </summary>
        public async Task<Mk5UdpMessage> SendReceiveDataAsync(IPEndPoint controllerEndPoint, IPEndPoint networkcardEndPoint, Mk5UdpMessage question)
        {
            return await Mk5MessageSender.SendReceiveDataAsync(controllerEndPoint, networkcardEndPoint, question);
        }

        /// <summary>
        /// CAN traffic goes through the CAN sender; the raw payload, the function code and
        /// parameter1 are passed on unchanged, and the reply bytes come back.
        /// </summary>
        public async Task<Byte[]> SendCANDataAsync(Byte[] payload, eACFunc acfunction, UInt16 parameter1)
        {
            return await SendCANDataAsync(ControllerIP, NetworkCardIP, payload, acfunction, parameter1);
        }
        public async Task<Byte[]> SendCANDataAsync(string controllerIP, string networkcardIP, Byte[] payload, eACFunc acfunction, UInt16 parameter1)
        {
            var controllerEP = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEP = new IPEndPoint(IPAddress.Parse(networkcardIP), m_ControllerPort);
            return await CanMessageSender.SendCANDataAsync(controllerEP, networkCardEP, payload, acfunction, parameter1);
        }
        public async Task<Byte[]> SendCANDataAsync(IPEndPoint controllerEndPoint, IPEndPoint networkcardEndPoint, Byte[] payload, eACFunc acfunction, UInt16 parameter1)
        {
            return await CanMessageSender.SendCANDataAsync(controllerEndPoint, networkcardEndPoint, payload, acfunction, parameter1);
        }

        /// <summary>
        /// Same path as the byte-array CAN family, but the request and the reply are
        /// PackedCOBRecord objects.
        /// </summary>
        public async Task<PackedCOBRecord> SendCANDataAsync(PackedCOBRecord packedCOB, eACFunc acfunction, UInt16 parameter1)
        {
            return await SendCANDataAsync(ControllerIP, NetworkCardIP, packedCOB, acfunction, parameter1);
        }
        public async Task<PackedCOBRecord> SendCANDataAsync(string controllerIP, string networkcardIP, PackedCOBRecord packedCOB, eACFunc acfunction, UInt16 parameter1)
        {
            var controllerEP = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEP = new IPEndPoint(IPAddress.Parse(networkcardIP), m_ControllerPort);
            return await CanMessageSender.SendCANDataAsync(controllerEP, networkCardEP, packedCOB, acfunction, parameter1);
        }
        public async Task<PackedCOBRecord> SendCANDataAsync(IPEndPoint controllerEndPoint, IPEndPoint networkcardEndPoint, PackedCOBRecord packedCOB, eACFunc acfunction, UInt16 parameter1)
        {
            return await CanMessageSender.SendCANDataAsync(controllerEndPoint, networkcardEndPoint, packedCOB, acfunction, parameter1);
        }

        /// <summary>
        /// Asks the message sender for nrOfSubIndexes subindexes of one index, starting at
        /// startSubIndex, and returns the data as a MemoryStream, which the caller then owns.
        /// </summary>
        public async Task<MemoryStream> GetSdoStreamAsync(UInt16 index, Byte startSubIndex, Byte nrOfSubIndexes)
        {
            return await GetSdoStreamAsync(ControllerIP, NetworkCardIP, index, startSubIndex, nrOfSubIndexes);
        }
        public async Task<MemoryStream> GetSdoStreamAsync(string controllerIP, string networkcardIP, UInt16 index, Byte startSubIndex, Byte nrOfSubIndexes)
        {
            var controllerEndPoint = new IPEndPoint(IPAddress.Parse(controllerIP), m_ControllerPort);
            var networkCardEndPoint = new IPEndPoint(IPAddress.Parse(networkcardIP), m_ControllerPort);
            return await Mk5MessageSender.GetSdoStreamAsync(controllerEndPoint, networkCardEndPoint, index, startSubIndex, nrOfSubIndexes);
        }
        /// <summary>
        /// The last layer of this family; the lowercase networkcardEndPoint is the network card
        /// endpoint, passed on as given.
        /// </summary>
        public async Task<MemoryStream> GetSdoStreamAsync(IPEndPoint controllerEndPoint, IPEndPoint networkcardEndPoint, UInt16 index, Byte startSubIndex, Byte nrOfSubIndexes)
        {
            return await Mk5MessageSender.GetSdoStreamAsync(controllerEndPoint, networkcardEndPoint, index, startSubIndex, nrOfSubIndexes);
        }
    }
}
