using System;
using System.Linq;
using System.Threading.Tasks;
using ServiceFileUploader.Client;
using ServiceFileUploader.Contracts;
using Xunit;

namespace Telvedor.Tests.Uploader
{
    [Collection("UploadService")]
    public class ClientTests
    {
        private readonly UploadServiceFixture _service;

        public ClientTests(UploadServiceFixture service) => _service = service;

        [Fact]
        public async Task GetApplication_CreatesItOnceAndFindsItAgain()
        {
            using (var client = new Client())
            {
                var created = await client.GetApplicationAsync("GetOrCreate");
                Assert.Contains(_service.Host.Applications, a => a.Id == created.Id && a.Name == "GetOrCreate");
            }
            using (var client = new Client())
            {
                var found = await client.GetApplicationAsync("getorcreate");
                Assert.Single(_service.Host.Applications, a => a.Name == "GetOrCreate");
                Assert.Equal("GetOrCreate", found.Name);
            }
        }

        [Fact]
        public async Task DelegateLocation_IsAddedFoundAndRemoved()
        {
            using (var client = new Client())
            {
                var app = await client.GetApplicationAsync("Locations");
                await app.AddDelegateLocationAsync(@"C:\upload", EncryptedString.Protect("https://blob.example/container"), EncryptedString.Protect("scope"));
                var stored = _service.Host.LocationsOf(app.Id).Single();
                Assert.Equal("https://blob.example/container", stored.Endpoint.Value);
                Assert.Equal("scope", stored.Scope.Value);
                Assert.True(stored.Key.IsEmpty);

                await app.RemoveLocationAsync(@"C:\upload");
                Assert.Empty(_service.Host.LocationsOf(app.Id));
                Assert.Null(await app.GetLocationAsync(@"C:\upload"));
            }
        }

        [Fact]
        public async Task RemoveApplication_DeletesItOnTheService()
        {
            using (var client = new Client())
            {
                var app = await client.GetApplicationAsync("ToRemove");
                await client.RemoveApplicationAsync("ToRemove");
                Assert.DoesNotContain(_service.Host.Applications, a => a.Id == app.Id);
                await Assert.ThrowsAsync<ApiApplicationNotFoundException>(() => app.GetLocationAsync("any"));
            }
        }

        [Fact]
        public async Task SameFolderTwice_IsRefusedAsExistingLocation()
        {
            using (var client = new Client())
            {
                var app = await client.GetApplicationAsync("Twice");
                await app.AddDelegateLocationAsync("folder", EncryptedString.Protect("e"), EncryptedString.Protect("s"));
                await Assert.ThrowsAsync<LocationAlreadyExistsException>(() => app.AddDelegateLocationAsync("FOLDER", EncryptedString.Protect("e"), EncryptedString.Protect("s")));
            }
        }
    }
}
