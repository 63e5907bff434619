/*
 * Extends the license check payload with a name, an email and a count of temporary licenses. The
 * base constructor runs first, then these default to empty strings and zero.
 */
using System.Text.Json.Serialization;

namespace TelleBex.Models
{
    internal class ServerTmpLicenseRequest : ServerLicenseCheck
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("email")]
        public string Email { get; set; }

        [JsonPropertyName("num_tmp_licenses")]
        public int NumTmpLicenses { get; set; }
        
        public ServerTmpLicenseRequest()
        {
            Name = "";
            Email = "";
            NumTmpLicenses = 0;
        }
    }
}
