namespace VelvaZo.Com.Network.Servers
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// A TFTP (Trivial File Transfer Protocol, RFC 1350) server that only serves read requests:
    /// the file comes from GetFileHandler, in blocks of 512 bytes, each one acknowledged before the
    /// next one is sent. Used by boot to run to serve the controller its boot file.
    /// </summary>
    public class TFTPServer
    {
        private const int Port = 69, BlockSize = 512, Retries = 5, TimeoutMs = 2000;
        private const ushort OpRrq = 1, OpData = 3, OpAck = 4, OpError = 5;

        private Socket socket;

        /// <summary>
        /// Gives the stream of a requested file (file name, transfer mode), or null when it can't
        /// be served.
        /// </summary>
        public Func<string, string, Stream> GetFileHandler { get; set; }

        public bool Start()
        {
            try
            {
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                socket.Bind(new IPEndPoint(IPAddress.Any, Port));
            }
            catch (SocketException)
            {
                socket?.Close();
                socket = null;
                return false;
            }
            new Thread(Listen) { IsBackground = true, Name = "TFTP" }.Start(socket);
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
            byte[] buffer = new byte[BlockSize + 4];
            while (true)
            {
                EndPoint client = new IPEndPoint(IPAddress.Any, 0);
                int length;
                try
                {
                    length = listener.ReceiveFrom(buffer, ref client);
                }
                catch (Exception)
                {
                    return; // closed by Stop
                }
                if (length < 4)
                    continue;
                byte[] request = new byte[length];
                Array.Copy(buffer, request, length);
                IPEndPoint to = (IPEndPoint)client;
                new Thread(() => Transfer(request, to)) { IsBackground = true, Name = "TFTP transfer" }.Start();
            }
        }

        /// <summary>One request, answered from a port of its own (the transfer ID).</summary>
        private void Transfer(byte[] request, IPEndPoint client)
        {
            using (Socket transfer = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                transfer.Bind(new IPEndPoint(IPAddress.Any, 0));
                transfer.ReceiveTimeout = TimeoutMs;
                if (ReadUInt16(request, 0) != OpRrq)
                {
                    SendError(transfer, client, 4, "Only read requests are served");
                    return;
                }
                string[] fields = Encoding.ASCII.GetString(request, 2, request.Length - 2).Split('\0');
                Stream file = fields.Length < 2 ? null : GetFileHandler?.Invoke(fields[0], fields[1].ToLowerInvariant());
                if (file == null)
                {
                    SendError(transfer, client, 1, "File not found");
                    return;
                }
                using (file)
                {
                    Send(transfer, client, file);
                }
            }
        }

        private static void Send(Socket transfer, IPEndPoint client, Stream file)
        {
            byte[] packet = new byte[BlockSize + 4];
            byte[] answer = new byte[BlockSize + 4];
            ushort block = 0;
            int read;
            do
            {
                block++;
                read = 0;
                int n;
                while (read < BlockSize && (n = file.Read(packet, 4 + read, BlockSize - read)) > 0)
                    read += n;
                WriteUInt16(packet, 0, OpData);
                WriteUInt16(packet, 2, block);
                bool acknowledged = false;
                for (int attempt = 0; attempt < Retries && !acknowledged; attempt++)
                {
                    transfer.SendTo(packet, 4 + read, SocketFlags.None, client);
                    acknowledged = WaitForAck(transfer, client, answer, block);
                }
                if (!acknowledged)
                    return;
            }
            // a block shorter than 512 bytes (also an empty one) ends the transfer
            while (read == BlockSize);
        }

        /// <summary>True on the acknowledgement of the block; false on a timeout or an error from the client.</summary>
        private static bool WaitForAck(Socket transfer, IPEndPoint client, byte[] answer, ushort block)
        {
            while (true)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int length;
                try
                {
                    length = transfer.ReceiveFrom(answer, ref from);
                }
                catch (SocketException)
                {
                    return false;
                }
                if (!from.Equals(client) || length < 4)
                    continue;
                ushort opcode = ReadUInt16(answer, 0);
                if (opcode == OpError)
                    return false;
                if (opcode == OpAck && ReadUInt16(answer, 2) == block)
                    return true;
            }
        }

        private static void SendError(Socket transfer, IPEndPoint client, ushort code, string message)
        {
            byte[] text = Encoding.ASCII.GetBytes(message);
            byte[] packet = new byte[5 + text.Length];
            WriteUInt16(packet, 0, OpError);
            WriteUInt16(packet, 2, code);
            text.CopyTo(packet, 4);
            transfer.SendTo(packet, client);
        }

        private static ushort ReadUInt16(byte[] data, int offset)
        {
            return (ushort)((data[offset] << 8) | data[offset + 1]);
        }

        private static void WriteUInt16(byte[] data, int offset, ushort value)
        {
            data[offset] = (byte)(value >> 8);
            data[offset + 1] = (byte)value;
        }
    }
}
