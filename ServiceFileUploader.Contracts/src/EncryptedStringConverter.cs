using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ServiceFileUploader.Contracts
{
    /// <summary>
    /// Reads and writes an EncryptedString as its stored value, a JSON string.
    /// </summary>
    public class EncryptedStringConverter : JsonConverter<EncryptedString>
    {
        public override EncryptedString Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return reader.TokenType == JsonTokenType.Null ? EncryptedString.Empty : EncryptedString.FromValue(reader.GetString());
        }

        public override void Write(Utf8JsonWriter writer, EncryptedString value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.Value);
        }
    }
}
