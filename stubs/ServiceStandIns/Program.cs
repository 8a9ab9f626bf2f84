// Stands in for the servers 002 talks to: starts them on this machine until it is stopped.
using System;
using System.IO;
using System.Threading;

namespace ServiceStandIns
{
    internal static class Program
    {
        /// <summary>
        /// Arguments: the folder of product definitions (&lt;serial number&gt;.xml), the service-connect
        /// address (default http://127.0.0.1:50100/) and the licence service address (default
        /// http://127.0.0.1:50101/). The PNV receiver takes the posts to http://127.0.0.1:80/HTTP.
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: ServiceStandIns.exe PRODUCTFOLDER [SERVICECONNECTURL] [LICENCEURL]");
                return 1;
            }
            string serviceConnect = args.Length > 1 ? args[1] : "http://127.0.0.1:50100/";
            string licence = args.Length > 2 ? args[2] : "http://127.0.0.1:50101/";
            using (new ServiceConnectServer(serviceConnect, Path.GetFullPath(args[0])))
            using (new PnvReportReceiver())
            using (new LicenceServer(licence))
            {
                Console.WriteLine("Service connect on " + serviceConnect + ", PNV reports on http://127.0.0.1:80/HTTP, licence service on " + licence + "; Ctrl+C stops them.");
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
