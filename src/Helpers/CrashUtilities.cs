/*
 * Keeps crash reports as text files in Utilities.CrashSaveLocation. It writes one file for each
 * exception, finds the files created at or after a given time, uploads a file as a multipart form
 * post to the crash endpoint, and can empty the folder. Every method that touches the folder
 * quietly does nothing, or returns empty or false, when the folder is missing, and none of them
 * creates it. File creation times are local, as is the DateTime.Now that UpdateLastCheckedDateTime
 * saves, so that saved value and the file times are on the same clock.
 */
using TelleBex.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;

namespace TelleBex.Helpers
{
    class CrashUtilities
    {
        public static void WriteCrash(Exception exception)
        {
            string crashPath = Utilities.CrashSaveLocation;
            // A missing folder means the report is dropped, not written somewhere else.
            if (!Directory.Exists(crashPath))
            {
                return;
            }

            string appVersion = Utilities.GetAppVersion();
            string innerExceptions = exception.Message + "\n" + exception.StackTrace;

            Exception inner = exception.InnerException;
            // This walks the whole InnerException chain. An exception with two nested inner
            // exceptions yields three message and stack blocks, split by dashed lines.
            while (inner != null)
            {
                innerExceptions += string.Format("\n-----------------\n{0}\n{1}", inner.Message, inner.StackTrace);
                inner = inner.InnerException;
            }

            // The placeholders are out of order on purpose: {0} is the version, {2} the operating
            // system and {1} the exception text, which goes last.
            string text = string.Format("TelleBex v{0}\nOperating System:{2}\nCrash Report\n---------------\n{1}", appVersion, innerExceptions, Utilities.GetOperatingSystem());
            // A new GUID name makes every report a separate file, so an earlier report is never
            // overwritten.
            string fileName = Guid.NewGuid().ToString() + ".crash";
            File.WriteAllText(Path.Combine(crashPath, fileName), text);
        }

        public static void WipeCrashesDirectory()
        {
            string crashPath = Utilities.CrashSaveLocation;
            if (!Directory.Exists(crashPath))
            {
                return;
            }

            DirectoryInfo dirInfo = new DirectoryInfo(crashPath);
            // The try wraps the whole loop, so the first file that cannot be deleted ends the
            // loop. The files after it stay, and the error is swallowed.
            try
            {
                foreach (FileInfo file in dirInfo.EnumerateFiles())
                {
                    file.Delete();
                }
            }
            catch { }
        }

        /// <summary>
        /// This returns true at the first file whose creation time is equal to or later than the
        /// given time, without looking at the rest.
        /// </summary>
        public static bool DoAnyCrashesExistAfterDateTime(DateTime time)
        {
            string crashPath = Utilities.CrashSaveLocation;
            if (!Directory.Exists(crashPath))
            {
                return false;
            }

            DirectoryInfo dirInfo = new DirectoryInfo(crashPath);

            foreach (FileInfo file in dirInfo.EnumerateFiles())
            {
                if (file.CreationTime >= time)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This uses the same inclusive time test as DoAnyCrashesExistAfterDateTime, but collects
        /// the full path of every match. An empty list means either no matches or no folder.
        /// </summary>
        public static List<string> FilePathsOfCrashesNeedingSubmission(DateTime time)
        {
            List<string> filePaths = new List<string>();

            string crashPath = Utilities.CrashSaveLocation;
            if (!Directory.Exists(crashPath))
            {
                return filePaths;
            }

            DirectoryInfo dirInfo = new DirectoryInfo(crashPath);

            foreach (FileInfo file in dirInfo.EnumerateFiles())
            {
                if (file.CreationTime >= time)
                {
                    filePaths.Add(file.FullName);
                }
            }

            return filePaths;
        }

        public static async Task<OperationResult> UploadCrash(string path, string userExplanation, string userEmail)
        {
            if (File.Exists(path))
            {
                try
                {
                    var fileNameContent = new StringContent(Path.GetFileName(path));
                    var fileContent = new ByteArrayContent(File.ReadAllBytes(path));
                    // A null explanation makes StringContent throw. The catch below turns that
                    // into a failed result carrying the exception message.
                    var userNotesContent = new StringContent(userExplanation);
                    var operatingSystemContent = new StringContent(Utilities.GetOperatingSystem());
                    var appVersionContent = new StringContent(Utilities.GetAppVersion());
                    // A null or whitespace-only email is sent as an empty field; any other email
                    // is sent trimmed.
                    string trimmedEmail = String.IsNullOrWhiteSpace(userEmail) ? "" : userEmail.Trim();
                    var emailContent = new StringContent(trimmedEmail);

                    using (var client = new HttpClient())
                    {
                        using (var formData = new MultipartFormDataContent())
                        {
                            // The bearer token goes on this client only, and the client is
                            // disposed after this one request.
                            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Utilities.GetAPIToken());
                            formData.Add(fileNameContent, "client-file-name");
                            formData.Add(fileContent, "crash_file", "crash_file");
                            formData.Add(userNotesContent, "user_notes");
                            formData.Add(operatingSystemContent, "operating_system");
                            formData.Add(appVersionContent, "app_version");
                            formData.Add(emailContent, "email");

                            var response = await client.PostAsync(Constants.CrashURL, formData);

                            if (!response.IsSuccessStatusCode)
                            {
                                // The error body is parsed as JSON. A body that is not JSON throws
                                // here, and the outer catch then returns that parser's message
                                // instead.
                                ServerError error = JsonSerializer.Deserialize<ServerError>(await response.Content.ReadAsStringAsync());
                                if (error != null && !String.IsNullOrWhiteSpace(error.Message))
                                {
                                    return new OperationResult(false, string.Format("Error submitting crash report: {0}", error.Message));
                                }
                                else
                                {
                                    // When there is no usable server message, the status name is
                                    // used, for example "Unable to submit crash report
                                    // (Unauthorized)".
                                    return new OperationResult(false, string.Format("Unable to submit crash report ({0})", response.StatusCode));
                                }
                            }

                            return new OperationResult(true);
                        }
                    }
                }
                catch(Exception e)
                {
                    // Any failure, whether reading the file, the network or parsing, becomes a
                    // failed OperationResult instead of an exception.
                    return new OperationResult(false, e.Message);
                }
            }

            return new OperationResult(false, "Crash file not found");
        }

        public static void UpdateLastCheckedDateTime()
        {
            // Save writes the setting to disk. Without it, the new time would last only for this
            // run.
            Properties.Settings.Default.LastCrashCheckDate = DateTime.Now;
            Properties.Settings.Default.Save();
        }
    }
}
