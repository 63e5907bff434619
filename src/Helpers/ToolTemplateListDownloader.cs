using TelleBex.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TelleBex.Helpers
{
    internal class ToolTemplateListDownloader
    {
        public static async Task<OperationResultWithData<List<ToolDownloadInfo>>> GetToolList()
        {
            // The result starts as a failure with an empty list, so every exit path returns a
            // usable object.
            OperationResultWithData<List<ToolDownloadInfo>> result = new()
            {
                ErrorMessage = "",
                DidSucceed = false,
                Data = [],
            };

            try
            {
                using HttpClient client = new();

                HttpResponseMessage response = await client.GetAsync(Constants.BrowsableToolListURL);

                if (response.IsSuccessStatusCode)
                {
                    result.DidSucceed = true;
                    result.Data = JsonSerializer.Deserialize<List<ToolDownloadInfo>>(await response.Content.ReadAsStringAsync());

                    return result;
                }

                // An error response body is read as a ServerError. If that JSON cannot be parsed,
                // the exception falls through to the catch below.
                ServerError? errorStruct = JsonSerializer.Deserialize<ServerError>(await response.Content.ReadAsStringAsync());
                if (errorStruct != null && !string.IsNullOrWhiteSpace(errorStruct.Message))
                {
                    result.ErrorMessage = string.Format("Error getting tool list: {0}", errorStruct.Message);
                }
                else
                {
                    result.ErrorMessage = string.Format("Error getting tool list ({0})", response.StatusCode);
                }
            }
            catch (Exception exception)
            {
                result.ErrorMessage = string.Format("Error getting tool list: {0}", exception.Message);
            }


            // Only failure paths reach this point, because success returns early.
            result.DidSucceed = false;
            return result;
        }

    }
}
