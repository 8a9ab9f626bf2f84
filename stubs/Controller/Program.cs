// Stands in for the controller device: starts it on a loopback address with a folder as its flash.
using System;
using System.Threading;

namespace ControllerStandIn
{
    internal static class Program
    {
        /// <summary>Arguments: flash folder, address (default 127.0.0.2), and --discovery to answer scans on 1740.</summary>
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: ControllerStandIn.exe FLASHFOLDER [ADDRESS] [--discovery]");
                return 1;
            }
            string address = args.Length > 1 && !args[1].StartsWith("--") ? args[1] : "127.0.0.2";
            bool discovery = Array.IndexOf(args, "--discovery") >= 0;
            using (new ControllerDevice(args[0], address, discovery))
            {
                Console.WriteLine("Controller stand-in on " + address + " (FTP 21, UDP 1800, HTTP 80" + (discovery ? ", discovery 1740" : "") + "), flash in " + args[0] + "; Ctrl+C stops it.");
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
