// Stands in for a server 002 talks to: an HTTP listener on this machine that keeps every request
// it gets and answers each with what the stand-in makes of it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace ServiceStandIns
{
    public abstract class StandInHost : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<(string Url, string Body)> requests = new List<(string, string)>();

        /// <summary>Listens on url, e.g. http://127.0.0.1:50100/.</summary>
        protected StandInHost(string url)
        {
            listener.Prefixes.Add(url.EndsWith("/") ? url : url + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>Every request so far: its path and query, and its body.</summary>
        public IList<(string Url, string Body)> Requests { get { lock (requests) return requests.ToList(); } }

        /// <summary>The status and text that answer a request.</summary>
        protected abstract (HttpStatusCode Status, string Text) Answer(HttpListenerRequest request, string body);

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try
                {
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    lock (requests) requests.Add((context.Request.Url.PathAndQuery, body));
                    var (status, text) = Answer(context.Request, body);
                    byte[] bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
                    context.Response.StatusCode = (int)status;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                catch (Exception)
                {
                    context.Response.StatusCode = 500;
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
