/*
 * Maps a NuGet v3 search response. It carries both Newtonsoft and System.Text.Json attributes, so
 * either serializer binds totalHits and data. Data starts as an empty list.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Newtonsoft.Json;
using NuGet.Protocol;

namespace TelleBex.Models
{
    internal class NuGetV3SearchResults
    {
        [JsonProperty(PropertyName = "totalHits")]
        [JsonPropertyName("totalHits")]
        public long TotalHits { get; set; }

        [JsonProperty(PropertyName = "data")]
        [JsonPropertyName("data")]
        public List<PackageSearchMetadata> Data { get; set; }

        public NuGetV3SearchResults()
        {
            Data = new List<PackageSearchMetadata>();
        }
    }
}
