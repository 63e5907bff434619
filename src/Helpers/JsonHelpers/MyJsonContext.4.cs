using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.Json;
using System.Text.Json.Serialization;

using TelleBex.Enums;
using TelleBex.Models;
using TelleBex.Models.SavedSettings;
using TelleBex.Models.TemplateOptions;
using System.Text.Json.Serialization.Metadata;

namespace TelleBex.Helpers.JsonHelpers;

[JsonSerializable(typeof(DotnetProject))]
[JsonSerializable(typeof(LicenseFile))]
[JsonSerializable(typeof(NotarizationLogFileData))]
[JsonSerializable(typeof(ServerAppFeedback))]
[JsonSerializable(typeof(System.Collections.ObjectModel.ObservableCollection<ProjectProfile>))]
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
[System.CodeDom.Compiler.GeneratedCode("System.Text.Json.SourceGeneration", "8.0.10.46610")]
internal partial class MyJsonContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    private static JsonPropertyInfo[] DotnetTemplateOptionDropdownPropInit(JsonSerializerOptions options)
    {
        var jsonPropertyInfos = new JsonPropertyInfo[10];
        var objectInfo0 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOptionDropdown),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "DefaultValue",
            JsonPropertyName = null
        };
        jsonPropertyInfos[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, objectInfo0);

        var objectInfo1 = new JsonPropertyInfoValues<ObservableCollection<DropdownItem>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOptionDropdown),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Items",
            JsonPropertyName = null
        };
        jsonPropertyInfos[1] = JsonMetadataServices.CreatePropertyInfo<ObservableCollection<DropdownItem>>(options, objectInfo1);

        var objectInfo2 = new JsonPropertyInfoValues<DropdownItem>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOptionDropdown),
            Converter = null,
            Getter = static obj => ((DotnetTemplateOptionDropdown)obj).SelectedValue,
            Setter = static (obj, value) => ((DotnetTemplateOptionDropdown)obj).SelectedValue = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = nameof(DotnetTemplateOptionDropdown.SelectedValue),
            JsonPropertyName = null
        };
        jsonPropertyInfos[2] = JsonMetadataServices.CreatePropertyInfo<DropdownItem>(options, objectInfo2);

        var objectInfo3 = new JsonPropertyInfoValues<List<string>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOption),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Flags",
            JsonPropertyName = null
        };
        jsonPropertyInfos[3] = JsonMetadataServices.CreatePropertyInfo<List<string>>(options, objectInfo3);

        var objectInfo4 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOption),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "MSBuildPropertyName",
            JsonPropertyName = null
        };
        jsonPropertyInfos[4] = JsonMetadataServices.CreatePropertyInfo<string>(options, objectInfo4);

        var objectInfo5 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOption),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "MSBuildPropertyUsesNoParams",
            JsonPropertyName = null
        };
        jsonPropertyInfos[5] = JsonMetadataServices.CreatePropertyInfo<bool>(options, objectInfo5);

        var objectInfo6 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOption),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Description",
            JsonPropertyName = null
        };
        jsonPropertyInfos[6] = JsonMetadataServices.CreatePropertyInfo<string>(options, objectInfo6);

        var objectInfo7 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOption),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "IsOptional",
            JsonPropertyName = null
        };
        jsonPropertyInfos[7] = JsonMetadataServices.CreatePropertyInfo<bool>(options, objectInfo7);

        var objectInfo8 = new JsonPropertyInfoValues<StandardDotnetOptions>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOption),
            Converter = null,
            Getter = static obj => ((DotnetTemplateOption)obj).StandardOptionType,
            Setter = static (obj, value) => ((DotnetTemplateOption)obj).StandardOptionType = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "StandardOptionType",
            JsonPropertyName = null
        };
        jsonPropertyInfos[8] = JsonMetadataServices.CreatePropertyInfo<StandardDotnetOptions>(options, objectInfo8);

        var objectInfo9 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOption),
            Converter = null,
            Getter = static obj => ((DotnetTemplateOption)obj).Name,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = nameof(DotnetTemplateOption.Name),
            JsonPropertyName = null
        };
        jsonPropertyInfos[9] = JsonMetadataServices.CreatePropertyInfo<string>(options, objectInfo9);
        return jsonPropertyInfos;
    }
    private void DotnetTemplateOptionDropdownSerializeHandler(Utf8JsonWriter writer, DotnetTemplateOptionDropdown? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }
        writer.WriteStartObject();
        writer.WritePropertyName(MyJsonContext.PropName_SelectedValue);
        DropdownItemSerializeHandler(writer, value.SelectedValue);
        writer.WritePropertyName(MyJsonContext.PropName_StandardOptionType);
        JsonSerializer.Serialize(writer, value.StandardOptionType, StandardDotnetOptions);
        writer.WriteString(MyJsonContext.PropName_Name, value.Name);
        writer.WriteEndObject();
    }

    public JsonTypeInfo<DotnetTemplateOptionMultipleFiles> DotnetTemplateOptionMultipleFiles
    {
        get => _DotnetTemplateOptionMultipleFiles ??= (JsonTypeInfo<DotnetTemplateOptionMultipleFiles>)Options.GetTypeInfo(typeof(DotnetTemplateOptionMultipleFiles));
    }

    private JsonTypeInfo<DotnetTemplateOptionMultipleFiles> Create_DotnetTemplateOptionMultipleFiles(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<DotnetTemplateOptionMultipleFiles>(options, out JsonTypeInfo<DotnetTemplateOptionMultipleFiles> jsonTypeInfo))
        {
            var objectInfo = new JsonObjectInfoValues<DotnetTemplateOptionMultipleFiles>
            {
                ObjectCreator = () => new DotnetTemplateOptionMultipleFiles(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => DotnetTemplateOptionMultipleFilesPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                SerializeHandler = DotnetTemplateOptionMultipleFilesSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<DotnetTemplateOptionMultipleFiles>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
