using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace obritia.be.Mk5LibCom.DHCP
{
    /// <summary>
    /// The DHCP server of boot to run (RFC 2131): on the network card's own address it offers and
    /// acknowledges one address, the next one on the card's subnet, to the controller that asks
    /// for it. Requests sent from the card's own MAC address are not answered.
    /// </summary>
    public class DHCPServer
    {
        private const int ServerPort = 67, ClientPort = 68, FixedLength = 240;
        private const byte Discover = 1, Offer = 2, Request = 3, Ack = 5, Nak = 6;
        private const byte OptMask = 1, OptLease = 51, OptRequestedIp = 50, OptType = 53, OptServerId = 54, OptEnd = 255;
        private static readonly byte[] MagicCookie = { 99, 130, 83, 99 };

        private Socket socket;

        /// <summary>MAC address of the network card the server runs on.</summary>
        public byte[] thisMacAddress;

        /// <summary>IP address of the network card the server runs on.</summary>
        public string ServerIPAddress;

        /// <summary>The address handed to the controller: the card's address with 1 added to its last byte (1 taken off for .254 and up).</summary>
        private IPAddress ClientIPAddress
        {
            get
            {
                byte[] ip = IPAddress.Parse(ServerIPAddress).GetAddressBytes();
                ip[3] = (byte)(ip[3] >= 254 ? ip[3] - 1 : ip[3] + 1);
                return new IPAddress(ip);
            }
        }

        public bool Start()
        {
            try
            {
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                socket.EnableBroadcast = true;
                socket.Bind(new IPEndPoint(IPAddress.Parse(ServerIPAddress), ServerPort));
            }
            catch (Exception)
            {
                socket?.Close();
                socket = null;
                return false;
            }
            new Thread(Listen) { IsBackground = true, Name = "DHCP" }.Start(socket);
            return true;
        }

        public bool Stop()
        {
            socket?.Close();
            socket = null;
            return true;
        }

        private void Listen(object state)
        {
            Socket listener = (Socket)state;
            byte[] buffer = new byte[1500];
            while (true)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int length;
                try
                {
                    length = listener.ReceiveFrom(buffer, ref from);
                }
                catch (Exception)
                {
                    return; // closed by Stop
                }
                byte[] reply = Answer(buffer, length);
                if (reply != null)
                {
                    try
                    {
                        listener.SendTo(reply, new IPEndPoint(IPAddress.Broadcast, ClientPort));
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>The offer to a discover, the acknowledgement (or refusal) of a request; null for anything else.</summary>
        private byte[] Answer(byte[] request, int length)
        {
            // a boot request with the magic cookie, from another MAC than the card's own
            if (length < FixedLength || request[0] != 1 || request[236] != MagicCookie[0] || request[237] != MagicCookie[1]
                || request[238] != MagicCookie[2] || request[239] != MagicCookie[3] || IsOwnMac(request))
                return null;

            byte type = 0;
            byte[] requestedIp = null;
            for (int i = FixedLength; i < length && request[i] != OptEnd;)
            {
                if (request[i] == 0) { i++; continue; } // pad
                if (i + 1 >= length || i + 2 + request[i + 1] > length) break;
                byte option = request[i], size = request[i + 1];
                if (option == OptType && size == 1) type = request[i + 2];
                if (option == OptRequestedIp && size == 4) { requestedIp = new byte[4]; Array.Copy(request, i + 2, requestedIp, 0, 4); }
                i += 2 + size;
            }

            IPAddress client = ClientIPAddress;
            byte answer;
            if (type == Discover)
                answer = Offer;
            else if (type == Request)
            {
                // the address asked for: option 50, or ciaddr when the client renews
                byte[] asked = requestedIp ?? new[] { request[12], request[13], request[14], request[15] };
                answer = new IPAddress(asked).Equals(client) ? Ack : Nak;
            }
            else
                return null;

            byte[] reply = new byte[FixedLength + 22];
            reply[0] = 2;                                  // boot reply
            Array.Copy(request, 1, reply, 1, 2);           // hardware type and length
            Array.Copy(request, 4, reply, 4, 4);           // transaction ID
            Array.Copy(request, 10, reply, 10, 2);         // flags
            Array.Copy(request, 28, reply, 28, 16);        // client hardware address
            byte[] server = IPAddress.Parse(ServerIPAddress).GetAddressBytes();
            if (answer != Nak)
            {
                client.GetAddressBytes().CopyTo(reply, 16); // yiaddr
                server.CopyTo(reply, 20);                   // siaddr: the TFTP server
            }
            MagicCookie.CopyTo(reply, 236);
            int pos = FixedLength;
            reply[pos++] = OptType; reply[pos++] = 1; reply[pos++] = answer;
            reply[pos++] = OptServerId; reply[pos++] = 4; server.CopyTo(reply, pos); pos += 4;
            if (answer != Nak)
            {
                reply[pos++] = OptMask; reply[pos++] = 4; new byte[] { 255, 255, 255, 0 }.CopyTo(reply, pos); pos += 4;
                reply[pos++] = OptLease; reply[pos++] = 4; new byte[] { 0, 1, 0x51, 0x80 }.CopyTo(reply, pos); pos += 4; // one day
            }
            reply[pos++] = OptEnd;
            Array.Resize(ref reply, pos);
            return reply;
        }

        private bool IsOwnMac(byte[] request)
        {
            if (thisMacAddress == null || request[2] != thisMacAddress.Length)
                return false;
            for (int i = 0; i < thisMacAddress.Length; i++)
            {
                if (request[28 + i] != thisMacAddress[i])
                    return false;
            }
            return true;
        }
    }
}
