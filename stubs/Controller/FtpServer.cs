// Stands in for the controller device's FTP server: its flash files in one flat directory, passive
// data connections, any user name logs in.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ControllerStandIn
{
    internal class FtpServer : IDisposable
    {
        private readonly ControllerDevice device;
        private readonly TcpListener listener;

        public FtpServer(ControllerDevice device)
        {
            this.device = device;
            listener = new TcpListener(device.Address, 21);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Session(client)) { IsBackground = true }.Start();
            }
        }

        private void Session(TcpClient client)
        {
            TcpListener passive = null;
            try
            {
                using (client)
                {
                    var reader = new StreamReader(client.GetStream(), Encoding.UTF8);
                    var writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
                    writer.WriteLine("220 Controller ready");
                    string user = null;
                    bool loggedIn = false;
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        int space = line.IndexOf(' ');
                        string command = (space < 0 ? line : line.Substring(0, space)).ToUpperInvariant();
                        string argument = space < 0 ? "" : line.Substring(space + 1);
                        string name = ControllerDevice.FileName(argument);
                        if (command == "USER") { user = argument; loggedIn = false; writer.WriteLine("331 Password required"); continue; }
                        if (command == "PASS") { loggedIn = user != null; writer.WriteLine(loggedIn ? "230 Logged in" : "503 Send USER first"); continue; }
                        if (command == "QUIT") { writer.WriteLine("221 Bye"); return; }
                        if (!loggedIn) { writer.WriteLine("530 Not logged in"); continue; }
                        switch (command)
                        {
                            case "SYST": writer.WriteLine("215 UNIX Type: L8"); break;
                            case "FEAT": writer.WriteLine("211-Features:"); writer.WriteLine(" SIZE"); writer.WriteLine("211 End"); break;
                            case "OPTS": case "NOOP": case "TYPE": writer.WriteLine("200 OK"); break;
                            case "PWD": writer.WriteLine("257 \"/\""); break;
                            // one flat directory: the root, whether named / or c:\
                            case "CWD": writer.WriteLine(name.Length == 0 || name == "." || name.EndsWith(":") ? "250 OK" : "550 No such directory"); break;
                            case "PASV":
                            case "EPSV":
                                passive?.Stop();
                                passive = new TcpListener(device.Address, 0);
                                passive.Start();
                                int port = ((IPEndPoint)passive.LocalEndpoint).Port;
                                writer.WriteLine(command == "EPSV" ? "229 Entering Extended Passive Mode (|||" + port + "|)"
                                    : "227 Entering Passive Mode (" + string.Join(",", device.Address.GetAddressBytes()) + "," + (port >> 8) + "," + (port & 255) + ")");
                                break;
                            case "SIZE":
                                byte[] file = device.ReadFile(name);
                                writer.WriteLine(file == null ? "550 No such file" : "213 " + file.Length);
                                break;
                            case "RETR":
                                byte[] data = device.ReadFile(name);
                                if (data == null) { writer.WriteLine("550 No such file"); break; }
                                Transfer(writer, ref passive, stream => stream.Write(data, 0, data.Length));
                                break;
                            case "NLST":
                            case "LIST":
                                byte[] list = Encoding.UTF8.GetBytes(string.Concat(device.FileNames().Select(n => n + "\r\n")));
                                Transfer(writer, ref passive, stream => stream.Write(list, 0, list.Length));
                                break;
                            case "STOR":
                                var received = new MemoryStream();
                                if (Transfer(writer, ref passive, stream => stream.CopyTo(received)))
                                {
                                    device.WriteFile(name, received.ToArray());
                                }
                                break;
                            case "DELE": writer.WriteLine(device.DeleteFile(name) ? "250 Deleted" : "550 No such file"); break;
                            default: writer.WriteLine("502 Not implemented"); break;
                        }
                    }
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            finally
            {
                passive?.Stop();
            }
        }

        /// <summary>Runs one transfer over the passive connection the client opened and answers 226.</summary>
        private static bool Transfer(StreamWriter writer, ref TcpListener passive, Action<Stream> action)
        {
            if (passive == null)
            {
                writer.WriteLine("425 Use PASV first");
                return false;
            }
            writer.WriteLine("150 Opening data connection");
            var accept = passive.AcceptTcpClientAsync();
            bool connected = accept.Wait(10000);
            passive.Stop();
            passive = null;
            if (!connected)
            {
                writer.WriteLine("425 No data connection");
                return false;
            }
            using (TcpClient data = accept.Result)
            {
                action(data.GetStream());
            }
            writer.WriteLine("226 Transfer complete");
            return true;
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
