// Stands in for the controller device's UDP services: object-dictionary reads and writes, status,
// commands, clock and retain save on port 1800 (12-byte header of six words: psi function,
// sequence, AC function, AC error code, record count, parameter; then 8-byte records: error code,
// index, subindex, 4 value bytes), and the answer to a discovery scan on port 1740.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ControllerStandIn
{
    internal class UdpServer : IDisposable
    {
        private const ushort Answer = 0xD0C0, Pdo = 0xFFF0, ScreenCapturePdo = 0xFF10;
        private const ushort Read = 0x01, Write = 0x02, SetClock = 0x04, GetClock = 0x05;
        /// <summary>Error code of a request the device can't carry out.</summary>
        private const byte Nok = 0x80;
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1);

        private readonly ControllerDevice device;
        private readonly UdpClient socket;
        private readonly UdpClient discovery;

        public UdpServer(ControllerDevice device, bool answerDiscovery)
        {
            this.device = device;
            socket = new UdpClient(new IPEndPoint(device.Address, 1800));
            new Thread(() => Serve(socket, Reply)) { IsBackground = true }.Start();
            if (answerDiscovery)
            {
                // a broadcast reaches only a socket bound to any address
                discovery = new UdpClient(new IPEndPoint(IPAddress.Any, 1740));
                new Thread(() => Serve(discovery, ScanReply, socket)) { IsBackground = true }.Start();
            }
        }

        /// <summary>Answers each request, from answerFrom when given: a scan is answered from the device's own address.</summary>
        private static void Serve(UdpClient client, Func<byte[], byte[]> reply, UdpClient answerFrom = null)
        {
            while (true)
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                byte[] answer;
                try { answer = reply(client.Receive(ref from)); }
                catch (ObjectDisposedException) { return; }
                catch (SocketException) { if (client.Client == null) return; continue; }
                if (answer != null)
                {
                    (answerFrom ?? client).Send(answer, answer.Length, from);
                }
            }
        }

        /// <summary>The scan request with this device's last address byte where the sender put its own.</summary>
        private byte[] ScanReply(byte[] request)
        {
            if (request.Length < 8 || request[0] != 0xC5 || request[1] != 0xF3)
            {
                return null;
            }
            byte[] reply = (byte[])request.Clone();
            reply[7] = device.Address.GetAddressBytes()[3];
            return reply;
        }

        private byte[] Reply(byte[] request)
        {
            if (request.Length < 12)
            {
                return null;
            }
            ushort psi = BitConverter.ToUInt16(request, 0), sequence = BitConverter.ToUInt16(request, 2), function = BitConverter.ToUInt16(request, 4);
            if (psi == Pdo)
            {
                // process data is not answered; this one asks for a capture of the display
                if (sequence == ScreenCapturePdo)
                {
                    device.CaptureScreen(false);
                }
                return null;
            }
            int count = Math.Min(BitConverter.ToUInt16(request, 8), (request.Length - 12) / 8);
            var records = Enumerable.Range(0, count).Select(i => request.Skip(12 + i * 8).Take(8).ToArray()).ToList();
            ushort error = 0;
            lock (device.Sync)
            {
                switch (function)
                {
                    case Read:
                    case Write:
                        foreach (byte[] record in records)
                        {
                            var key = (BitConverter.ToUInt16(record, 1), record[3]);
                            if (function == Write)
                            {
                                device.Write(key.Item1, key.Item2, record.Skip(4).ToArray());
                            }
                            else if (device.Od.TryGetValue(key, out byte[] value))
                            {
                                Array.Copy(value, 0, record, 4, 4);
                            }
                            else
                            {
                                record[0] = Nok;
                                error = Nok;
                            }
                        }
                        break;
                    case SetClock:
                    case GetClock:
                        if (function == SetClock && records.Count > 0)
                        {
                            device.ClockOffset = BitConverter.ToUInt32(records[0], 4) - (long)(DateTime.Now - Epoch).TotalSeconds;
                        }
                        byte[] clock = new byte[8];
                        BitConverter.GetBytes((uint)(device.Clock - Epoch).TotalSeconds).CopyTo(clock, 4);
                        records = new List<byte[]> { clock };
                        break;
                    default:
                        // nothing here to answer with: no expansions, modem, CAN bus or log
                        records.Clear();
                        error = Nok;
                        break;
                }
            }
            var reply = new MemoryStream();
            var writer = new BinaryWriter(reply);
            writer.Write(Answer);
            writer.Write(sequence);
            writer.Write(function);
            writer.Write(error);
            writer.Write((ushort)records.Count);
            writer.Write(BitConverter.ToUInt16(request, 10));
            records.ForEach(writer.Write);
            return reply.ToArray();
        }

        public void Dispose()
        {
            socket.Close();
            discovery?.Close();
        }
    }
}
