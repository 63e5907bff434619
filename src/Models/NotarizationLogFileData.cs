/*
 * Maps a notarization log's JSON to properties, with nested issues read as NotarizationIssue
 * items. Keys absent from the JSON keep the constructor defaults: empty strings, an empty issue
 * list, format version 1 and the upload time.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace TelleBex.Models
{
    internal class NotarizationLogFileData
    {
        [JsonPropertyName("archiveFileName")]
        public string ArchiveFileName { get; set; }

        [JsonPropertyName("issues")]
        public List<NotarizationIssue> Issues { get; set; }

        [JsonPropertyName("jobId")]
        public string JobID { get; set; }

        [JsonPropertyName("logFormatVersion")]
        public int LogFormatVersion { get; set; }

        [JsonPropertyName("status")]
        public string Status { get; set; }

        [JsonPropertyName("statusSummary")]
        public string StatusSummary { get; set; }

        [JsonPropertyName("uploadDate")]
        public DateTime UploadDate { get; set; }

        public NotarizationLogFileData()
        {
            ArchiveFileName = "";
            Issues = new List<NotarizationIssue>();
            JobID = "";
            LogFormatVersion = 1;
            Status = "";
            StatusSummary = "";
            // DateTime.Now is local time, so a log without uploadDate reports the moment this
            // object was created.
            UploadDate = DateTime.Now;
        }
    }
}
