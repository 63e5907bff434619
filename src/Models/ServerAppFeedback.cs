/*
 * Feedback payload serialized with snake_case keys such as app_version and operating_system. Every
 * field starts as an empty string, so an unset field serializes as "" rather than null.
 */
using System.Text.Json.Serialization;

namespace TelleBex.Models
{
    internal class ServerAppFeedback
    {
        [JsonPropertyName("feedback")]
        public string Feedback { get; set; }

        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonPropertyName("app_version")]
        public string AppVersion { get; set; }

        [JsonPropertyName("operating_system")]
        public string OperatingSystem { get; set; }

        [JsonPropertyName("email")]
        public string Email { get; set; }
        
        public ServerAppFeedback()
        {
            Feedback = "";
            Type = "";
            AppVersion = "";
            OperatingSystem = "";
            Email = "";
        }
    }
}
