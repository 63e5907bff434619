using TelleBex.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.Json.Serialization;
using TelleBex.Enums;
using TelleBex.Models.SavedSettings;
using System.Text.Json.Serialization.Metadata;
using System;
using System.CodeDom.Compiler;
using System.Text.Json;
using TelleBex.Models.TemplateOptions;
namespace TelleBex.Helpers.JsonHelpers
{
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

    internal partial class MyJsonContext : JsonSerializerContext
    {
    }

    [GeneratedCode("System.Text.Json.SourceGeneration", "8.0.10.46610")]
    internal partial class MyJsonContext : JsonSerializerContext
    {
        private static JsonPropertyInfo[] DotnetTemplateOptionPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[7];

            var info0 = new JsonPropertyInfoValues<List<string>>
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

            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            var info1 = new JsonPropertyInfoValues<string>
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

            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            var info2 = new JsonPropertyInfoValues<bool>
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

            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            var info3 = new JsonPropertyInfoValues<string>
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

            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            var info4 = new JsonPropertyInfoValues<bool>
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

            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            var info5 = new JsonPropertyInfoValues<Enums.StandardDotnetOptions>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DotnetTemplateOption),
                Converter = null,
                Getter = static (obj) => ((DotnetTemplateOption)obj).StandardOptionType,
                Setter = static (obj, value) => ((DotnetTemplateOption)obj).StandardOptionType = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StandardOptionType",
                JsonPropertyName = null
            };

            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

            var info6 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DotnetTemplateOption),
                Converter = null,
                Getter = static (obj) => ((DotnetTemplateOption)obj).Name,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null
            };

            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);

            return properties;
        }

        private JsonTypeInfo<DotnetTemplateOptionCheckbox>? _DotnetTemplateOptionCheckbox;

        public JsonTypeInfo<DotnetTemplateOptionCheckbox> DotnetTemplateOptionCheckbox
        {
            get => _DotnetTemplateOptionCheckbox ??= (JsonTypeInfo<DotnetTemplateOptionCheckbox>)Options.GetTypeInfo(typeof(DotnetTemplateOptionCheckbox));
        }

        private JsonTypeInfo<DotnetTemplateOptionCheckbox> Create_DotnetTemplateOptionCheckbox(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<DotnetTemplateOptionCheckbox>(options, out JsonTypeInfo<DotnetTemplateOptionCheckbox> objectInfo))
            {
                var objectInfoValues = new JsonObjectInfoValues<DotnetTemplateOptionCheckbox>
                {
                    ObjectCreator = static () => new DotnetTemplateOptionCheckbox(),
                    PropertyMetadataInitializer = _ => DotnetTemplateOptionCheckboxPropInit(options),
                    SerializeHandler = DotnetTemplateOptionCheckboxSerializeHandler
                };

                objectInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfoValues);
                objectInfo.NumberHandling = null;
            }

            objectInfo.OriginatingResolver = this;
            return objectInfo;
        }

        private static JsonPropertyInfo[] DotnetTemplateOptionCheckboxPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[11];

            var info0 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DotnetTemplateOptionCheckbox),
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

            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            var info1 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DotnetTemplateOptionCheckbox),
                Converter = null,
                Getter = static (obj) => ((DotnetTemplateOptionCheckbox)obj).Value,
                Setter = static (obj, value) => ((DotnetTemplateOptionCheckbox)obj).Value = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            var info2 = new JsonPropertyInfoValues<OptionCheckboxCLIOptions>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DotnetTemplateOptionCheckbox),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CLIOption",
                JsonPropertyName = null
            };

            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            var info3 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DotnetTemplateOptionCheckbox),
                Converter = null,
                Getter = static (obj) => ((DotnetTemplateOptionCheckbox)obj).HardcodedOutputText,
                Setter = static (obj, value) => ((DotnetTemplateOptionCheckbox)obj).HardcodedOutputText = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HardcodedOutputText",
                JsonPropertyName = null
            };

            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            var info4 = new JsonPropertyInfoValues<List<string>>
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

            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            var info5 = new JsonPropertyInfoValues<string>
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

            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

            var info6 = new JsonPropertyInfoValues<bool>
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

            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);

            var info7 = new JsonPropertyInfoValues<string>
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

            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);

            var info8 = new JsonPropertyInfoValues<bool>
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

            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);

            var info9 = new JsonPropertyInfoValues<Enums.StandardDotnetOptions>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DotnetTemplateOption),
                Converter = null,
                Getter = static (obj) => ((DotnetTemplateOption)obj).StandardOptionType,
                Setter = static (obj, value) => ((DotnetTemplateOption)obj).StandardOptionType = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StandardOptionType",
                JsonPropertyName = null
            };

            properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9);

            var info10 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(DotnetTemplateOption),
                Converter = null,
                Getter = static (obj) => ((DotnetTemplateOption)obj).Name,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null
            };

            properties[10] = JsonMetadataServices.CreatePropertyInfo(options, info10);

            return properties;
        }

        private void DotnetTemplateOptionCheckboxSerializeHandler(Utf8JsonWriter writer, DotnetTemplateOptionCheckbox? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WriteBoolean(PropName_Value, value.Value);
            writer.WriteString(PropName_HardcodedOutputText, value.HardcodedOutputText);
            writer.WritePropertyName(PropName_StandardOptionType);
            JsonSerializer.Serialize(writer, value.StandardOptionType, StandardDotnetOptions);
            writer.WriteString(PropName_Name, value.Name);

            writer.WriteEndObject();
        }

        private JsonTypeInfo<StandardDotnetOptions>? _StandardDotnetOptions;

        public JsonTypeInfo<StandardDotnetOptions> StandardDotnetOptions
        {
            get => _StandardDotnetOptions ??= (JsonTypeInfo<StandardDotnetOptions>)Options.GetTypeInfo(typeof(StandardDotnetOptions));
        }

        private JsonTypeInfo<StandardDotnetOptions> Create_StandardDotnetOptions(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<StandardDotnetOptions>(options, out JsonTypeInfo<StandardDotnetOptions> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<StandardDotnetOptions>(options, JsonMetadataServices.GetEnumConverter<StandardDotnetOptions>(options));
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private JsonTypeInfo<DotnetTemplateOptionDropdown>? _DotnetTemplateOptionDropdown;

        public JsonTypeInfo<DotnetTemplateOptionDropdown> DotnetTemplateOptionDropdown
        {
            get => _DotnetTemplateOptionDropdown ??= (JsonTypeInfo<DotnetTemplateOptionDropdown>)Options.GetTypeInfo(typeof(DotnetTemplateOptionDropdown));
        }

        private JsonTypeInfo<DotnetTemplateOptionDropdown> Create_DotnetTemplateOptionDropdown(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<DotnetTemplateOptionDropdown>(options, out JsonTypeInfo<DotnetTemplateOptionDropdown> objectInfo))
            {
                var objectInfoValues = new JsonObjectInfoValues<DotnetTemplateOptionDropdown>
                {
                    ObjectCreator = static () => new DotnetTemplateOptionDropdown(),
                    PropertyMetadataInitializer = _ => DotnetTemplateOptionDropdownPropInit(options),
                    SerializeHandler = DotnetTemplateOptionDropdownSerializeHandler
                };

                objectInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfoValues);
                objectInfo.NumberHandling = null;
            }

            objectInfo.OriginatingResolver = this;
            return objectInfo;
        }
    }
}
