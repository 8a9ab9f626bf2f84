// Stands in for the service-connect client library: the HTTP exchange its three calls share. The
// service address is the link from the program settings without its query (…/ScElektronikonDataWcf.svc);
// each call is one operation under it, with the serial number in the query, and the answer is XML.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

namespace ElektronikonServiceLibrary
{
    internal static class ServiceRequest
    {
        /// <summary>
        /// The answer of the operation as XML and true when the service answers OK; otherwise what
        /// came back (an empty document when nothing could be read) with false and the reason.
        /// </summary>
        public static (XmlDocument, bool, string) Send(string link, string operation, string query, XmlDocument body = null)
        {
            // The callers wait on the UI thread: the exchange runs on the thread pool.
            return Task.Run(() => SendAsync(link, operation, query, body)).Result;
        }

        private static async Task<(XmlDocument, bool, string)> SendAsync(string link, string operation, string query, XmlDocument body)
        {
            var document = new XmlDocument();
            try
            {
                var service = new Uri(link);
                string url = service.GetLeftPart(UriPartial.Path).TrimEnd('/') + "/" + operation + "?" + query;
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) })
                using (HttpResponseMessage response = body == null
                    ? await client.GetAsync(url)
                    : await client.PostAsync(url, new StringContent(body.OuterXml, Encoding.UTF8, "text/xml")))
                {
                    string answer = await response.Content.ReadAsStringAsync();
                    if (!string.IsNullOrWhiteSpace(answer))
                    {
                        document.LoadXml(answer);
                    }
                    return response.IsSuccessStatusCode
                        ? (document, true, string.Empty)
                        : (document, false, operation + " failed: " + (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception ex)
            {
                return (document, false, operation + " failed: " + (ex.InnerException ?? ex).Message);
            }
        }

        public static string Serial(string serialNumber) => "serialNumber=" + Uri.EscapeDataString(serialNumber ?? string.Empty);
    }
}
