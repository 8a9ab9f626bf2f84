/*
 * Finds controllers on local networks by sending one fixed UDP broadcast to port 1740 from a
 * chosen network card and collecting the source addresses of the replies. NICDetail describes each
 * Ethernet or wireless adapter, and its IPv4 address and mask give the broadcast target.
 * ScanListener looks cards up by name and offers three scans: one driven by a BackgroundWorker,
 * one that blocks for a short wait, and one that runs the blocking scan on every card in parallel
 * through GetContsInThread. ScanListenerAsync keeps only the replies whose sender accepts a login
 * and reports them through callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;
using System.Diagnostics;

namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// Snapshot of one adapter; IpAddress and SubnetMask stay null when the adapter has no IPv4
    /// unicast address.
    /// </summary>
    public class NICDetail
    {
        public string CardDescription = string.Empty;
        public string CardName = string.Empty;
        public IPAddress IpAddress;
        public IPAddress SubnetMask;
        public PhysicalAddress MacAddress;
        public IPAddress BroadCastAddress
        {
            get
            {
                byte[] _IpAddress = this.IpAddress.GetAddressBytes();
                byte[] _SubnetMask = this.SubnetMask.GetAddressBytes();

                if (_IpAddress.Length != _SubnetMask.Length)
                {
                    throw new ArgumentException("Lengths of IP address and subnet mask do not match.");
                }

                byte[] _BroadCastBytes = new byte[_IpAddress.Length];
                for (int _i = 0; _i < _BroadCastBytes.Length; _i++)
                {
                    _BroadCastBytes[_i] = (byte)((_IpAddress[_i]) | (_SubnetMask[_i] ^ 255));
                }
                return new IPAddress(_BroadCastBytes);
            }
        }
        public override string ToString()
        {
            // With no address the null-conditional gives empty parentheses instead of throwing.
            return CardName + " (" + IpAddress?.ToString() + ")";
        }
    }
    public static class ScanListener
    {
        public static decimal BCTimeout;
        /// <summary>
        /// Shared by the BackgroundWorker scan, whose receive loop treats an
        /// ObjectDisposedException as the signal to stop, so disposing this socket elsewhere ends
        /// that scan early.
        /// </summary>
        public static Socket socket;
        public delegate void delScanDone(List<IPAddress> IPAddresses);
        /// <summary>
        /// Raised with the collected list at the end of each successful static scan, even when the
        /// list is empty.
        /// </summary>
        public static event delScanDone eScanDone;

        /// <summary>
        /// Only Ethernet and Wireless80211 adapters are returned; an adapter that throws is
        /// reported in a message box and skipped, and a failed enumeration yields an empty list.
        /// </summary>
        public static List<NICDetail> GetAllNetWorkCards()
        {
            List<NICDetail> theLan = new List<NICDetail>();

            NetworkInterface[] network = null;
            try {
                network = NetworkInterface.GetAllNetworkInterfaces();
            }
            catch (ThreadAbortException) { }
            catch (Exception _e) {
                MessageBox.Show("Could not get NICs: " + _e.Message);
            }

            if (network == null || network.Length < 1)
                return theLan;

            foreach (NetworkInterface adapter in network)
            {
                try
                {
                    if (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
                        adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                    {
                        IPInterfaceProperties EthernetCardInformation = adapter.GetIPProperties();
                        if (EthernetCardInformation == null)
                            continue;

                        var IpInformation = EthernetCardInformation.UnicastAddresses;
                        NICDetail detail = new NICDetail();

                        if (IpInformation != null)
                        {
                            // Each pass overwrites the last, so the adapter keeps only its final
                            // IPv4 unicast address; other address families are skipped.
                            foreach (var _Info in IpInformation)
                            {
                                if (_Info.Address.AddressFamily != AddressFamily.InterNetwork)
                                    continue;
                                detail.IpAddress = _Info.Address;
                                detail.SubnetMask = _Info.IPv4Mask;
                            }
                        }

                        // The card is added even without an IPv4 address, so callers can get a
                        // NICDetail whose IpAddress is null.
                        detail.CardName = adapter.Name;
                        detail.CardDescription = adapter.Description;
                        detail.MacAddress = adapter.GetPhysicalAddress();
                        theLan.Add(detail);
                    }
                }
                catch (Exception _e)
                {
                    MessageBox.Show(_e.Message);
                }
            }
            return theLan;
        }
        /// <summary>
        /// Broadcasts once, then polls until BCTimeout seconds pass, reporting each reply through
        /// the worker; a missing IPv4 address or a bind failure returns without raising eScanDone.
        /// </summary>
        public static void GetAllControllers(string CardName, BackgroundWorker _bw)
        {
            List<IPAddress> IpList = new List<IPAddress>();

            IPAddress IP = GetIpOfNetworkCard(CardName);
            IPAddress BroadCastIp = GetBroadCastIpOfNetworkCard(CardName);
            if (IP == null)
                return;

            byte[] _IpParts = IP.GetAddressBytes();
            if (_IpParts.Length != 4)
                return;

            // Assigned to the static field, not a local, so the socket can be disposed from
            // outside while the loop runs.
            using (socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                try
                {
                    var _NetworkCardIp = new IPEndPoint(IP, 1740);
                    // Binding to port 1740 on the card's own address makes replies sent to that
                    // port arrive on this socket; if binding fails, for example because the port
                    // is taken, the scan ends.
                    socket.Bind(_NetworkCardIp);
                }
                catch (Exception)
                {
                    return;
                }

                var _BroadCastIp = new IPEndPoint(BroadCastIp, 1740);
                byte[] data = new byte[16] { 0xC5, 0xF3, 0x40, 0x03, 0x00, 0x10, 0x00, _IpParts[3], 0x02, 0xC2, 0x02, 0x01, 0x58, 0x7C, 0x00, 0x00 };

                socket.EnableBroadcast = true;
                socket.SendTo(data, _BroadCastIp);

                var stopWatch = Stopwatch.StartNew();
                var Buffer = new byte[1500];
                var SocketDisposed = false;

                // Polls Available without sleeping, so the loop spins for the whole timeout;
                // DoEvents keeps a UI thread responsive if this runs there.
                do
                {
                    try
                    {
                        if (socket.Available > 0)
                        {
                            IPAddress SenderIp = null;
                            EndPoint ep = new IPEndPoint(IPAddress.Any, 1740);
                            socket.ReceiveFrom(Buffer, ref ep);
                            SenderIp = ((IPEndPoint)ep).Address;
                            Application.DoEvents();

                            // The card's own address is never recorded, and a controller that
                            // answers twice is listed once but reported on every reply.
                            if (SenderIp.ToString() != IP.ToString())
                            {
                                if (!IpList.Contains(SenderIp))
                                    IpList.Add(SenderIp);

                                // BackgroundWorker throws InvalidOperationException here unless
                                // WorkerReportsProgress is true.
                                _bw.ReportProgress(0, SenderIp);
                            }
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                        SocketDisposed = true;
                    }
                }
                while ((stopWatch.ElapsedMilliseconds < (BCTimeout * 1000)) && !SocketDisposed);
                eScanDone?.Invoke(IpList);
            }
        }
        /// <summary>
        /// Waits a fixed 500 ms after the broadcast and reads only the replies already queued;
        /// anything arriving later is not collected. On a bind failure it shows the error and
        /// returns an empty list without raising eScanDone.
        /// </summary>
        public static List<IPAddress> GetAllControllers(string CardName)
        {
            List<IPAddress> IpList = new List<IPAddress>();
            IPAddress IP = GetIpOfNetworkCard(CardName);
            IPAddress BroadCastIp = GetBroadCastIpOfNetworkCard(CardName);
            if (IP == null)
                return IpList;

            byte[] _IpParts = IP.GetAddressBytes();
            if (_IpParts.Length != 4)
                return IpList;

            using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                try
                {
                    var _NetworkCardIp = new IPEndPoint(IP, 1740);
                    socket.Bind(_NetworkCardIp);
                }
                catch (Exception _e)
                {
                    MessageBox.Show(_e.Message);
                    return IpList;
                }

                var _BroadCastIp        = new IPEndPoint(BroadCastIp, 1740);
                byte[] data             = new byte[16] { 0xC5, 0xF3, 0x40, 0x03, 0x00, 0x10, 0x00, _IpParts[3], 0x02, 0xC2, 0x02, 0x01, 0x58, 0x7C, 0x00, 0x00 };

                socket.EnableBroadcast = true;
                socket.SendTo(data, _BroadCastIp);
                Thread.Sleep(500);

                while (socket.Available > 0)
                {
                    byte[] Buffer = new byte[1500];
                    EndPoint ep = new IPEndPoint(IPAddress.Any, 1740);
                    socket.ReceiveFrom(Buffer, ref ep);

                    IPAddress ControllerIp = ((IPEndPoint)ep).Address;
                    // Duplicates are detected by comparing address strings.
                    if (ControllerIp.ToString() != IP.ToString() && !IpList.Exists(Ip => Ip.ToString() == ControllerIp.ToString()))
                        IpList.Add(ControllerIp);
                }
            }
			IpList = IpList.OrderBy(x => x.ToString()).ToList();
            eScanDone?.Invoke(IpList);
            return IpList;
        }
        /// <summary>
        /// Starts one blocking scan thread per card and concatenates their results without removing
        /// duplicates across cards. Each thread's scan also raises eScanDone with its own card's
        /// list, so subscribers see every per-card list before the combined one.
        /// </summary>
        public static List<IPAddress> GetAllControllers()
        {
            List<GetContsInThread> allScanThreads = new List<GetContsInThread>();
            List<NICDetail> allCards = GetAllNetWorkCards();

            foreach (NICDetail _Card in allCards)
                allScanThreads.Add(new GetContsInThread(_Card.CardName));
            if (allScanThreads.Count == 0)
                return new List<IPAddress>();

            // Keeps pumping UI messages until every scan thread has finished.
            while(!allScanThreads.TrueForAll(t => !t.TheThread.IsAlive))
                Application.DoEvents();

			List<IPAddress> IPs = new List<IPAddress>();

			allScanThreads.ForEach(b =>
			{
				IPs.AddRange(b.Ips);
			});

            if (eScanDone != null)
                eScanDone(IPs);

			return IPs;
        }
        /// <summary>
        /// Waits in one-second steps for a restarting controller. The first successful ping moves
        /// the counter so that only afterAliveTimeout more seconds follow, e.g. resetTimeout 30,
        /// afterAliveTimeout 5, ping succeeding at i=3: i becomes 29, then 30, and the loop runs
        /// i=30..34, five more seconds. Without any ping success it falls back to whether sector 0
        /// can be read.
        /// </summary>
        public static bool ControllerAlive(int resetTimeout, int afterAliveTimeout = 0)
        {
            bool _FirstPingSuccess = false;
            for (int i = 0; i < resetTimeout + afterAliveTimeout; i++)
            {
                Thread.Sleep(1000);
                Application.DoEvents();
                if (!_FirstPingSuccess && Mk5FtpSender.SendPing(Mk5FtpSender.ControllerIPAddress))
                {
                    _FirstPingSuccess = true;
                    i = Math.Max(0, resetTimeout - 1);
                }
            }
            if (_FirstPingSuccess)
                return true;

            return Mk5FtpSender.GetSector0() != null;
        }
        /// <summary>
        /// Shows a message box and returns false for an empty or unparsable address or when the
        /// blocking scan does not find it; that scan also raises eScanDone.
        /// </summary>
        public static bool CheckControllerOnCard(string _ControllerIp, string _CardName)
        {
            if (_ControllerIp == "")
            {
                MessageBox.Show("No controller selected!");
                return false;
            }
            
            IPAddress ControllerIp = null;
            if (!IPAddress.TryParse(_ControllerIp, out ControllerIp))
            {
                MessageBox.Show("Invalid controller IP : " + _ControllerIp);
                return false;
            }

            // IPAddress compares by value, so a parsed address matches a scanned one with the same
            // bytes.
            if (!GetAllControllers(_CardName).Contains(ControllerIp))
            {
                MessageBox.Show("IP " + _ControllerIp + " cannot be found on '" + _CardName + "'", "Controller not found...", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Enumerates the adapters again on every call and returns the first name match; null when
        /// no card matches or the match has no IPv4 address.
        /// </summary>
        public static IPAddress GetIpOfNetworkCard(string _CardName)
        {
            try
            {
                var AllCards = GetAllNetWorkCards();
                foreach (var card in AllCards)
                {
                    if (card.CardName == _CardName)
                        return card.IpAddress;
                }
            }
            catch { return null; }
             return null;
        }
        public static IPAddress GetBroadCastIpOfNetworkCard(string _CardName)
        {
            try
            {
                var AllCards = GetAllNetWorkCards();
                foreach(var card in AllCards)
                {
                    try
                    {
                        // A card without address or mask throws in BroadCastAddress; the inner
                        // catch skips it and keeps searching, so such a card yields null.
                        if (card.CardName == _CardName)
                            return card.BroadCastAddress;
                    }
                    catch { }
                }
            }
            catch { return null; }
            return null;
        }
        public static NICDetail GetNetworkCard(string _CardName)
        {
            var AllCards = GetAllNetWorkCards();
            foreach (var _card in AllCards)
            {
                if (_card.CardName == _CardName)
                    return _card;
            }
            return null;
        }
    }

    /// <summary>
    /// Instance scan that keeps only responders accepting a login and reports each through
    /// FoundController. It blocks the calling thread for up to TimeOut milliseconds; the token is
    /// not checked here and is only passed on to the callbacks.
    /// </summary>
    public class ScanListenerAsync
    {
        public Action<string,ClsConnSetts, CancellationToken> FoundController;
        public Action<ClsConnSetts, CancellationToken> ScanDone;
        /// <summary>
        /// Milliseconds, consumed in 50 ms steps: 10000 gives 200 steps, and integer division drops
        /// a remainder, so 10030 also gives 200.
        /// </summary>
        public int TimeOut = 10000;
        public void GetAllControllers(ClsConnSetts connectionSettings, CancellationToken cancellationToken)
        {
            Socket socket = null;
            try 
            {
                var _con = connectionSettings;
                // An unparsable CardIp returns without raising ScanDone, unlike a missing
                // broadcast address just below.
                if (!IPAddress.TryParse(_con.CardIp, out var IP))
                {
                    return;
                }
                IPAddress BroadCastIp = ScanListener.GetBroadCastIpOfNetworkCard(_con.CardName);
                if (BroadCastIp == null)
                {
                    ScanDone?.Invoke(_con, cancellationToken);
                    return;
                }

                socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                try
                {
                    var _NetworkCardIp = new IPEndPoint(IP, 1740);
                    socket.Bind(_NetworkCardIp);
                }
                catch (Exception _e)
                {
                    // A bind failure is only shown; the broadcast and the receive loop still run.
                    MessageBox.Show(_e.Message);
                }

                var _BroadCastIp = new IPEndPoint(BroadCastIp, 1740);
                byte[] data = new byte[16] { 0xC5, 0xF3, 0x40, 0x03, 0x00, 0x10, 0x00, IP.GetAddressBytes()[3], 0x02, 0xC2, 0x02, 0x01, 0x58, 0x7C, 0x00, 0x00 };

                socket.EnableBroadcast = true;
                socket.SendTo(data, _BroadCastIp);

                // calculate max timeout on loops of 50 ms
                for (int i = 0; i < (TimeOut / 50); i++)
                {
                    Thread.Sleep(50);
                    while (socket.Available > 0)
                    {
                        byte[] Buffer = new byte[1500];
                        EndPoint ep = new IPEndPoint(IPAddress.Any, 1740);
                        try
                        {
                            socket.ReceiveFrom(Buffer, ref ep);
                        }
                        catch (SocketException)
                        {

                        }
                        if (!(ep is IPEndPoint ipEndPoint))
                        {
                            continue;
                        }
                        var ControllerIp = ipEndPoint.Address;
                        // Replies from the card's own address are ignored; Equals compares the
                        // addresses by value.
                        if (ControllerIp == null || Equals(ControllerIp, IP))
                        {
                            continue;
                        }
                        var controllerip = ControllerIp.ToString();
                        if (controllerip.StartsWith("0.0.0.0"))
                        {
                            continue;
                        }
                        // The login runs inside the receive loop, so each attempt delays reading
                        // further replies, and a controller that replies twice is tried and
                        // reported twice.
                        if (Mk5FtpSender.Login(controllerip, _con.CardIp))
                        {
                            if (FoundController != null)
                            {
                                // A new settings object carries the card details plus the found
                                // address, leaving the caller's object unchanged.
                                var eventConnect = new ClsConnSetts()
                                {
                                    CardName = _con.CardName,
                                    CardIp = _con.CardIp,
                                    ControllerIp = ControllerIp.ToString(),
                                    tNode = _con.tNode
                                };
                                FoundController(ControllerIp.ToString(), eventConnect, cancellationToken);
                            }
                        }
                    }
                }
                // Raised only after the full TimeOut window has elapsed.
                ScanDone?.Invoke(_con, cancellationToken);
		    }
		    finally
            {
                // Runs on every exit, including the early returns made before any socket exists.
                socket?.Close();
            }
        }
    }
    /// <summary>
    /// Runs the blocking single-card scan on its own thread as soon as it is constructed. Ips holds
    /// an empty list until the scan returns and remains empty if the scan throws, so the caller
    /// must wait for TheThread to end before reading it.
    /// </summary>
    class GetContsInThread
    {
        public System.Threading.Thread TheThread;
        string m_CardName;
        public List<IPAddress> Ips = new List<IPAddress>();
        public GetContsInThread(string _CardName)
        {
            TheThread = new Thread(GetControllers);
            m_CardName = _CardName;
            TheThread.Start();
        }
        void GetControllers(object o)
        {
            try
            {
                Ips = ScanListener.GetAllControllers(m_CardName);
            }
            catch (Exception _e)
            {
                MessageBox.Show("Unexpected error while scanning networkcard " + m_CardName + "\n\n" + _e.Message + "\n\n" + _e.StackTrace);
            }
        }

    }
}
