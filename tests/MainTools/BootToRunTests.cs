using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using Telvedor.Tests.MainJobs;
using VelvaZo.Com.Network.Servers;
using Xunit;

namespace Telvedor.Tests.MainTools
{
    /// <summary>Boot to run: the program's own TFTP and DHCP servers, as a controller in boot mode meets them.</summary>
    [Collection("MainJobs")]
    public class BootToRunTests
    {
        private static readonly IPEndPoint Tftp = new IPEndPoint(IPAddress.Loopback, 69);

        /// <summary>A read request, answered block by block; the bytes, or the error message.</summary>
        private static (byte[] data, string error) TftpRead(string file)
        {
            using (var client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)) { Client = { ReceiveTimeout = 5000 } })
            {
                byte[] rrq = new byte[] { 0, 1 }.Concat(Encoding.ASCII.GetBytes(file + "\0octet\0")).ToArray();
                client.Send(rrq, rrq.Length, Tftp);
                var data = new MemoryStream();
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] packet = client.Receive(ref from);
                    if (packet[1] == 5)
                        return (null, Encoding.ASCII.GetString(packet, 4, packet.Length - 5));
                    data.Write(packet, 4, packet.Length - 4);
                    client.Send(new byte[] { 0, 4, packet[2], packet[3] }, 4, from);
                    if (packet.Length < 516)
                        return (data.ToArray(), null);
                }
            }
        }

        [Fact]
        public void Tftp_ServesTheBootFileBesideTheProgramAndRefusesOthers()
        {
            using (var f = NetworkNamespace.Answered(() => new MainJobsFixture()))
            {
                var server = new TFTPServer();
                server.GetFileHandler = (Func<string, string, Stream>)Delegate.CreateDelegate(typeof(Func<string, string, Stream>), f.Form, "TFTP_AsksForOs");
                Assert.True(server.Start());
                try
                {
                    // the program's own file stands for the boot file: it is beside the program
                    var (data, error) = TftpRead(Path.GetFileName(Application.ExecutablePath));
                    Assert.Null(error);
                    Assert.Equal(File.ReadAllBytes(Application.ExecutablePath), data);

                    Assert.Equal("File not found", TftpRead("missing.ldr").error);
                }
                finally
                {
                    Assert.True(server.Stop());
                }
            }
        }

        #region DHCP, in a network namespace of its own: its answers are broadcasts
        private static readonly byte[] ControllerMac = { 0x00, 0x0C, 0x29, 0x11, 0x22, 0x33 };

        /// <summary>A DHCP request (type 1 discover, 3 request) from the MAC, asking for an address or not.</summary>
        private static byte[] Request(byte type, byte[] mac, IPAddress asked = null)
        {
            var packet = new byte[240];
            packet[0] = 1; packet[1] = 1; packet[2] = 6;
            new byte[] { 1, 2, 3, 4 }.CopyTo(packet, 4);
            mac.CopyTo(packet, 28);
            new byte[] { 99, 130, 83, 99 }.CopyTo(packet, 236);
            var options = new[] { (byte)53, (byte)1, type }.ToList();
            if (asked != null) options.AddRange(new byte[] { 50, 4 }.Concat(asked.GetAddressBytes()));
            options.Add(255);
            return packet.Concat(options).ToArray();
        }

        /// <summary>The answer's message type and the address it hands out; type 0 when none comes.</summary>
        private static (byte type, IPAddress address) Ask(UdpClient client, IPAddress server, byte[] request)
        {
            client.Send(request, request.Length, new IPEndPoint(server, 67));
            try
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                byte[] answer = client.Receive(ref from);
                Assert.Equal(request.Skip(4).Take(4), answer.Skip(4).Take(4));   // transaction
                Assert.Equal(request.Skip(28).Take(6), answer.Skip(28).Take(6)); // client MAC
                int type = Array.IndexOf(answer, (byte)53, 240);
                return (answer[type + 2], new IPAddress(answer.Skip(16).Take(4).ToArray()));
            }
            catch (SocketException)
            {
                return (0, null);
            }
        }

        [Fact, Trait("Network", "namespace")]
        public void BootToRun_OffersAndAcknowledgesTheOneAddressToTheController()
        {
            NetworkNamespace.WithForm(f =>
            {
                Assert.True(f.Call<bool>("StartBootToRun", NetworkNamespace.Card), string.Join(" | ", f.Messages));
                try
                {
                    using (var client = new UdpClient { EnableBroadcast = true })
                    {
                        client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                        client.Client.Bind(new IPEndPoint(IPAddress.Any, 68));
                        client.Client.ReceiveTimeout = 3000;
                        var server = IPAddress.Parse(NetworkNamespace.CardIp);
                        var expected = IPAddress.Parse("127.0.0.6");

                        Assert.Equal((2, expected), Ask(client, server, Request(1, ControllerMac)));           // offer
                        Assert.Equal((5, expected), Ask(client, server, Request(3, ControllerMac, expected))); // acknowledge
                        Assert.Equal(6, Ask(client, server, Request(3, ControllerMac, IPAddress.Parse("127.0.0.9"))).type); // another address is refused
                        byte[] card = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().First(n => n.Name == NetworkNamespace.Card).GetPhysicalAddress().GetAddressBytes();
                        Assert.Equal(0, Ask(client, server, Request(1, card)).type);                         // the card itself gets no answer
                    }
                }
                finally
                {
                    f.Call("StopBootToRun");
                }
            });
        }
        #endregion
    }
}
