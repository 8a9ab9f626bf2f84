using System;
using System.IO;
using System.Linq;
using ServiceFileUploader.Contracts;
using telvedor.Common.ServiceFileUploader;
using Xunit;

namespace Telvedor.Tests.Uploader
{
    [Collection("UploadService")]
    public class DownloadTrackerTests
    {
        private readonly UploadServiceFixture _service;

        public DownloadTrackerTests(UploadServiceFixture service) => _service = service;

        [Fact]
        public void RecordedDownload_LandsInTheRegisteredUploadFolder()
        {
            string work = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string upload = Path.Combine(work, "Uploads");
            Directory.CreateDirectory(work);
            string cs5 = Path.Combine(work, "SN1_1.cs5"), json = Path.Combine(work, "SN1_1.json");
            File.WriteAllText(cs5, "blocks");
            File.WriteAllText(json, "{}");

            using (var handler = new ServiceFileUploaderHandler("TrackerTest", upload, EncryptedString.Protect("https://e"), EncryptedString.Protect("s")))
            using (var tracker = new DownloadDataTracker(handler))
            {
                tracker.RecordDownload("SN1", cs5, json, true);
                tracker.FlushAsync().Wait();
            }

            Assert.Equal("blocks", File.ReadAllText(Path.Combine(upload, "SN1_1.cs5")));
            Assert.Equal("{}", File.ReadAllText(Path.Combine(upload, "SN1_1.json")));
            Assert.False(File.Exists(cs5) || File.Exists(json));
            var app = _service.Host.Applications.Single(a => a.Name == "TrackerTest");
            Assert.Equal(upload, _service.Host.LocationsOf(app.Id).Single().Folder);
        }
    }
}
