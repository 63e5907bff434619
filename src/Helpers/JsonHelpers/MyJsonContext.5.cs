using TelleBex.Models;
using TelleBex.Models.SavedSettings;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.Json.Serialization;
namespace TelleBex.Helpers.JsonHelpers
{
    [JsonSerializable(typeof(ServerAppFeedback))]
    [JsonSerializable(typeof(ProjectProfile))]
    [JsonSerializable(typeof(ObservableCollection<ProjectProfile>))]
    [JsonSerializable(typeof(List<ProjectProfile>))]
    [JsonSerializable(typeof(DotnetProject))]
    [JsonSerializable(typeof(SavedRunSettings))]
    [JsonSerializable(typeof(SavedBuildSettings))]
    [JsonSerializable(typeof(SavedPublishSettings))]
    [JsonSerializable(typeof(SavedRestoreSettings))]
    [JsonSerializable(typeof(SavedCleanSettings))]
    [JsonSerializable(typeof(SavedMacOSPackingSettings))]
    [JsonSerializable(typeof(TemplateDownloadInfo))]
    [JsonSerializable(typeof(List<TemplateDownloadInfo>))]
    [JsonSerializable(typeof(ToolDownloadInfo))]
    [JsonSerializable(typeof(List<ToolDownloadInfo>))]
    [JsonSerializable(typeof(LicenseFile))]
    [JsonSerializable(typeof(ServerTmpLicenseRequest))]
    [JsonSerializable(typeof(ServerError))]
    [JsonSerializable(typeof(ServerLicenseCheck))]
    [JsonSerializable(typeof(NotarizationLogFileData))]
    internal partial class MyJsonContext : JsonSerializerContext
    {
    }
}
