/*
 * Entry point that hands out Application objects for named server-side applications, creating one
 * on the server when no match exists. Applications are cached by Id and found by a
 * case-insensitive name scan, falling back to the server list on a miss. Every Application shares
 * this object's API client. Disposing the Client disposes each cached Application and then that
 * client. The public constructor also makes sure a local tray component is installed and running
 * before connecting.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ServiceFileUploader.Client.Internal;
using ServiceFileUploader.Contracts;

namespace ServiceFileUploader.Client
{
    public class Client : IDisposable
    {
        private readonly IApiClient _apiClient;
        private readonly ConcurrentDictionary<string, Application> _applications = new();
        private bool _disposed;
        private const string DefaultServiceFileUploaderUrl = "http://localhost:50000";

        /// <summary>
        /// Accepts a ready-made API client, which is disposed along with this Client.
        /// </summary>
        internal Client(IApiClient apiClient)
        {
            _apiClient = apiClient;
        }

        /// <summary>
        /// Wraps the given HttpClient. Because ApiClient disposes its HttpClient, disposing this
        /// Client also disposes the one passed in.
        /// </summary>
        internal Client(HttpClient client)
        {
            _apiClient = new ApiClient(client);
        }

        /// <summary>
        /// Steps run in order. It ensures the install, starts the executable if the install info
        /// names one, and waits for the configured URL to report ready. Only then does it build the
        /// API client against that URL.
        /// </summary>
        public Client()
        {
            TrayInstaller.EnsureInstalled();
            var installInfo = ConfigHelper.TryGetInstallInfo();
            var exePath = installInfo?.ServiceFileUploaderPath ?? "";
            // With no installed executable, the start step is skipped but the readiness wait still
            // runs.
            if (!string.IsNullOrEmpty(exePath))
            {
                TrayRuntimeHelper.StartIfNotRunning(exePath);
            }
            var url = ConfigHelper.GetServiceFileUploaderUrl();
            TrayRuntimeHelper.WaitForReady(url, 5000);
            _apiClient = new ApiClient(url);
        }

        /// <summary>
        /// Get-or-create lookup. A request for "Reports" returns a cached "reports" application, or
        /// else a server match, or else a newly created server application.
        /// </summary>
        public async Task<Application> GetApplicationAsync(string name)
        {
            ThrowIfDisposed();

            var cached = _applications.Values.FirstOrDefault(app => string.Equals(app.Name, name, StringComparison.OrdinalIgnoreCase));
            if (cached != null) return cached;

            var apps = await _apiClient.GetApplicationsAsync().ConfigureAwait(false);
            // Each server entry is wrapped and cached in list order until the name matches. Later
            // entries are not cached by this call.
            foreach (var c in apps)
            {
                var app = new Application(c, _apiClient);
                _applications.TryAdd(app.Id, app);
                if (string.Equals(app.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return app;
                }
            }

            // Reached only when no server application matches. With ApiClient, a 400 response
            // surfaces as ApiApplicationValidationException.
            var dto = await _apiClient.CreateApplicationAsync(name).ConfigureAwait(false);
            var newApp = new Application(dto, _apiClient);
            _applications.TryAdd(newApp.Id, newApp);
            return newApp;
        }

        /// <summary>
        /// Deletes by name, resolving the Id from the cache or the server list. An unknown name
        /// does nothing.
        /// </summary>
        public async Task RemoveApplicationAsync(string name)
        {
            ThrowIfDisposed();

            string? appId = _applications.Values
                .Where(app => string.Equals(app.Name, name, StringComparison.OrdinalIgnoreCase))
                .Select(app => app.Id)
                .FirstOrDefault();

            if (appId == null)
            {
                var apps = await _apiClient.GetApplicationsAsync().ConfigureAwait(false);
                var dto = apps.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
                if (dto != null)
                {
                    appId = dto.Id;
                    // TryRemove drops this entry again once the delete succeeds. If the delete
                    // throws, the entry stays cached.
                    _applications.TryAdd(appId, new Application(dto, _apiClient));
                }
            }

            if (appId == null)
                return;

            await _apiClient.DeleteApplicationAsync(appId).ConfigureAwait(false);
            _applications.TryRemove(appId, out _);
        }

        /// <summary>
        /// Applications are disposed before the shared API client, and the dictionary is cleared. A
        /// second call returns at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed) return;

            if (disposing)
            {
                foreach (var app in _applications.Values)
                {
                    app.Dispose();
                }
                _applications.Clear();
                _apiClient.Dispose();
            }
            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void ThrowIfDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(Client));
            }
        }
    }
}
