// Stands in for the PNV report server (a server of the production site) that the PNV files are
// posted to (POST /HTTP?csn=…&category=…&filename=…): it keeps each file it is sent and answers OK.
using System.Net;

namespace ServiceStandIns
{
    public class PnvReportReceiver : StandInHost
    {
        /// <summary>Listens on http://address/, the port the program posts to (80).</summary>
        public PnvReportReceiver(string address = "127.0.0.1") : base("http://" + address + ":80/") { }

        protected override (HttpStatusCode, string) Answer(HttpListenerRequest request, string body) =>
            request.HttpMethod == "POST" && request.Url.AbsolutePath == "/HTTP" ? (HttpStatusCode.OK, "OK") : (HttpStatusCode.NotFound, string.Empty);
    }
}
