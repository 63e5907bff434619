using TelleBex.Enums;
using TelleBex.Models;
using TelleBex.Models.SavedSettings;
using TelleBex.Models.TemplateOptions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.Json.Serialization;

namespace TelleBex.Helpers.JsonHelpers {
    [JsonSerializable(typeof(DotnetProject))]
    [JsonSerializable(typeof(LicenseFile))]
    [JsonSerializable(typeof(NotarizationLogFileData))]
    [JsonSerializable(typeof(ServerAppFeedback))]
    [JsonSerializable(typeof(ObservableCollection<ProjectProfile>))]
    [JsonSerializable(typeof(List<ProjectProfile>))]
    [JsonSerializable(typeof(ProjectProfile))]
    [JsonSerializable(typeof(SavedBuildSettings))]
    [JsonSerializable(typeof(SavedCleanSettings))]
    [JsonSerializable(typeof(SavedMacOSPackingSettings))]
    [JsonSerializable(typeof(SavedPublishSettings))]
    [JsonSerializable(typeof(SavedRestoreSettings))]
    [JsonSerializable(typeof(SavedRunSettings))]
    [JsonSerializable(typeof(ServerError))]
    [JsonSerializable(typeof(ServerLicenseCheck))]
    [JsonSerializable(typeof(ServerTmpLicenseRequest))]
    [JsonSerializable(typeof(List<TemplateDownloadInfo>))]
    [JsonSerializable(typeof(TemplateDownloadInfo))]
    [JsonSerializable(typeof(ToolDownloadInfo))]
    [JsonSerializable(typeof(List<ToolDownloadInfo>))]
    internal partial class MyJsonContext : JsonSerializerContext {
    }
}
