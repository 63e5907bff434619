/*
 * License check payload with license, uuid, app version and operating system under snake_case
 * keys. ServerTmpLicenseRequest extends it. All four fields default to empty strings.
 */
using System.Text.Json.Serialization;

namespace TelleBex.Models
{
    internal class ServerLicenseCheck
    {
        [JsonPropertyName("license")]
        public string License { get; set; }

        [JsonPropertyName("uuid")]
        public string UUID { get; set; }

        [JsonPropertyName("app_version")]
        public string AppVersion { get; set; }

        [JsonPropertyName("operating_system")]
        public string OperatingSystem { get; set; }
        
        public ServerLicenseCheck()
        {
            License = "";
            UUID = "";
            AppVersion = "";
            OperatingSystem = "";
        }
    }
}
