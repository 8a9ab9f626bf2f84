using System.Text.Json.Serialization;

namespace ServiceFileUploader.Contracts
{
    /// <summary>
    /// A location (upload folder and its target) of an application, as the settings API sends it.
    /// </summary>
    public class LocationDto
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonPropertyName("applicationId")]
        public string ApplicationId { get; set; }

        [JsonPropertyName("folder")]
        public string Folder { get; set; }

        [JsonPropertyName("endpoint")]
        public EncryptedString Endpoint { get; set; }

        [JsonPropertyName("key")]
        public EncryptedString Key { get; set; }

        [JsonPropertyName("scope")]
        public EncryptedString Scope { get; set; }

        [JsonPropertyName("secret")]
        public EncryptedString Secret { get; set; }
    }
}
