// Stand-in for the local upload service: serves its settings API until Enter is pressed.
using System;
using System.Threading;

namespace ServiceFileUploader.StandIn
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:50000/";
            using (new UploadServiceHost(url))
            {
                Console.WriteLine("Upload service stand-in on " + url + "; Ctrl+C stops it.");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
