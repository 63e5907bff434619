/*
 * Holds an error body deserialized from JSON, mapping lowercase name, message, code and status
 * fields onto these properties.
 */
using System.Text.Json.Serialization;

namespace TelleBex.Models
{
    class ServerError
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("message")]
        public string Message { get; set; }

        [JsonPropertyName("code")]
        public int Code { get; set; }

        [JsonPropertyName("status")]
        public int Status { get; set; }
    }
}
