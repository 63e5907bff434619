using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace TelleBex.Helpers
{
    /// <summary>
    /// Writes DateTime values as round-trip strings, keeping milliseconds and kind, and reads them
    /// back.
    /// </summary>
    class DateTimeConverter : JsonConverter<DateTime>
    {
        public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Round-trip text keeps its kind; other text is parsed with the current culture.
            return DateTime.Parse(reader.GetString(), null, DateTimeStyles.RoundtripKind);
        }

        public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.ToString("o"));
        }
    }
}
