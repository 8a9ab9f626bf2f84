using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Mk5Common.Logic.Extensions;
using obritia.be.Mk5LibCom;
using ServiceFileUploader.Contracts;
using telvedor;
using telvedor.Common.ServiceFileUploader;
using Telvedor.Tests.Model;
using Telvedor.Tests.Uploader;
using Xunit;

namespace Telvedor.Tests.Common
{
    [Collection("Model")]
    public class RecordDownloadTests : IClassFixture<UploadServiceFixture>
    {
        /// <summary>
        /// Records one download as the program does, with the upload service running, and returns
        /// the upload folder's files.
        /// </summary>
        private static string[] Record(ModelFixture model, downloadBlocks blocks, string cs5Path = null)
        {
            string upload = Path.Combine(model.Temp.Path, "Uploads");
            ClsMk5Standard controller = CommonBlocks.NewController(model);
            using (var handler = new ServiceFileUploaderHandler("CommonTests", upload, EncryptedString.Protect("https://e"), EncryptedString.Protect("s")))
            using (var tracker = new DownloadDataTracker(handler))
            {
                tracker.RecordDownload(blocks, controller, cs5Path);
                tracker.FlushAsync().Wait();
            }
            return Directory.GetFiles(upload).OrderBy(f => f).ToArray();
        }

        private static JsonElement Json(string path) => JsonDocument.Parse(File.ReadAllText(path)).RootElement;

        [Fact]
        public void RecordDownload_PutsTheCs5AndJsonOfTheDownloadInTheUploadFolder()
        {
            using (var model = new ModelFixture())
            {
                string[] files = Record(model, CommonBlocks.NewDownload("AIP123456"));

                Assert.Equal(new[] { ".cs5", ".json" }, files.Select(Path.GetExtension));
                string stem = Path.GetFileNameWithoutExtension(files[0]);
                Assert.Equal(stem, Path.GetFileNameWithoutExtension(files[1]));
                Assert.StartsWith("AIP123456_", stem);
                Assert.Equal("AIP123456", downloadBlocks.FromFile(files[0], out string comment).passport.Serialnumber);
                Assert.Equal("Download data for upload", comment);
                Assert.Equal(stem + ".cs5", Json(files[1]).GetProperty("MetaData").GetProperty("CS5 Name").GetString());
                // The files written for the hand-over are gone from the temp folder.
                Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), stem + ".cs5")) || File.Exists(Path.Combine(Path.GetTempPath(), stem + ".json")));
            }
        }

        [Fact]
        public void RecordDownload_OfASavedCs5_UploadsThatFileAndKeepsIt()
        {
            using (var model = new ModelFixture())
            {
                downloadBlocks blocks = CommonBlocks.NewDownload("AIP123456");
                string saved = model.Temp.File("Saved.cs5");
                blocks.SaveToFile(saved, "saved by the user");

                string[] files = Record(model, blocks, saved);

                Assert.True(File.Exists(saved));
                Assert.Equal(File.ReadAllBytes(saved), File.ReadAllBytes(files[0]));
                Assert.Equal("Saved.cs5", Json(files[1]).GetProperty("MetaData").GetProperty("CS5 Name").GetString());
            }
        }

        [Fact]
        public void RecordDownload_WithoutPassport_RecordsNothing()
        {
            using (var model = new ModelFixture())
            {
                downloadBlocks blocks = CommonBlocks.NewDownload("AIP123456");
                blocks.passport = null;

                Assert.Empty(Record(model, blocks));
            }
        }
    }
}
