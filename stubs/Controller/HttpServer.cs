// Stands in for the controller device's web server, as far as the hardware-test jobs use it:
// /report.xml reports the tests and the software version, /cgi-bin/mkv.cgi takes the test commands.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace ControllerStandIn
{
    internal class HttpServer : IDisposable
    {
        private readonly ControllerDevice device;
        private readonly HttpListener listener = new HttpListener();

        public HttpServer(ControllerDevice device)
        {
            this.device = device;
            listener.Prefixes.Add("http://" + device.Address + ":80/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try
                {
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    string page = Page(context.Request.Url.AbsolutePath, context.Request.QueryString["data"], body);
                    if (page == null)
                    {
                        context.Response.StatusCode = 404;
                    }
                    else
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(page);
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                }
                catch (Exception) { context.Response.StatusCode = 500; }
                context.Response.Close();
            }
        }

        private string Page(string path, string query, string body)
        {
            lock (device.Sync)
            {
                if (path == "/report.xml")
                {
                    return Report().ToString();
                }
                if (path != "/cgi-bin/mkv.cgi")
                {
                    return null;
                }
                if (query == "get_first_connected_slave")
                {
                    // no expansion is connected; in golden-board mode the device plays the one it was set to
                    return device.TestSettings.TryGetValue("set_goldenboard_mode", out string mode) && mode != "none" ? mode : "None";
                }
                // data=name, data=name:"value" or data=name_start / _stop
                string command = Uri.UnescapeDataString(body.StartsWith("data=") ? body.Substring(5) : body);
                int colon = command.IndexOf(':');
                string name = colon < 0 ? command : command.Substring(0, colon);
                string value = colon < 0 ? "1" : command.Substring(colon + 1).Trim('"');
                if (name.EndsWith("_start") || name.EndsWith("_stop"))
                {
                    value = name.EndsWith("_start") ? "1" : "0";
                    name = name.Substring(0, name.LastIndexOf('_'));
                }
                if (name == "reset")
                {
                    device.Reset();
                }
                device.TestSettings[name] = value;
                return "";
            }
        }

        /// <summary>
        /// The tests finish as soon as they start (nothing to exercise here); the software version
        /// is the full OS name in version.dat.
        /// </summary>
        private XElement Report()
        {
            string Started(string test) => device.TestSettings.TryGetValue(test, out string value) && value == "1" ? "yes" : "no";
            byte[] version = device.ReadFile("version.dat");
            string[] lines = version == null ? new string[0] : Encoding.Default.GetString(version).Split('\n').Select(l => l.Trim('\r', '\0')).ToArray();
            return new XElement("report",
                Info("Software version", lines.Length > 4 ? lines[4] : ""),
                Info("Run-in test minimum run completed", Started("runintest")),
                Info("Assembly test completed", device.TestSettings.ContainsKey("assembly_skip_test") ? "yes" : Started("assemblytest")));
        }

        private static XElement Info(string description, string data)
        {
            return new XElement("info", new XAttribute("description", description), new XAttribute("data", data));
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
