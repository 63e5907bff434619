/*
 * The reader starts on the reply's opening brace. Each pass of the outer loop reads one property
 * name, steps onto its value and then either keeps the value or skips it, ending at the closing
 * brace. Inside "data", each element is either deserialized or skipped whole, so the reader always
 * lands on that element's end. For example, with a count of 2 and five entries, two are kept and
 * three skipped, while TotalHits still holds the server's full count.
 */
using System;
using Newtonsoft.Json;
using NuGet.Protocol;
using TelleBex.Models;

namespace TelleBex.Helpers
{
    /// <summary>
    /// Reads a NuGet V3 search reply into NuGetV3SearchResults, keeping at most the given count of
    /// "data" entries; later entries and unknown properties are skipped. Each entry is read by the
    /// serializer, so it needs NuGet.Protocol's JsonExtensions.ObjectSerializationSettings.
    /// </summary>
    internal class V3SearchResultsConverter : JsonConverter
    {
        private readonly uint _count;

        public V3SearchResultsConverter(uint count)
        {
            _count = count;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(NuGetV3SearchResults);
        }

        public override bool CanWrite => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            NuGetV3SearchResults results = new NuGetV3SearchResults();
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                string propertyName = (string)reader.Value;
                reader.Read();
                if (propertyName == "totalHits")
                {
                    // A null value converts to 0.
                    results.TotalHits = Convert.ToInt64(reader.Value);
                }
                else if (propertyName == "data" && reader.TokenType == JsonToken.StartArray)
                {
                    while (reader.Read() && reader.TokenType != JsonToken.EndArray)
                    {
                        if (results.Data.Count < _count)
                        {
                            results.Data.Add(serializer.Deserialize<PackageSearchMetadata>(reader));
                        }
                        else
                        {
                            // Skipping the extra entries instead of stopping keeps the reader in
                            // step, so properties after "data" are still read.
                            reader.Skip();
                        }
                    }
                }
                else
                {
                    // Also reached when "data" isn't an array.
                    reader.Skip();
                }
            }
            return results;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
