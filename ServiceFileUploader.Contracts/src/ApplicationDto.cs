using System.Text.Json.Serialization;

namespace ServiceFileUploader.Contracts
{
    /// <summary>
    /// An application of the upload service, as its settings API sends it.
    /// </summary>
    public class ApplicationDto
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonPropertyName("name")]
        public string Name { get; set; }
    }
}
