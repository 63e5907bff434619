/*
 * Supplies System.Text.Json metadata for DotnetTemplateOptionText and ToolDownloadInfo as part of
 * the MyJsonContext serializer context. For each type, a property builder describes every public
 * property with its getter, setter and ignore rule. A serialize handler then writes the object
 * straight to a Utf8JsonWriter, and its names and order must match the properties the builder
 * leaves unignored. Create_ToolDownloadInfo builds ToolDownloadInfo's metadata, or defers to a
 * converter added to the options at runtime. A property resolves that metadata from Options once
 * and then caches it. Both handlers write JSON null for a null value.
 */
namespace TelleBex.Helpers.JsonHelpers;

using TelleBex.Enums;
using TelleBex.Models;
using TelleBex.Models.TemplateOptions;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

internal partial class MyJsonContext : JsonSerializerContext
{
    /// <summary>
    /// Describes all twelve public properties of DotnetTemplateOptionText: the first five are
    /// declared on it and the last seven on DotnetTemplateOption. Only Value, StandardOptionType
    /// and Name are kept. The other nine use JsonIgnoreCondition.Always, so they are neither
    /// written nor read.
    /// </summary>
    private static JsonPropertyInfo[] DotnetTemplateOptionTextPropInit(JsonSerializerOptions options)
    {
        // The array length must equal the number of entries filled below, and each index from 0 to
        // 11 is set exactly once.
        var properties = new JsonPropertyInfo[12];
        // Ignored entries still carry their name and type, but their null Getter and Setter are
        // never called because JsonIgnoreCondition.Always excludes the property from both reading
        // and writing.
        var info0 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOptionText),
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
        properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
        // Value is readable and writable, so it round-trips, and
        // DotnetTemplateOptionTextSerializeHandler writes it first.
        var info1 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOptionText),
            Converter = null,
            Getter = obj => ((DotnetTemplateOptionText)obj).Value,
            Setter = (obj, value) => ((DotnetTemplateOptionText)obj).Value = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Value",
            JsonPropertyName = null
        };
        properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
        var info2 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOptionText),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Watermark",
            JsonPropertyName = null
        };
        properties[2] = JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
        var info3 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOptionText),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "AllowsMultipleTimes",
            JsonPropertyName = null
        };
        properties[3] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);
        var info4 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOptionText),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "SeparatorString",
            JsonPropertyName = null
        };
        properties[4] = JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
        // From this entry on, DeclaringType is DotnetTemplateOption, because these members are
        // declared there rather than on DotnetTemplateOptionText.
        var info5 = new JsonPropertyInfoValues<List<string>>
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
        properties[5] = JsonMetadataServices.CreatePropertyInfo<List<string>>(options, info5);
        var info6 = new JsonPropertyInfoValues<string>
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
        properties[6] = JsonMetadataServices.CreatePropertyInfo<string>(options, info6);
        var info7 = new JsonPropertyInfoValues<bool>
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
        properties[7] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info7);
        var info8 = new JsonPropertyInfoValues<string>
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
        properties[8] = JsonMetadataServices.CreatePropertyInfo<string>(options, info8);
        var info9 = new JsonPropertyInfoValues<bool>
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
        properties[9] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info9);
        // StandardOptionType is kept with both getter and setter, so it is read and written; its
        // accessors cast to DotnetTemplateOption, where the member is declared.
        var info10 = new JsonPropertyInfoValues<StandardDotnetOptions>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOption),
            Converter = null,
            Getter = obj => ((DotnetTemplateOption)obj).StandardOptionType,
            Setter = (obj, value) => ((DotnetTemplateOption)obj).StandardOptionType = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "StandardOptionType",
            JsonPropertyName = null
        };
        properties[10] = JsonMetadataServices.CreatePropertyInfo<StandardDotnetOptions>(options, info10);
        // Name has a getter but no setter, so it appears in output, but a "Name" key in the input
        // is not assigned when deserializing.
        var info11 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOption),
            Converter = null,
            Getter = obj => ((DotnetTemplateOption)obj).Name,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Name",
            JsonPropertyName = null
        };
        properties[11] = JsonMetadataServices.CreatePropertyInfo<string>(options, info11);
        return properties;
    }
    /// <summary>
    /// Writes a DotnetTemplateOptionText as an object holding exactly the three properties left
    /// unignored above, in the same order: Value, StandardOptionType, Name. Un-ignoring or adding a
    /// property in DotnetTemplateOptionTextPropInit needs a matching write here, or it will be read
    /// but never written.
    /// </summary>
    private void DotnetTemplateOptionTextSerializeHandler(Utf8JsonWriter writer, DotnetTemplateOptionText? value)
    {
        // A null reference becomes the JSON literal null rather than an empty object.
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }
        writer.WriteStartObject();
        writer.WriteString(PropName_Value, value.Value);
        // StandardOptionType is not written inline. The property name is written first, then the
        // value is handed to JsonSerializer with the context's StandardDotnetOptions metadata,
        // which decides how the value itself appears.
        writer.WritePropertyName(PropName_StandardOptionType);
        System.Text.Json.JsonSerializer.Serialize(writer, value.StandardOptionType, StandardDotnetOptions);
        writer.WriteString(PropName_Name, value.Name);
        writer.WriteEndObject();
    }
    /// <summary>
    /// Cache for the ToolDownloadInfo metadata; it stays null until the property below is first
    /// read.
    /// </summary>
    private JsonTypeInfo<ToolDownloadInfo>? _ToolDownloadInfo;
    public JsonTypeInfo<ToolDownloadInfo> ToolDownloadInfo
    {
        // The first read asks Options for the metadata of typeof(ToolDownloadInfo) and stores it,
        // and later reads return the stored instance. The cast holds because the request names
        // exactly that type.
        get => _ToolDownloadInfo ??= (JsonTypeInfo<ToolDownloadInfo>)Options.GetTypeInfo(typeof(ToolDownloadInfo));
    }
    /// <summary>
    /// Builds the ToolDownloadInfo metadata for the given options. When the options hold a
    /// converter for ToolDownloadInfo added at runtime, TryGetTypeInfoForRuntimeCustomConverter
    /// returns metadata built around that converter and the object description below is skipped.
    /// </summary>
    private JsonTypeInfo<ToolDownloadInfo> Create_ToolDownloadInfo(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<ToolDownloadInfo>(options, out JsonTypeInfo<ToolDownloadInfo> jsonTypeInfo))
        {
            // Instances come from the parameterless constructor and are then filled through
            // property setters, because no constructor parameters are bound. The property list is
            // built lazily by a lambda that ignores its argument and uses the captured options
            // instead.
            var objectInfo = new JsonObjectInfoValues<ToolDownloadInfo>
            {
                ObjectCreator = () => new ToolDownloadInfo(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => ToolDownloadInfoPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                SerializeHandler = ToolDownloadInfoSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<ToolDownloadInfo>(options, objectInfo);
            // Null here sets no number handling for this type, leaving it to the options.
            jsonTypeInfo.NumberHandling = null;
        }

        // Set on both paths, so metadata built around a runtime converter is also marked as coming
        // from this context.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    /// <summary>
    /// Builds the metadata for the eight public properties of ToolDownloadInfo, in declaration
    /// order; the six read from the tool list file carry its JSON names, such as "package-id".
    /// </summary>
    private static JsonPropertyInfo[] ToolDownloadInfoPropInit(JsonSerializerOptions options)
    {
        // Eight slots for indexes 0 to 7, matching the eight writes in
        // ToolDownloadInfoSerializeHandler.
        var properties = new JsonPropertyInfo[8];
        // JsonPropertyName replaces the C# name as the JSON key, so input must use "package-id"; a
        // key spelled "PackageID" does not bind to this property.
        var info0 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ToolDownloadInfo),
            Converter = null,
            Getter = obj => ((ToolDownloadInfo)obj).PackageID,
            Setter = (obj, value) => ((ToolDownloadInfo)obj).PackageID = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "PackageID",
            JsonPropertyName = "package-id"
        };
        properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
        var info1 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ToolDownloadInfo),
            Converter = null,
            Getter = obj => ((ToolDownloadInfo)obj).Name,
            Setter = (obj, value) => ((ToolDownloadInfo)obj).Name = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Name",
            JsonPropertyName = "name"
        };
        properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
        var info2 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ToolDownloadInfo),
            Converter = null,
            Getter = obj => ((ToolDownloadInfo)obj).Command,
            Setter = (obj, value) => ((ToolDownloadInfo)obj).Command = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Command",
            JsonPropertyName = "command"
        };
        properties[2] = JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
        var info3 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ToolDownloadInfo),
            Converter = null,
            Getter = obj => ((ToolDownloadInfo)obj).Description,
            Setter = (obj, value) => ((ToolDownloadInfo)obj).Description = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Description",
            JsonPropertyName = "description"
        };
        properties[3] = JsonMetadataServices.CreatePropertyInfo<string>(options, info3);
        var info4 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ToolDownloadInfo),
            Converter = null,
            Getter = obj => ((ToolDownloadInfo)obj).URL,
            Setter = (obj, value) => ((ToolDownloadInfo)obj).URL = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "URL",
            JsonPropertyName = "url"
        };
        properties[4] = JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
        var info5 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ToolDownloadInfo),
            Converter = null,
            Getter = obj => ((ToolDownloadInfo)obj).Author,
            Setter = (obj, value) => ((ToolDownloadInfo)obj).Author = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Author",
            JsonPropertyName = "author"
        };
        properties[5] = JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
        // IsInstalled and InstallUninstallLabel carry no JSON name, so their keys come from the C#
        // names; InstallUninstallLabel has no setter and is written but never read back.
        var info6 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ToolDownloadInfo),
            Converter = null,
            Getter = obj => ((ToolDownloadInfo)obj).IsInstalled,
            Setter = (obj, value) => ((ToolDownloadInfo)obj).IsInstalled = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "IsInstalled",
            JsonPropertyName = null
        };
        properties[6] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info6);
        var info7 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ToolDownloadInfo),
            Converter = null,
            Getter = obj => ((ToolDownloadInfo)obj).InstallUninstallLabel,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "InstallUninstallLabel",
            JsonPropertyName = null
        };
        properties[7] = JsonMetadataServices.CreatePropertyInfo<string>(options, info7);
        return properties;
    }
    /// <summary>
    /// Writes the same eight properties, under the same names and in the same order, as
    /// ToolDownloadInfoPropInit; keep the two in step.
    /// </summary>
    private void ToolDownloadInfoSerializeHandler(Utf8JsonWriter writer, ToolDownloadInfo? value)
    {
        // Null writes the JSON literal null, the same as DotnetTemplateOptionTextSerializeHandler
        // does.
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }
        writer.WriteStartObject();
        // PackageID's key comes from a separately encoded name field, unlike the PropName_ fields
        // used for the other keys, and both kinds are passed straight to the writer.
        writer.WriteString(EncodedPropName_7061636B6167652D6964, value.PackageID);
        writer.WriteString(PropName_name, value.Name);
        writer.WriteString(PropName_command, value.Command);
        writer.WriteString(PropName_description, value.Description);
        writer.WriteString(PropName_url, value.URL);
        writer.WriteString(PropName_author, value.Author);
        // IsInstalled is written as a JSON true or false, not as a string, matching its bool
        // metadata above.
        writer.WriteBoolean(PropName_IsInstalled, value.IsInstalled);
        writer.WriteString(PropName_InstallUninstallLabel, value.InstallUninstallLabel);
        writer.WriteEndObject();
    }
}
