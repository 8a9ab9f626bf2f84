using System;
using System.IO;
using System.Threading.Tasks;
using ServiceFileUploader.Client;
using ServiceFileUploader.Contracts;

namespace telvedor.Common.ServiceFileUploader
{
    /// <summary>
    /// Hands files to the local upload service: it registers the application by name with a
    /// delegate location for the upload folder, and copies each download's files into that folder,
    /// from where the service uploads them. A missing or unreachable service leaves the copies in
    /// the folder and the program working.
    /// </summary>
    public class ServiceFileUploaderHandler : IServiceFileUploaderHandler, IDisposable
    {
        private readonly string _directory;
        private readonly Task _registration = Task.CompletedTask;
        private Client _client;

        /// <summary>
        /// A handler without upload folder: it registers and copies nothing.
        /// </summary>
        public ServiceFileUploaderHandler()
        {
        }

        public ServiceFileUploaderHandler(string name, string directory, EncryptedString endpoint, EncryptedString scope)
        {
            _directory = directory;
            Directory.CreateDirectory(directory);
            _registration = Task.Run(() => RegisterAsync(name, endpoint, scope));
        }

        private async Task RegisterAsync(string name, EncryptedString endpoint, EncryptedString scope)
        {
            try
            {
                _client = new Client();
                var application = await _client.GetApplicationAsync(name).ConfigureAwait(false);
                if (await application.GetLocationAsync(_directory).ConfigureAwait(false) == null)
                    await application.AddDelegateLocationAsync(_directory, endpoint, scope).ConfigureAwait(false);
            }
            catch (Exception ex) when (ex is ApiException || ex is System.Net.Http.HttpRequestException)
            {
                System.Diagnostics.Trace.WriteLine("Service file uploader not available: " + ex.Message);
            }
        }

        public Task CopyToUploadPathAsync(string fileName, string cs5File, string jsonFile)
        {
            if (_directory == null)
                return Task.CompletedTask;
            return Task.Run(() =>
            {
                File.Copy(cs5File, Path.Combine(_directory, fileName + ".cs5"), true);
                File.Copy(jsonFile, Path.Combine(_directory, fileName + ".json"), true);
            });
        }

        public void Dispose()
        {
            _registration.Wait(TimeSpan.FromSeconds(10));
            _client?.Dispose();
        }
    }
}
