/*
 * Holds license details deserialized from JSON, each property mapped to a snake_case field by its
 * attribute; dates and the check-again value are kept as raw strings.
 */
using System;
using System.Text.Json.Serialization;

namespace TelleBex.Models
{
    class LicenseData
    {
        [JsonPropertyName("key")]
        public string Key { get; set; }

        [JsonPropertyName("uuid")]
        public string Uuid { get; set; }

        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonPropertyName("created_at")]
        public string CreatedAtString { get; set; }

        [JsonPropertyName("updated_at")]
        public string UpdatedAtString { get; set; }

        [JsonPropertyName("expiration_date")]
        public string ExpirationDateString { get; set; }

        [JsonPropertyName("total_seats")]
        public int TotalSeats { get; set; }

        [JsonPropertyName("seats_remaining")]
        public int SeatsRemaining { get; set; }

        [JsonPropertyName("check_again")]
        public string CheckAgainString { get; set; }

        public LicenseData()
        {
            // Strings start empty and seat counts at zero, so fields absent from the JSON read as
            // "" or 0 rather than null.
            Key = Uuid = Type = CreatedAtString = UpdatedAtString = ExpirationDateString = CheckAgainString = "";
            TotalSeats = 0;
            SeatsRemaining = 0;
        }
    }
}
