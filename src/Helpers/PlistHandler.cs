/*
 * Reads property-list text into an NSDictionary and pulls notarization fields from it: errors, the
 * upload request UUID, the status and the log file URL. GetLogFileData then downloads the JSON log
 * from that URL. ParsePlist turns any parse failure into a dictionary holding a product-errors
 * array with one message entry, the same shape GetErrors reads, so HasErrors and GetErrors work on
 * any ParsePlist result. The status helpers compare the text returned by GetNotarizationStatus
 * without regard to case.
 */
using Claunia.PropertyList;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using TelleBex.Models;
using TelleBex.Helpers.JsonHelpers;
using System.IO;

namespace TelleBex.Helpers
{
    class PlistHandler
    {
        public static NSDictionary ParsePlist(string plist)
        {
            try
            {
                using Stream stream = Utilities.GenerateStreamFromString(plist.Trim());
                // The as cast yields null when the root is not a dictionary, and HasErrors returns
                // false for null.
                return PropertyListParser.Parse(stream) as NSDictionary;
            }
            catch (Exception ex)
            {
                NSDictionary dict = new NSDictionary();
                NSArray array = new NSArray(1);
                NSDictionary arrayDict = new NSDictionary();
                arrayDict.Add("message", ex.Message);
                array.Add(arrayDict);
                dict.Add("product-errors", array);
                return dict;
            }
        }

        public static bool HasErrors(NSDictionary plist)
        {
            return plist != null && plist.ContainsKey("product-errors");
        }

        public static List<string> GetErrors(NSDictionary plist)
        {
            List<string> errors = new List<string>();

            // Each error entry with userInfo adds at most one string: the first present of
            // NSLocalizedDescription, NSLocalizedFailureReason and NSLocalizedRecoverySuggestion.
            // An entry without userInfo falls back to its message key. An entry with userInfo but
            // none of those keys adds nothing. If there is no product-errors array, the list is
            // empty.
            if (plist.ObjectForKey("product-errors") is NSArray array)
            {
                foreach (NSDictionary error in array)
                {
                    if (error.ContainsKey("userInfo"))
                    {
                        if (error.ObjectForKey("userInfo") is NSDictionary userInfo)
                        {
                            if (userInfo.ContainsKey("NSLocalizedDescription"))
                            {
                                errors.Add(userInfo["NSLocalizedDescription"].ToString());
                            }
                            else if (userInfo.ContainsKey("NSLocalizedFailureReason"))
                            {
                                errors.Add(userInfo["NSLocalizedFailureReason"].ToString());
                            }
                            else if (userInfo.ContainsKey("NSLocalizedRecoverySuggestion"))
                            {
                                errors.Add(userInfo["NSLocalizedRecoverySuggestion"].ToString());
                            }
                        }
                    }
                    else if (error.ContainsKey("message"))
                    {
                        errors.Add(error["message"].ToString());
                    }
                }
            }

            return errors;
        }

        public static string GetRequestUUIDAfterInitialUpload(NSDictionary plist)
        {
            // Returns null unless notarization-upload is a dictionary that contains RequestUUID.
            if (plist.ContainsKey("notarization-upload"))
            {
                if (plist.ObjectForKey("notarization-upload") is NSDictionary dict)
                {
                    if (dict.ContainsKey("RequestUUID"))
                    {
                        return dict["RequestUUID"].ToString();
                    }
                }
            }

            return null;
        }

        public static string GetNotarizationStatus(NSDictionary plist)
        {
            // Uses the same null fallback as the UUID lookup, here for Status inside
            // notarization-info.
            if (plist.ContainsKey("notarization-info"))
            {
                if (plist.ObjectForKey("notarization-info") is NSDictionary dict)
                {
                    if (dict.ContainsKey("Status"))
                    {
                        return dict["Status"].ToString();
                    }
                }
            }

            return null;
        }

        public static bool IsSuccessStatus(string status)
        {
            // ToLower makes the match ignore case, so Success and SUCCESS both pass, and null
            // never counts as a match.
            return status != null && status.ToLower() == "success";
        }

        public static bool IsInProgressStatus(string status)
        {
            return status != null && status.ToLower() == "in progress";
        }

        public static bool IsFailedStatus(string status)
        {
            // The failed state is the text invalid.
            return status != null && status.ToLower() == "invalid";
        }

        public static string GetLogFileURL(NSDictionary plist)
        {
            // Reads LogFileURL from the same notarization-info dictionary that holds the status.
            if (plist.ContainsKey("notarization-info"))
            {
                if (plist.ObjectForKey("notarization-info") is NSDictionary dict)
                {
                    if (dict.ContainsKey("LogFileURL"))
                    {
                        return dict["LogFileURL"].ToString();
                    }
                }
            }

            return null;
        }

        public static async Task<NotarizationLogFileData> GetLogFileData(string url)
        {
            // Returns null for a blank URL, a non-success HTTP status, or any exception during the
            // request or deserialization, so callers cannot tell these cases apart.
            if (string.IsNullOrWhiteSpace(url))
            {
                return null;
            }

            try
            {
                using var client = new HttpClient();

                var response = await client.GetAsync(url);

                if (response.IsSuccessStatusCode)
                {
                    var streamResponse = await response.Content.ReadAsStreamAsync();

                    // Deserializes straight from the response stream, using the System.Text.Json
                    // metadata in MyJsonContext.
                    return await JsonSerializer.DeserializeAsync(streamResponse, MyJsonContext.Default.NotarizationLogFileData);
                }
            }
            catch
            {

            }

            return null;
        }
    }
}
