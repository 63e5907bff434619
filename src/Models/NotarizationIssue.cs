/*
 * One issue from a notarization log, mapped from the JSON keys message, path and severity. Each
 * starts as an empty string.
 */
using System.Text.Json.Serialization;

namespace TelleBex.Models
{
    internal class NotarizationIssue
    {
        [JsonPropertyName("message")]
        public string Message { get; set; }

        [JsonPropertyName("path")]
        public string Path { get; set; }

        [JsonPropertyName("severity")]
        public string Severity { get; set; }

        public NotarizationIssue()
        {
            Message = "";
            Path = "";
            Severity = "";
        }
    }
}
