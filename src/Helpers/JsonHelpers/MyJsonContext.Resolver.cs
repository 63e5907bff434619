#pragma warning disable

using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace TelleBex.Helpers.JsonHelpers
{
    internal partial class MyJsonContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Options left at every default setting. GeneratedSerializerOptions reports this instance,
        /// and Default is built on a copy of it, so this instance is never passed to a context and
        /// never has a resolver attached.
        /// </summary>
        private static readonly JsonSerializerOptions s_defaultOptions = new();

        /// <summary>
        /// Shared instance created once, when the class is first initialized. Its options start
        /// from the same settings as s_defaultOptions, so serialization through Default meets the
        /// agreement described in the GeneratedSerializerOptions summary.
        /// </summary>
        public static MyJsonContext Default { get; } = new(new JsonSerializerOptions(s_defaultOptions));

        /// <summary>
        /// The options the metadata below was generated for. Serialization takes the fast-path
        /// SerializeHandler methods only while the options in use agree with these on the settings
        /// those handlers fix.
        /// </summary>
        protected override JsonSerializerOptions GeneratedSerializerOptions { get; } = s_defaultOptions;

        /// <summary>
        /// Passes null to the base instead of options, leaving the base class to supply the Options
        /// this context resolves through. Use the other constructor to bring settings such as
        /// custom converters.
        /// </summary>
        public MyJsonContext() : base(null)
        {
        }

        /// <summary>
        /// The context becomes the options' TypeInfoResolver, so the options must not have been
        /// used yet.
        /// </summary>
        public MyJsonContext(JsonSerializerOptions options) : base(options)
        {
        }

        /// <summary>
        /// Delegates to Options rather than calling the resolver method directly, so the lookup
        /// goes through the resolver the options hold, which is this context once it is attached.
        /// </summary>
        public override JsonTypeInfo GetTypeInfo(Type type)
        {
            // The bool result is dropped. For a type the resolver does not know, such as bool? or
            // List<string>, typeInfo stays null and null is returned, so callers must check for
            // null.
            Options.TryGetTypeInfo(type, out JsonTypeInfo typeInfo);
            return typeInfo;
        }

        /// <summary>
        /// Every type the context has metadata for, including the types of the properties that are
        /// not ignored; any other type gives null.
        /// </summary>
        JsonTypeInfo IJsonTypeInfoResolver.GetTypeInfo(Type type, JsonSerializerOptions options)
        {
            // Matching uses Type equality, not assignability. typeof(bool?) differs from
            // typeof(bool), so a request for bool? passes every check and reaches the final return
            // null. Because the seventeen types are distinct, the order of the checks does not
            // change the result.
            if (type == typeof(bool))
            {
                return Create_Boolean(options);
            }
            // Only this exact closed generic matches. A NotarizationIssue[] or an
            // IList<NotarizationIssue> is a different Type and gets null, so values declared as
            // those types get no metadata from this context.
            if (type == typeof(global::System.Collections.Generic.List<global::TelleBex.Models.NotarizationIssue>))
            {
                return Create_ListNotarizationIssue(options);
            }
            // Same exact-match rule: a List<string> or Collection<string> is not an
            // ObservableCollection<string> and is not resolved here.
            if (type == typeof(global::System.Collections.ObjectModel.ObservableCollection<string>))
            {
                return Create_ObservableCollectionString(options);
            }
            if (type == typeof(DateTime))
            {
                return Create_DateTime(options);
            }
            // An interface type: only a request for ICommand itself matches. A concrete class
            // implementing ICommand, when asked for by its own type, gets null.
            if (type == typeof(global::System.Windows.Input.ICommand))
            {
                return Create_ICommand(options);
            }
            if (type == typeof(global::TelleBex.Enums.StandardDotnetOptions))
            {
                return Create_StandardDotnetOptions(options);
            }
            if (type == typeof(global::TelleBex.Models.DropdownItem))
            {
                return Create_DropdownItem(options);
            }
            if (type == typeof(global::TelleBex.Models.LicenseData))
            {
                return Create_LicenseData(options);
            }
            if (type == typeof(global::TelleBex.Models.LicenseFile))
            {
                return Create_LicenseFile(options);
            }
            if (type == typeof(global::TelleBex.Models.NotarizationIssue))
            {
                return Create_NotarizationIssue(options);
            }
            if (type == typeof(global::TelleBex.Models.NotarizationLogFileData))
            {
                return Create_NotarizationLogFileData(options);
            }
            if (type == typeof(global::TelleBex.Models.TemplateOptions.DotnetTemplateOptionCheckbox))
            {
                return Create_DotnetTemplateOptionCheckbox(options);
            }
            if (type == typeof(global::TelleBex.Models.TemplateOptions.DotnetTemplateOptionDropdown))
            {
                return Create_DotnetTemplateOptionDropdown(options);
            }
            if (type == typeof(global::TelleBex.Models.TemplateOptions.DotnetTemplateOptionMultipleFiles))
            {
                return Create_DotnetTemplateOptionMultipleFiles(options);
            }
            if (type == typeof(global::TelleBex.Models.ToolDownloadInfo))
            {
                return Create_ToolDownloadInfo(options);
            }
            if (type == typeof(int))
            {
                return Create_Int32(options);
            }
            if (type == typeof(string))
            {
                return Create_String(options);
            }
            return null;
        }

        /// <summary>
        /// The first converter in options.Converters that can convert the type wins; a factory is
        /// asked for its converter. With none, the caller builds its own metadata.
        /// </summary>
        private static bool TryGetTypeInfoForRuntimeCustomConverter<TJsonMetadataType>(JsonSerializerOptions options, out JsonTypeInfo<TJsonMetadataType> jsonTypeInfo)
        {
            // Looks up the converter by the closed type argument. For Create_Int32 that is
            // typeof(int), so adding an int converter to options.Converters before the options are
            // used replaces the built-in Int32Converter in the metadata built here.
            JsonConverter converter = GetRuntimeConverterForType(typeof(TJsonMetadataType), options);
            if (converter != null)
            {
                // CreateValueInfo treats the type as a single value handled entirely by the given
                // converter. No per-property metadata is built, even when that converter writes a
                // JSON object.
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<TJsonMetadataType>(options, converter);
                return true;
            }

            // The out parameter must be assigned on every return path. Null together with false
            // tells the Create_ method to use its built-in converter.
            jsonTypeInfo = null;
            return false;
        }

        private static JsonConverter GetRuntimeConverterForType(Type type, JsonSerializerOptions options)
        {
            // Walks options.Converters by index, in list order, and stops at the first match. Only
            // the list on the options is consulted here.
            for (int i = 0; i < options.Converters.Count; i++)
            {
                JsonConverter converter = options.Converters[i];
                // The null-conditional call and the comparison with true let a null entry be
                // skipped. converter?.CanConvert yields a null bool?, and null == true is false,
                // so the loop moves on instead of throwing NullReferenceException.
                if (converter?.CanConvert(type) == true)
                {
                    // validateCanConvert is false because CanConvert has just returned true for
                    // the same type, so asking again would only repeat the work.
                    return ExpandConverter(type, converter, options, validateCanConvert: false);
                }
            }

            // Reached when no converter in the list takes the type, including when
            // options.Converters is empty.
            return null;
        }

        /// <summary>
        /// Turns a converter that handles the type into one usable directly. A plain converter
        /// comes back unchanged, and a factory is replaced by the converter it creates.
        /// </summary>
        private static JsonConverter ExpandConverter(Type type, JsonConverter converter, JsonSerializerOptions options, bool validateCanConvert = true)
        {
            // This check runs only when validateCanConvert is true, its default. The message names
            // both the converter's runtime type and the requested type.
            if (validateCanConvert && !converter.CanConvert(type))
            {
                throw new InvalidOperationException(string.Format("The converter '{0}' is not compatible with the type '{1}'.", converter.GetType(), type));
            }

            // A factory does not convert values itself; it is asked to create the converter for
            // this exact type and these options.
            if (converter is JsonConverterFactory factory)
            {
                converter = factory.CreateConverter(type, options);
                // Factories may not chain: a factory that returns null or another factory causes
                // an InvalidOperationException, so the converter returned below is never a
                // factory.
                if (converter is null || converter is JsonConverterFactory)
                {
                    throw new InvalidOperationException(string.Format("The converter '{0}' cannot return null or a JsonConverterFactory instance.", factory.GetType()));
                }
            }

            return converter;
        }

        /// <summary>
        /// Same pattern as the other three Create_ methods: a converter for the type in
        /// options.Converters wins, otherwise the library's own converter is used. For example,
        /// with no converters registered, true is written and read as the JSON literal true by
        /// JsonMetadataServices.BooleanConverter.
        /// </summary>
        private JsonTypeInfo<bool> Create_Boolean(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<bool>(options, out JsonTypeInfo<bool> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<bool>(options, JsonMetadataServices.BooleanConverter);
            }

            // Set on both paths, so the metadata records this context as the resolver that
            // produced it, whichever converter it wraps.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// The default DateTime converter reads and writes ISO 8601 text, such as the notarization
        /// log's uploadDate.
        /// </summary>
        private JsonTypeInfo<DateTime> Create_DateTime(JsonSerializerOptions options)
        {
            // A DateTime converter in options.Converters overrides the built-in one and changes
            // how the DateTime values resolved here are written and read.
            if (!TryGetTypeInfoForRuntimeCustomConverter<DateTime>(options, out JsonTypeInfo<DateTime> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<DateTime>(options, JsonMetadataServices.DateTimeConverter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private JsonTypeInfo<int> Create_Int32(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<int>(options, out JsonTypeInfo<int> jsonTypeInfo))
            {
                // The built-in Int32Converter writes an int such as 42 as the JSON number 42.
                // Whether quoted input like "42" is read depends on the NumberHandling set on the
                // options.
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<int>(options, JsonMetadataServices.Int32Converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private JsonTypeInfo<string> Create_String(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<string>(options, out JsonTypeInfo<string> jsonTypeInfo))
            {
                // With no converter registered, the built-in StringConverter writes a string as
                // escaped JSON text and reads a JSON null back as a null string.
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<string>(options, JsonMetadataServices.StringConverter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Each of these fields holds one JSON property name, encoded and escaped once when the
        /// class is initialized, so a writer can emit it without encoding the text again. The text
        /// passed to Encode is the exact key, with its casing and punctuation kept.
        /// </summary>
        private static readonly JsonEncodedText PropName_RelativeFilePathToProject = JsonEncodedText.Encode("RelativeFilePathToProject");
        private static readonly JsonEncodedText PropName_AppFolder = JsonEncodedText.Encode("AppFolder");
        private static readonly JsonEncodedText PropName_SubPathInAppFile = JsonEncodedText.Encode("SubPathInAppFile");
        private static readonly JsonEncodedText PropName_CodeSignFileOnCopy = JsonEncodedText.Encode("CodeSignFileOnCopy");
        private static readonly JsonEncodedText PropName_Name = JsonEncodedText.Encode("Name");
        private static readonly JsonEncodedText PropName_Description = JsonEncodedText.Encode("Description");
        private static readonly JsonEncodedText PropName_Flag = JsonEncodedText.Encode("Flag");
        private static readonly JsonEncodedText PropName_InputEnumNumber = JsonEncodedText.Encode("InputEnumNumber");
        private static readonly JsonEncodedText PropName_Value = JsonEncodedText.Encode("Value");
        private static readonly JsonEncodedText PropName_FilePath = JsonEncodedText.Encode("FilePath");
        private static readonly JsonEncodedText PropName_IsSubproject = JsonEncodedText.Encode("IsSubproject");
        private static readonly JsonEncodedText PropName_Subprojects = JsonEncodedText.Encode("Subprojects");
        private static readonly JsonEncodedText PropName_UUID = JsonEncodedText.Encode("UUID");
        private static readonly JsonEncodedText PropName_Type = JsonEncodedText.Encode("Type");
        private static readonly JsonEncodedText PropName_Key = JsonEncodedText.Encode("Key");
        /// <summary>
        /// Key and key are separate fields because their encoded text differs by case and each is
        /// written exactly as encoded. The same holds for UUID and uuid, Type and type, Name and
        /// name, and Description and description.
        /// </summary>
        private static readonly JsonEncodedText PropName_key = JsonEncodedText.Encode("key");
        private static readonly JsonEncodedText PropName_uuid = JsonEncodedText.Encode("uuid");
        private static readonly JsonEncodedText PropName_type = JsonEncodedText.Encode("type");
        /// <summary>
        /// Keys with underscores, such as created_at, are stored exactly as written; nothing here
        /// converts them to or from PascalCase.
        /// </summary>
        private static readonly JsonEncodedText PropName_created_at = JsonEncodedText.Encode("created_at");
        private static readonly JsonEncodedText PropName_updated_at = JsonEncodedText.Encode("updated_at");
        private static readonly JsonEncodedText PropName_expiration_date = JsonEncodedText.Encode("expiration_date");
        private static readonly JsonEncodedText PropName_total_seats = JsonEncodedText.Encode("total_seats");
        private static readonly JsonEncodedText PropName_seats_remaining = JsonEncodedText.Encode("seats_remaining");
        private static readonly JsonEncodedText PropName_check_again = JsonEncodedText.Encode("check_again");
        private static readonly JsonEncodedText PropName_license = JsonEncodedText.Encode("license");
        private static readonly JsonEncodedText PropName_signature = JsonEncodedText.Encode("signature");
        private static readonly JsonEncodedText PropName_message = JsonEncodedText.Encode("message");
        private static readonly JsonEncodedText PropName_path = JsonEncodedText.Encode("path");
        private static readonly JsonEncodedText PropName_severity = JsonEncodedText.Encode("severity");
        private static readonly JsonEncodedText PropName_archiveFileName = JsonEncodedText.Encode("archiveFileName");
        private static readonly JsonEncodedText PropName_issues = JsonEncodedText.Encode("issues");
        private static readonly JsonEncodedText PropName_jobId = JsonEncodedText.Encode("jobId");
        private static readonly JsonEncodedText PropName_logFormatVersion = JsonEncodedText.Encode("logFormatVersion");
        private static readonly JsonEncodedText PropName_status = JsonEncodedText.Encode("status");
        private static readonly JsonEncodedText PropName_statusSummary = JsonEncodedText.Encode("statusSummary");
        private static readonly JsonEncodedText PropName_uploadDate = JsonEncodedText.Encode("uploadDate");
        private static readonly JsonEncodedText PropName_Configuration = JsonEncodedText.Encode("Configuration");
        private static readonly JsonEncodedText PropName_Framework = JsonEncodedText.Encode("Framework");
        private static readonly JsonEncodedText PropName_OtherFrameworkOption = JsonEncodedText.Encode("OtherFrameworkOption");
        private static readonly JsonEncodedText PropName_FrameworkDisplayName = JsonEncodedText.Encode("FrameworkDisplayName");
        private static readonly JsonEncodedText PropName_Runtime = JsonEncodedText.Encode("Runtime");
        private static readonly JsonEncodedText PropName_RuntimeDisplayName = JsonEncodedText.Encode("RuntimeDisplayName");
        private static readonly JsonEncodedText PropName_OtherRuntimeOption = JsonEncodedText.Encode("OtherRuntimeOption");
        private static readonly JsonEncodedText PropName_UsesDefaultOutputDirectory = JsonEncodedText.Encode("UsesDefaultOutputDirectory");
        private static readonly JsonEncodedText PropName_OutputDirectory = JsonEncodedText.Encode("OutputDirectory");
        private static readonly JsonEncodedText PropName_BuildOptions = JsonEncodedText.Encode("BuildOptions");
        private static readonly JsonEncodedText PropName_MSBuildOptions = JsonEncodedText.Encode("MSBuildOptions");
        private static readonly JsonEncodedText PropName_UseDotnetMSBuild = JsonEncodedText.Encode("UseDotnetMSBuild");
        private static readonly JsonEncodedText PropName_CleanOptions = JsonEncodedText.Encode("CleanOptions");
        private static readonly JsonEncodedText PropName_OutputName = JsonEncodedText.Encode("OutputName");
        private static readonly JsonEncodedText PropName_OutputFolder = JsonEncodedText.Encode("OutputFolder");
        private static readonly JsonEncodedText PropName_ExecutableName = JsonEncodedText.Encode("ExecutableName");
        private static readonly JsonEncodedText PropName_BundleName = JsonEncodedText.Encode("BundleName");
        private static readonly JsonEncodedText PropName_BundleDisplayName = JsonEncodedText.Encode("BundleDisplayName");
        private static readonly JsonEncodedText PropName_BundleIconPath = JsonEncodedText.Encode("BundleIconPath");
        private static readonly JsonEncodedText PropName_BundleIdentifier = JsonEncodedText.Encode("BundleIdentifier");
        private static readonly JsonEncodedText PropName_BundleVersion = JsonEncodedText.Encode("BundleVersion");
        private static readonly JsonEncodedText PropName_BundleShortVersionString = JsonEncodedText.Encode("BundleShortVersionString");
        private static readonly JsonEncodedText PropName_IsHighResolutionCapable = JsonEncodedText.Encode("IsHighResolutionCapable");
        private static readonly JsonEncodedText PropName_OtherBundleValues = JsonEncodedText.Encode("OtherBundleValues");
        private static readonly JsonEncodedText PropName_FilesToCopyIntoAppBundle = JsonEncodedText.Encode("FilesToCopyIntoAppBundle");
        private static readonly JsonEncodedText PropName_CodeSignSoftware = JsonEncodedText.Encode("CodeSignSoftware");
        private static readonly JsonEncodedText PropName_CodeSigningIdentity = JsonEncodedText.Encode("CodeSigningIdentity");
        private static readonly JsonEncodedText PropName_NotarizeSoftware = JsonEncodedText.Encode("NotarizeSoftware");
        private static readonly JsonEncodedText PropName_NotarizeUsername = JsonEncodedText.Encode("NotarizeUsername");
        private static readonly JsonEncodedText PropName_NotarizePassword = JsonEncodedText.Encode("NotarizePassword");
        private static readonly JsonEncodedText PropName_NotarizeAscProvider = JsonEncodedText.Encode("NotarizeAscProvider");
        private static readonly JsonEncodedText PropName_EntitlementOptions = JsonEncodedText.Encode("EntitlementOptions");
        private static readonly JsonEncodedText PropName_SelectedAppContainerTypeIndex = JsonEncodedText.Encode("SelectedAppContainerTypeIndex");
        private static readonly JsonEncodedText PropName_CustomDMGOutputOption = JsonEncodedText.Encode("CustomDMGOutputOption");
        private static readonly JsonEncodedText PropName_NotarizationKeychainProfileName = JsonEncodedText.Encode("NotarizationKeychainProfileName");
        private static readonly JsonEncodedText PropName_NotarizationUseNotaryTool = JsonEncodedText.Encode("NotarizationUseNotaryTool");
        private static readonly JsonEncodedText PropName_ExtensionsToMoveIntoFrameworksFolder = JsonEncodedText.Encode("ExtensionsToMoveIntoFrameworksFolder");
        private static readonly JsonEncodedText PropName_ExtensionsToMoveIntoResourcesFolder = JsonEncodedText.Encode("ExtensionsToMoveIntoResourcesFolder");
        private static readonly JsonEncodedText PropName_PublishOptions = JsonEncodedText.Encode("PublishOptions");
        private static readonly JsonEncodedText PropName_RestoreOptions = JsonEncodedText.Encode("RestoreOptions");
        private static readonly JsonEncodedText PropName_RunOptions = JsonEncodedText.Encode("RunOptions");
        private static readonly JsonEncodedText PropName_ApplicationArguments = JsonEncodedText.Encode("ApplicationArguments");
        private static readonly JsonEncodedText PropName_feedback = JsonEncodedText.Encode("feedback");
        private static readonly JsonEncodedText PropName_app_version = JsonEncodedText.Encode("app_version");
        private static readonly JsonEncodedText PropName_operating_system = JsonEncodedText.Encode("operating_system");
        private static readonly JsonEncodedText PropName_email = JsonEncodedText.Encode("email");
        private static readonly JsonEncodedText PropName_name = JsonEncodedText.Encode("name");
        private static readonly JsonEncodedText PropName_code = JsonEncodedText.Encode("code");
        private static readonly JsonEncodedText PropName_num_tmp_licenses = JsonEncodedText.Encode("num_tmp_licenses");
        /// <summary>
        /// Keys containing a hyphen, like package-id, are encoded the same way. The Encode argument
        /// is the key, not the field's name.
        /// </summary>
        private static readonly JsonEncodedText EncodedPropName_7061636B6167652D6964 = JsonEncodedText.Encode("package-id");
        private static readonly JsonEncodedText PropName_description = JsonEncodedText.Encode("description");
        private static readonly JsonEncodedText EncodedPropName_7061636B6167652D6C696E6B = JsonEncodedText.Encode("package-link");
        private static readonly JsonEncodedText PropName_author = JsonEncodedText.Encode("author");
        private static readonly JsonEncodedText PropName_url = JsonEncodedText.Encode("url");
        private static readonly JsonEncodedText EncodedPropName_617574686F722D6C696E6B = JsonEncodedText.Encode("author-link");
        private static readonly JsonEncodedText EncodedPropName_70726F6A6563742D73697465 = JsonEncodedText.Encode("project-site");
        private static readonly JsonEncodedText EncodedPropName_70726F6A6563742D736974652D6C696E6B = JsonEncodedText.Encode("project-site-link");
        private static readonly JsonEncodedText PropName_IsInstalled = JsonEncodedText.Encode("IsInstalled");
        private static readonly JsonEncodedText PropName_InstallUninstallLabel = JsonEncodedText.Encode("InstallUninstallLabel");
        private static readonly JsonEncodedText PropName_HardcodedOutputText = JsonEncodedText.Encode("HardcodedOutputText");
        private static readonly JsonEncodedText PropName_StandardOptionType = JsonEncodedText.Encode("StandardOptionType");
        private static readonly JsonEncodedText PropName_SelectedValue = JsonEncodedText.Encode("SelectedValue");
        private static readonly JsonEncodedText PropName_Values = JsonEncodedText.Encode("Values");
        private static readonly JsonEncodedText PropName_RemoveFileChoice = JsonEncodedText.Encode("RemoveFileChoice");
        private static readonly JsonEncodedText PropName_command = JsonEncodedText.Encode("command");
    }
}
