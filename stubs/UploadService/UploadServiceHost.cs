// Stand-in for the local upload service (a host program that can't be had here). It plays the
// settings API that 006's Client calls: applications and their locations, kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using ServiceFileUploader.Contracts;

namespace ServiceFileUploader.StandIn
{
    public class UploadServiceHost : IDisposable
    {
        private const string Root = "/api/settings/applications";
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, ApplicationDto> _applications = new Dictionary<string, ApplicationDto>();
        private readonly Dictionary<string, List<LocationDto>> _locations = new Dictionary<string, List<LocationDto>>();

        /// <summary>Listens on url, e.g. http://127.0.0.1:50000/.</summary>
        public UploadServiceHost(string url)
        {
            _listener.Prefixes.Add(url.EndsWith("/") ? url : url + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public IEnumerable<ApplicationDto> Applications { get { lock (_applications) return _applications.Values.ToList(); } }

        public IEnumerable<LocationDto> LocationsOf(string applicationId)
        {
            lock (_applications) return _locations.TryGetValue(applicationId, out var list) ? list.ToList() : new List<LocationDto>();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                try
                {
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    lock (_applications) Answer(context.Response, context.Request.HttpMethod, context.Request.Url.AbsolutePath.TrimEnd('/'), body);
                }
                catch (Exception) { context.Response.StatusCode = 500; }
                context.Response.Close();
            }
        }

        private void Answer(HttpListenerResponse response, string method, string path, string body)
        {
            string[] parts = path.StartsWith(Root) ? path.Substring(Root.Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries) : null;
            if (parts == null || parts.Length > 3 || (parts.Length >= 2 && parts[1] != "locations"))
            {
                response.StatusCode = 404;
                return;
            }
            if (parts.Length == 0)
            {
                if (method == "GET") { Send(response, _applications.Values.ToList()); return; }
                var request = JsonSerializer.Deserialize<ApplicationDto>(body);
                if (string.IsNullOrWhiteSpace(request?.Name) || _applications.Values.Any(a => string.Equals(a.Name, request.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    response.StatusCode = 400;
                    return;
                }
                var application = new ApplicationDto { Id = Guid.NewGuid().ToString(), Name = request.Name };
                _applications[application.Id] = application;
                _locations[application.Id] = new List<LocationDto>();
                Send(response, application);
                return;
            }
            if (!_applications.ContainsKey(parts[0]))
            {
                response.StatusCode = 404;
                return;
            }
            var locations = _locations[parts[0]];
            if (parts.Length == 1)
            {
                if (method != "DELETE") { response.StatusCode = 405; return; }
                _applications.Remove(parts[0]);
                _locations.Remove(parts[0]);
                return;
            }
            if (parts.Length == 3)
            {
                response.StatusCode = locations.RemoveAll(l => l.Id == parts[2]) > 0 ? 200 : 404;
                return;
            }
            if (method == "GET") { Send(response, locations); return; }
            var location = JsonSerializer.Deserialize<LocationDto>(body);
            if (string.IsNullOrWhiteSpace(location?.Folder) || locations.Any(l => string.Equals(l.Folder, location.Folder, StringComparison.OrdinalIgnoreCase)))
            {
                response.StatusCode = 400;
                return;
            }
            location.Id = Guid.NewGuid().ToString();
            location.ApplicationId = parts[0];
            locations.Add(location);
            Send(response, location);
        }

        private static void Send(HttpListenerResponse response, object value)
        {
            byte[] json = JsonSerializer.SerializeToUtf8Bytes(value);
            response.ContentType = "application/json";
            response.OutputStream.Write(json, 0, json.Length);
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
