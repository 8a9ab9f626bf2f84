using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace telvedor.Common.ServiceFileUploader
{
    /// <summary>
    /// Passes each recorded download (its .cs5 and .json) to the upload handler in the background,
    /// and removes the temporary files it was given once they are handed on.
    /// </summary>
    public class DownloadDataTracker : IDisposable
    {
        private readonly IServiceFileUploaderHandler _handler;
        private readonly List<Task> _pending = new List<Task>();

        /// <summary>
        /// A tracker without handler: recorded downloads are not passed on.
        /// </summary>
        public DownloadDataTracker()
        {
        }

        public DownloadDataTracker(IServiceFileUploaderHandler handler)
        {
            _handler = handler;
        }

        /// <summary>
        /// The .json is always a temporary file; the .cs5 only where cs5IsTemporary says so.
        /// </summary>
        public void RecordDownload(string serialNumber, string cs5Path, string jsonPath, bool cs5IsTemporary)
        {
            var task = Task.Run(async () =>
            {
                try
                {
                    if (_handler != null)
                        await _handler.CopyToUploadPathAsync(Path.GetFileNameWithoutExtension(jsonPath), cs5Path, jsonPath).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine($"Download of {serialNumber} not handed to the uploader: {ex.Message}");
                }
                File.Delete(jsonPath);
                if (cs5IsTemporary)
                    File.Delete(cs5Path);
            });
            lock (_pending)
                _pending.Add(task);
        }

        /// <summary>
        /// Completes when every download recorded so far has been handed on.
        /// </summary>
        public Task FlushAsync()
        {
            lock (_pending)
            {
                _pending.RemoveAll(t => t.IsCompleted);
                return Task.WhenAll(_pending.ToList());
            }
        }

        public void Dispose()
        {
            FlushAsync().Wait();
        }
    }
}
