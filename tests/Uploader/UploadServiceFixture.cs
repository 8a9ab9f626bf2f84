using System;
using ServiceFileUploader.StandIn;
using Xunit;

namespace Telvedor.Tests.Uploader
{
    /// <summary>
    /// The upload service stand-in on the address that servicefileuploader.client.json (beside the
    /// tests) gives the client, shared by every test that talks to the service.
    /// </summary>
    public sealed class UploadServiceFixture : IDisposable
    {
        public UploadServiceHost Host { get; } = new UploadServiceHost("http://127.0.0.1:50321/");

        public void Dispose() => Host.Dispose();
    }

    [CollectionDefinition("UploadService")]
    public class UploadServiceCollection : ICollectionFixture<UploadServiceFixture> { }
}
