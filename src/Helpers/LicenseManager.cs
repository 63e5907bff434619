/*
 * Holds the licence state in two static flags and raises StaticPropertyChanged with a null sender
 * whenever either is set, so views bound to the static properties update. LoadLicense sets both
 * from the saved file at startup. CheckLicenseKeyOnline and GetTemporaryLicense each post a JSON
 * body through RequestLicense, sending the Uuid of any saved licence file or an empty string. Only
 * a valid reply overwrites the saved file and sets both flags; a failed request leaves the flags
 * as they were.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using TelleBex.Models;

namespace TelleBex.Helpers
{
    /// <summary>
    /// Whether the program is licensed, from the signed licence file saved by an online check; the
    /// free tier is held to MaxTabs open tabs and MaxTopLevelProjects listed projects.
    /// </summary>
    internal static class LicenseManager
    {
        /// <summary>
        /// Written only through the private setters below, so every change raises
        /// StaticPropertyChanged.
        /// </summary>
        private static bool _isLicensed;
        private static bool _hasLicenseFile;

        /// <summary>
        /// WPF listens for an event with this name and signature to refresh bindings to static
        /// properties.
        /// </summary>
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;

        public static int MaxTabs => 3;
        public static int MaxTopLevelProjects => 5;

        public static bool IsLicensed
        {
            get => _isLicensed;
            private set
            {
                _isLicensed = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(IsLicensed)));
            }
        }

        public static bool HasLicenseFile
        {
            get => _hasLicenseFile;
            private set
            {
                _hasLicenseFile = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(HasLicenseFile)));
            }
        }

        /// <summary>
        /// Reads the saved licence file; only a file whose signature holds and that hasn't expired
        /// licenses the program.
        /// </summary>
        public static void LoadLicense()
        {
            // HasLicenseFile is set first because IsLicensed reads it. A file that exists but
            // can't be parsed gives HasLicenseFile true and IsLicensed false, since
            // null?.IsValid() is null and null == true is false.
            HasLicenseFile = File.Exists(Utilities.LicenseSaveLocation);
            IsLicensed = HasLicenseFile && ReadLicenseFile()?.IsValid() == true;
        }

        public static Task<OperationResult> CheckLicenseKeyOnline(string key)
        {
            // A null key is sent as an empty string, and the UUID is empty when no readable
            // licence file is saved.
            return RequestLicense(Constants.LicenseCheckURL, new ServerLicenseCheck()
            {
                License = key?.Trim() ?? "",
                UUID = ReadLicenseFile()?.License.Uuid ?? "",
                AppVersion = Utilities.GetAppVersion(),
                OperatingSystem = Utilities.GetOperatingSystem(),
            });
        }

        public static Task<OperationResult> GetTemporaryLicense(string name, string email)
        {
            return RequestLicense(Constants.TemporaryLicenseURL, new ServerTmpLicenseRequest()
            {
                Name = name?.Trim() ?? "",
                Email = email?.Trim() ?? "",
                UUID = ReadLicenseFile()?.License.Uuid ?? "",
                AppVersion = Utilities.GetAppVersion(),
                OperatingSystem = Utilities.GetOperatingSystem(),
            });
        }

        /// <summary>
        /// Returns null on any read or parse failure, including a missing file, so callers reach
        /// the licence through ?. operators.
        /// </summary>
        private static LicenseFile ReadLicenseFile()
        {
            try
            {
                return JsonSerializer.Deserialize<LicenseFile>(File.ReadAllText(Utilities.LicenseSaveLocation));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Posts the request; only a returned licence file that is valid is saved and licenses the
        /// program.
        /// </summary>
        private static async Task<OperationResult> RequestLicense<T>(string url, T request)
        {
            try
            {
                using HttpClient client = new();
                // Each request makes its own client and sends the API token as a bearer token.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Utilities.GetAPIToken());
                HttpResponseMessage response = await client.PostAsync(url, new StringContent(JsonSerializer.Serialize(request), Encoding.UTF8, "application/json"));
                string body = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    // An error body that isn't JSON makes Deserialize throw, and the catch below
                    // returns that exception's message instead.
                    ServerError error = JsonSerializer.Deserialize<ServerError>(body);
                    if (error != null && !string.IsNullOrWhiteSpace(error.Message))
                    {
                        return new OperationResult(false, string.Format("Error checking license: {0}", error.Message));
                    }
                    return new OperationResult(false, string.Format("Unable to check license ({0})", response.StatusCode));
                }

                LicenseFile licenseFile = JsonSerializer.Deserialize<LicenseFile>(body);
                if (licenseFile == null || !licenseFile.IsValid())
                {
                    return new OperationResult(false, "The server's license is not valid");
                }
                // The raw reply text is saved, so LoadLicense later parses the same JSON that was
                // checked here.
                File.WriteAllText(Utilities.LicenseSaveLocation, body);
                HasLicenseFile = true;
                IsLicensed = true;
                return new OperationResult(true);
            }
            catch (Exception e)
            {
                // Network, JSON and file-write errors all end here; if the write failed, neither
                // flag has been set.
                return new OperationResult(false, e.Message);
            }
        }
    }
}
