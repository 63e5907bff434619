using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace TelleBex.Helpers
{
    /// <summary>
    /// Reads and writes DateTime values as strings using the current culture's format.
    /// </summary>
    class DateTimeConverter : JsonConverter<DateTime>
    {
        public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Parsing follows the current culture, so text written under another culture may fail
            // or be read wrongly.
            return DateTime.Parse(reader.GetString());
        }

        public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
        {
            // ToString() without a format drops milliseconds and time-zone information.
            writer.WriteStringValue(value.ToString());
        }
    }
}
