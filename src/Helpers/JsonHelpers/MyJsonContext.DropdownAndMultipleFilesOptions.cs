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
internal partial class MyJsonContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    /// <summary>
    /// Metadata for a dropdown option. Of its ten entries only SelectedValue, StandardOptionType
    /// and Name take part in JSON; Name is written but never read back, as it has no setter.
    /// </summary>
    private static JsonPropertyInfo[] DotnetTemplateOptionDropdownPropInit(JsonSerializerOptions options)
    {
        // The length must equal the number of entries, and every slot is filled below.
        var jsonPropertyInfos = new JsonPropertyInfo[10];
        // DefaultValue is never written or read, so a loaded dropdown keeps the value its
        // constructor gives.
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

        // The choices in Items are not saved; only the chosen item is.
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

        // SelectedValue is stored as a full Value and Description object, not as a key into Items.
        // Loading builds a new DropdownItem, so it is a separate instance from any item in Items.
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
            PropertyName = nameof(global::TelleBex.Models.TemplateOptions.DotnetTemplateOptionDropdown.SelectedValue),
            JsonPropertyName = null
        };
        jsonPropertyInfos[2] = JsonMetadataServices.CreatePropertyInfo<DropdownItem>(options, objectInfo2);

        // From here on the entries are declared on DotnetTemplateOption. Flags,
        // MSBuildPropertyName, MSBuildPropertyUsesNoParams, Description and IsOptional are all
        // ignored, so none of them is saved or loaded.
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

        // The only base-class property that is both written and read.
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

        // No setter: Name is written but skipped on read, so a loaded option has whatever Name its
        // constructor sets.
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
    /// <summary>
    /// Writes SelectedValue, StandardOptionType and Name, in that order. It must list the same
    /// properties as the non-ignored entries above, because those entries decide the output
    /// whenever this handler is not used.
    /// </summary>
    private void DotnetTemplateOptionDropdownSerializeHandler(Utf8JsonWriter writer, DotnetTemplateOptionDropdown? value)
    {
        // A null option is written as JSON null, not left out.
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }
        writer.WriteStartObject();
        writer.WritePropertyName(MyJsonContext.PropName_SelectedValue);
        DropdownItemSerializeHandler(writer, value.SelectedValue);
        writer.WritePropertyName(MyJsonContext.PropName_StandardOptionType);
        // The enum is written through its own type info, which uses the enum converter chosen in
        // Create_StandardDotnetOptions.
        JsonSerializer.Serialize(writer, value.StandardOptionType, StandardDotnetOptions);
        // A null Name is written as JSON null.
        writer.WriteString(MyJsonContext.PropName_Name, value.Name);
        writer.WriteEndObject();
    }

    private JsonTypeInfo<DotnetTemplateOptionMultipleFiles>? _DotnetTemplateOptionMultipleFiles;

    /// <summary>
    /// Resolved through Options on first use and cached. The cache is not locked, so concurrent
    /// first reads may each resolve it and the last assignment is kept.
    /// </summary>
    public JsonTypeInfo<DotnetTemplateOptionMultipleFiles> DotnetTemplateOptionMultipleFiles
    {
        get => _DotnetTemplateOptionMultipleFiles ??= (JsonTypeInfo<DotnetTemplateOptionMultipleFiles>)Options.GetTypeInfo(typeof(DotnetTemplateOptionMultipleFiles));
    }

    private JsonTypeInfo<DotnetTemplateOptionMultipleFiles> Create_DotnetTemplateOptionMultipleFiles(JsonSerializerOptions options)
    {
        // A converter for this type registered in the options takes over, and the object metadata
        // below is skipped.
        if (!TryGetTypeInfoForRuntimeCustomConverter<DotnetTemplateOptionMultipleFiles>(options, out JsonTypeInfo<DotnetTemplateOptionMultipleFiles> jsonTypeInfo))
        {
            // Reading creates the object with its parameterless constructor, then assigns the
            // settable properties.
            var objectInfo = new JsonObjectInfoValues<DotnetTemplateOptionMultipleFiles>
            {
                ObjectCreator = () => new DotnetTemplateOptionMultipleFiles(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => DotnetTemplateOptionMultipleFilesPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                SerializeHandler = DotnetTemplateOptionMultipleFilesSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<DotnetTemplateOptionMultipleFiles>(options, objectInfo);
            // Null leaves number handling to the options.
            jsonTypeInfo.NumberHandling = null;
        }

        // Set on both paths, so the type info reports this context as its resolver either way.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    private static JsonPropertyInfo[] DotnetTemplateOptionMultipleFilesPropInit(JsonSerializerOptions options)
    {
        // Eleven entries, each slot filled below; only Values, RemoveFileChoice,
        // StandardOptionType and Name are not ignored.
        var jsonPropertyInfos = new JsonPropertyInfo[11];
        // Reading assigns a new collection through the setter instead of adding to the current
        // one, so code holding the old collection does not see the loaded values.
        var objectInfo0 = new JsonPropertyInfoValues<ObservableCollection<string>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOptionMultipleFiles),
            Converter = null,
            Getter = static obj => ((DotnetTemplateOptionMultipleFiles)obj).Values,
            Setter = static (obj, value) => ((DotnetTemplateOptionMultipleFiles)obj).Values = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Values",
            JsonPropertyName = null
        };
        jsonPropertyInfos[0] = JsonMetadataServices.CreatePropertyInfo<ObservableCollection<string>>(options, objectInfo0);

        // Watermark and AllowedExtensions are never saved or loaded.
        var objectInfo1 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOptionMultipleFiles),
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
        jsonPropertyInfos[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, objectInfo1);

        var objectInfo2 = new JsonPropertyInfoValues<List<FileExtensionWithName>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOptionMultipleFiles),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "AllowedExtensions",
            JsonPropertyName = null
        };
        jsonPropertyInfos[2] = JsonMetadataServices.CreatePropertyInfo<List<FileExtensionWithName>>(options, objectInfo2);

        // No setter: the command is written, as an empty object, but skipped on read.
        var objectInfo3 = new JsonPropertyInfoValues<System.Windows.Input.ICommand>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DotnetTemplateOptionMultipleFiles),
            Converter = null,
            Getter = static obj => ((DotnetTemplateOptionMultipleFiles)obj).RemoveFileChoice,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "RemoveFileChoice",
            JsonPropertyName = null
        };
        jsonPropertyInfos[3] = JsonMetadataServices.CreatePropertyInfo<System.Windows.Input.ICommand>(options, objectInfo3);

        // The remaining entries follow the same base-class rules as the dropdown's: only
        // StandardOptionType is read and written, and Name is written only.
        var objectInfo4 = new JsonPropertyInfoValues<List<string>>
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
        jsonPropertyInfos[4] = JsonMetadataServices.CreatePropertyInfo<List<string>>(options, objectInfo4);

        var objectInfo5 = new JsonPropertyInfoValues<string>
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
        jsonPropertyInfos[5] = JsonMetadataServices.CreatePropertyInfo<string>(options, objectInfo5);

        var objectInfo6 = new JsonPropertyInfoValues<bool>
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
        jsonPropertyInfos[6] = JsonMetadataServices.CreatePropertyInfo<bool>(options, objectInfo6);

        var objectInfo7 = new JsonPropertyInfoValues<string>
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
        jsonPropertyInfos[7] = JsonMetadataServices.CreatePropertyInfo<string>(options, objectInfo7);

        var objectInfo8 = new JsonPropertyInfoValues<bool>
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
        jsonPropertyInfos[8] = JsonMetadataServices.CreatePropertyInfo<bool>(options, objectInfo8);

        var objectInfo9 = new JsonPropertyInfoValues<StandardDotnetOptions>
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
        jsonPropertyInfos[9] = JsonMetadataServices.CreatePropertyInfo<StandardDotnetOptions>(options, objectInfo9);

        var objectInfo10 = new JsonPropertyInfoValues<string>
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
            PropertyName = "Name",
            JsonPropertyName = null
        };
        jsonPropertyInfos[10] = JsonMetadataServices.CreatePropertyInfo<string>(options, objectInfo10);
        return jsonPropertyInfos;
    }
    /// <summary>
    /// Writes Values, RemoveFileChoice, StandardOptionType and Name, matching the non-ignored
    /// entries above.
    /// </summary>
    private void DotnetTemplateOptionMultipleFilesSerializeHandler(Utf8JsonWriter writer, DotnetTemplateOptionMultipleFiles? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }
        writer.WriteStartObject();
        writer.WritePropertyName(MyJsonContext.PropName_Values);
        // A null Values is written as JSON null.
        ObservableCollectionStringSerializeHandler(writer, value.Values);
        writer.WritePropertyName(MyJsonContext.PropName_RemoveFileChoice);
        // Always an empty object or null; it carries no data.
        ICommandSerializeHandler(writer, value.RemoveFileChoice);
        writer.WritePropertyName(MyJsonContext.PropName_StandardOptionType);
        JsonSerializer.Serialize(writer, value.StandardOptionType, StandardDotnetOptions);
        writer.WriteString(MyJsonContext.PropName_Name, value.Name);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Reading starts from an empty collection and adds each string in order, through
    /// IList&lt;string&gt;.
    /// </summary>
    private JsonTypeInfo<ObservableCollection<string>> Create_ObservableCollectionString(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<ObservableCollection<string>>(options, out JsonTypeInfo<ObservableCollection<string>> jsonTypeInfo))
        {
            var info = new JsonCollectionInfoValues<ObservableCollection<string>>
            {
                ObjectCreator = () => new ObservableCollection<string>(),
                SerializeHandler = ObservableCollectionStringSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateIListInfo<ObservableCollection<string>, string>(options, info);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    /// <summary>
    /// Each element becomes a string value in the same order; a null element is written as JSON
    /// null.
    /// </summary>
    private void ObservableCollectionStringSerializeHandler(Utf8JsonWriter writer, ObservableCollection<string>? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }
        writer.WriteStartArray();
        for (int i = 0; i < value.Count; i++)
        {
            writer.WriteStringValue(value[i]);
        }
        writer.WriteEndArray();
    }

    /// <summary>
    /// An interface with no creator, so an ICommand can be written but cannot be read back on its
    /// own.
    /// </summary>
    private JsonTypeInfo<System.Windows.Input.ICommand> Create_ICommand(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<System.Windows.Input.ICommand>(options, out JsonTypeInfo<System.Windows.Input.ICommand> jsonTypeInfo))
        {
            var objectInfo = new JsonObjectInfoValues<System.Windows.Input.ICommand>
            {
                ObjectCreator = null,
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => ICommandPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                SerializeHandler = ICommandSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<System.Windows.Input.ICommand>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    private static JsonPropertyInfo[] ICommandPropInit(JsonSerializerOptions options)
    {
        // No properties, so an ICommand comes out as an empty object whichever path writes it.
        var jsonPropertyInfos = new JsonPropertyInfo[0];
        return jsonPropertyInfos;
    }
    private void ICommandSerializeHandler(Utf8JsonWriter writer, System.Windows.Input.ICommand? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }
        writer.WriteStartObject();
        writer.WriteEndObject();
    }

    /// <summary>
    /// DropdownItem has no parameterless creator, so reading always goes through its (value,
    /// description) constructor.
    /// </summary>
    private JsonTypeInfo<DropdownItem> Create_DropdownItem(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<DropdownItem>(options, out JsonTypeInfo<DropdownItem> jsonTypeInfo))
        {
            // args follow the Position values in DropdownItemCtorParamInit: index 0 is value and
            // index 1 is description.
            var objectInfo = new JsonObjectInfoValues<DropdownItem>
            {
                ObjectCreator = null,
                ObjectWithParameterizedConstructorCreator = static args => new DropdownItem((string)args[0], (string)args[1]),
                PropertyMetadataInitializer = _ => DropdownItemPropInit(options),
                ConstructorParameterMetadataInitializer = DropdownItemCtorParamInit,
                SerializeHandler = DropdownItemSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<DropdownItem>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    /// <summary>
    /// Both properties have setters, but on read a member matched to a constructor parameter is
    /// passed to the constructor rather than set afterwards.
    /// </summary>
    private static JsonPropertyInfo[] DropdownItemPropInit(JsonSerializerOptions options)
    {
        var jsonPropertyInfos = new JsonPropertyInfo[2];
        var objectInfo0 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DropdownItem),
            Converter = null,
            Getter = static obj => ((DropdownItem)obj).Value,
            Setter = static (obj, value) => ((DropdownItem)obj).Value = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Value",
            JsonPropertyName = null
        };
        jsonPropertyInfos[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, objectInfo0);

        var objectInfo1 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DropdownItem),
            Converter = null,
            Getter = static obj => ((DropdownItem)obj).Description,
            Setter = static (obj, value) => ((DropdownItem)obj).Description = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Description",
            JsonPropertyName = null
        };
        jsonPropertyInfos[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, objectInfo1);
        return jsonPropertyInfos;
    }
    /// <summary>
    /// Writes Value, then Description; a null string is written as JSON null.
    /// </summary>
    private void DropdownItemSerializeHandler(Utf8JsonWriter writer, DropdownItem? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }
        writer.WriteStartObject();
        writer.WriteString(MyJsonContext.PropName_Value, value.Value);
        writer.WriteString(MyJsonContext.PropName_Description, value.Description);
        writer.WriteEndObject();
    }
    /// <summary>
    /// Names are matched to the Value and Description properties ignoring case. A member missing
    /// from the JSON gets null, so {"Value":"x"} builds DropdownItem("x", null).
    /// </summary>
    private static JsonParameterInfoValues[] DropdownItemCtorParamInit() => new JsonParameterInfoValues[]
    {
        new()
        {
            // IsNullable lets a JSON null through for either argument.
            Name = "value",
            ParameterType = typeof(string),
            Position = 0,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = true,
        },
        new()
        {
            Name = "description",
            ParameterType = typeof(string),
            Position = 1,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = true,
        },
    };
}
