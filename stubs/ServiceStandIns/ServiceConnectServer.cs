// Stands in for the service-connect service (a server of the product's maker): the product
// definitions it holds are the files <serial number>.xml of a folder; the reports it is sent are
// kept per serial number and answered back by GetSavedXml, which answers a serial number without
// one with an empty Elektronikon document (no saved download), as the program expects. A GET on
// the service's own address (the link, ending in .svc) is answered with a plain document.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace ServiceStandIns
{
    public class ServiceConnectServer : StandInHost
    {
        private const string Ok = "<Elektronikon><Status>OK</Status></Elektronikon>";
        private readonly string productsFolder;
        private readonly Dictionary<string, List<string>> reports = new Dictionary<string, List<string>>();

        public ServiceConnectServer(string url, string productsFolder) : base(url)
        {
            this.productsFolder = productsFolder;
        }

        /// <summary>The reports sent for a serial number, oldest first.</summary>
        public IList<string> Reports(string serialNumber)
        {
            lock (reports) return reports.TryGetValue(serialNumber, out List<string> list) ? list.ToList() : new List<string>();
        }

        protected override (HttpStatusCode, string) Answer(HttpListenerRequest request, string body)
        {
            string serialNumber = request.QueryString["serialNumber"] ?? string.Empty;
            string operation = request.Url.Segments.Last();
            switch (operation)
            {
                case "GetNewXml":
                    string path = Path.Combine(productsFolder, serialNumber + ".xml");
                    return File.Exists(path) ? (HttpStatusCode.OK, File.ReadAllText(path)) : NotFound("No product definition for " + serialNumber);
                case "SendData":
                    lock (reports)
                    {
                        if (!reports.ContainsKey(serialNumber)) reports[serialNumber] = new List<string>();
                        reports[serialNumber].Add(body);
                    }
                    return (HttpStatusCode.OK, Ok);
                case "GetSavedXml":
                    IList<string> sent = Reports(serialNumber);
                    int index = int.TryParse(request.QueryString["index"], out int i) ? i : -1;
                    if (index < 0) index = sent.Count - 1;
                    return index >= 0 && index < sent.Count ? (HttpStatusCode.OK, sent[index]) : (HttpStatusCode.OK, "<Elektronikon />");
                case string service when service.EndsWith(".svc"):
                    return (HttpStatusCode.OK, "<definitions name=\"" + service + "\" />");
                default:
                    return NotFound("Unknown operation " + operation);
            }
        }

        private static (HttpStatusCode, string) NotFound(string status) =>
            (HttpStatusCode.NotFound, "<Elektronikon><Status>" + System.Security.SecurityElement.Escape(status) + "</Status></Elektronikon>");
    }
}
