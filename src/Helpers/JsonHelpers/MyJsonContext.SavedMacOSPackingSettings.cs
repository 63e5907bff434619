#pragma warning disable CS8765 // Nullability of type of parameter doesn't match overridden member (possibly because of nullability attributes).

#pragma warning disable CS0618 // Suppress warnings about obsolete properties.
#pragma warning disable IL2026
#pragma warning disable IL3050

using System;
using System.Buffers;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace TelleBex.Helpers.JsonHelpers
{
    internal partial class MyJsonContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds a fresh array each time it is called. It reads nothing but the options argument,
        /// and every choice the entries leave null is settled by those options. The array order is
        /// the order the properties appear in the type's metadata, and with default options that is
        /// also the order they are written. For example, OutputName is emitted first and UUID last.
        /// </summary>
        private static JsonPropertyInfo[] SavedMacOSPackingSettingsPropInit(JsonSerializerOptions options)
        {
            // The length must match the highest index assigned below plus one. Adding a property
            // without raising it throws IndexOutOfRangeException, and raising it without filling
            // the new slot leaves a null entry in the returned array.
            var properties = new JsonPropertyInfo[26];
            // Because both Converter and JsonPropertyName are null, the string converter and the
            // written name come from the options. For example, with a camel-case naming policy the
            // key is "outputName", and with no policy it stays "OutputName". The getter and setter
            // cast the boxed object, so passing any other type throws InvalidCastException. The
            // value! on the setter affects only compile-time nullability analysis; a JSON null
            // still reaches the property unchanged.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).OutputName,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).OutputName = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "OutputName",
                JsonPropertyName = null
            });
            // Same shape as the entry above, bound to OutputFolder. If the key is absent when
            // reading, the setter is never called, so the property keeps whatever value the object
            // was constructed with.
            properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).OutputFolder,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).OutputFolder = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "OutputFolder",
                JsonPropertyName = null
            });
            // String entry for ExecutableName. It has no JsonInclude and no extension-data role,
            // so it takes part in reading and writing only as an ordinary public property.
            properties[2] = JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).ExecutableName,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).ExecutableName = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ExecutableName",
                JsonPropertyName = null
            });
            // String entry for BundleName. Its key is matched on read using the name that
            // PropertyName and the options' naming policy produce, and case sensitivity follows
            // the options' case-insensitive setting.
            properties[3] = JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).BundleName,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).BundleName = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BundleName",
                JsonPropertyName = null
            });
            // String entry for BundleDisplayName. Its IgnoreCondition is null, so whether a null
            // value is written or skipped depends only on the options' default ignore condition.
            properties[4] = JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).BundleDisplayName,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).BundleDisplayName = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BundleDisplayName",
                JsonPropertyName = null
            });
            // String entry for BundleIconPath. The stored text is round-tripped as is: this
            // metadata neither validates the path nor resolves it against any folder.
            properties[5] = JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).BundleIconPath,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).BundleIconPath = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BundleIconPath",
                JsonPropertyName = null
            });
            // String entry for BundleIdentifier. The getter is a static lambda, so it captures
            // nothing and the same delegate serves every options instance.
            properties[6] = JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).BundleIdentifier,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).BundleIdentifier = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BundleIdentifier",
                JsonPropertyName = null
            });
            // String entry for BundleVersion. The value is kept as JSON text, not as a number, so
            // a version such as "1.2.3" survives the round trip exactly as entered.
            properties[7] = JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).BundleVersion,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).BundleVersion = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BundleVersion",
                JsonPropertyName = null
            });
            // String entry for BundleShortVersionString. It is stored separately from
            // BundleVersion, and neither entry reads or adjusts the other.
            properties[8] = JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).BundleShortVersionString,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).BundleShortVersionString = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BundleShortVersionString",
                JsonPropertyName = null
            });
            // First entry of type bool, bound to IsHighResolutionCapable. The default converter
            // accepts only the JSON literals true and false, so a quoted "true" in the file makes
            // deserialization throw JsonException. The value! on the setter does nothing for a
            // value type.
            properties[9] = JsonMetadataServices.CreatePropertyInfo<bool>(options, new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).IsHighResolutionCapable,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).IsHighResolutionCapable = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsHighResolutionCapable",
                JsonPropertyName = null
            });
            // The list type is spelled out in full in both generic arguments, and the two must
            // agree or the call does not compile. The converter for List<InfoPlistKeyValuePair> is
            // obtained from the options, so the element type needs metadata that those options can
            // resolve.
            properties[10] = JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::TelleBex.Models.InfoPlistKeyValuePair>>(options, new JsonPropertyInfoValues<global::System.Collections.Generic.List<global::TelleBex.Models.InfoPlistKeyValuePair>>
            {
                // The getter carries a null-forgiving operator as well. It changes no runtime
                // behavior: a null list is written as JSON null, unless the options' ignore
                // settings skip it. When reading, a JSON array produces a new list that the setter
                // assigns in place of the existing one.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).OtherBundleValues!,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).OtherBundleValues = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "OtherBundleValues",
                JsonPropertyName = null
            });
            // List entry for FilesToCopyIntoAppBundle, whose elements are AdditionalMacAppFile. As
            // with the previous list, element metadata is resolved through the same options, so
            // adding fields to that element type needs no change here.
            properties[11] = JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::TelleBex.Models.AdditionalMacAppFile>>(options, new JsonPropertyInfoValues<global::System.Collections.Generic.List<global::TelleBex.Models.AdditionalMacAppFile>>
            {
                // The flags repeat the other entries. This property is public, non-virtual and not
                // a field, so the serializer reaches it through these delegates only.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).FilesToCopyIntoAppBundle!,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).FilesToCopyIntoAppBundle = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FilesToCopyIntoAppBundle",
                JsonPropertyName = null
            });
            // Bool entry for CodeSignSoftware. Any dependency between this flag and
            // CodeSigningIdentity lives outside this metadata, since each entry is read and
            // written on its own.
            properties[12] = JsonMetadataServices.CreatePropertyInfo<bool>(options, new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).CodeSignSoftware,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).CodeSignSoftware = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CodeSignSoftware",
                JsonPropertyName = null
            });
            // String entry for CodeSigningIdentity. It is written even when CodeSignSoftware is
            // false, because nothing here makes one property conditional on another.
            properties[13] = JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).CodeSigningIdentity,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).CodeSigningIdentity = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CodeSigningIdentity",
                JsonPropertyName = null
            });
            // Bool entry for NotarizeSoftware. When the key is missing from the saved JSON, the
            // object keeps its constructed default, which is usually false for a bool that is not
            // initialized.
            properties[14] = JsonMetadataServices.CreatePropertyInfo<bool>(options, new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).NotarizeSoftware,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).NotarizeSoftware = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "NotarizeSoftware",
                JsonPropertyName = null
            });
            // String entry for NotarizeUsername. It is serialized with the same default string
            // handling as every other text property in this array.
            properties[15] = JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).NotarizeUsername,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).NotarizeUsername = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "NotarizeUsername",
                JsonPropertyName = null
            });
            // String entry for NotarizePassword. Like the other strings, the value passes through
            // the string converter resolved from the options and is written as whatever text the
            // property holds.
            properties[16] = JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).NotarizePassword,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).NotarizePassword = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "NotarizePassword",
                JsonPropertyName = null
            });
            // String entry for NotarizeAscProvider. Its null converter and null number handling
            // mean only the options shape how it is read and written.
            properties[17] = JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).NotarizeAscProvider,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).NotarizeAscProvider = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "NotarizeAscProvider",
                JsonPropertyName = null
            });
            // List entry for EntitlementOptions, whose elements are CheckboxInput. Unlike the two
            // lists above, its getter has no null-forgiving operator, but the serializer treats
            // null the same way either way.
            properties[18] = JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::TelleBex.Models.CheckboxInput>>(options, new JsonPropertyInfoValues<global::System.Collections.Generic.List<global::TelleBex.Models.CheckboxInput>>
            {
                // Same flags as the other lists. A JSON null for this key makes the setter store
                // null, because value! does not turn null into an empty list.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).EntitlementOptions,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).EntitlementOptions = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "EntitlementOptions",
                JsonPropertyName = null
            });
            // Only int entry, bound to SelectedAppContainerTypeIndex. NumberHandling is null, so
            // under default options only a bare JSON number is accepted: 2 reads, but "2" throws
            // unless the options allow reading numbers from strings. No range check is applied, so
            // -1 or 99 round-trips unchanged.
            properties[19] = JsonMetadataServices.CreatePropertyInfo<int>(options, new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).SelectedAppContainerTypeIndex,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).SelectedAppContainerTypeIndex = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SelectedAppContainerTypeIndex",
                JsonPropertyName = null
            });
            // String entry for CustomDMGOutputOption. It is kept as free text, and nothing here
            // ties it to the index property above.
            properties[20] = JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).CustomDMGOutputOption,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).CustomDMGOutputOption = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CustomDMGOutputOption",
                JsonPropertyName = null
            });
            // String entry for NotarizationKeychainProfileName. It is serialized separately from
            // the username and password entries, and this metadata lets them all hold values at
            // once.
            properties[21] = JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).NotarizationKeychainProfileName,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).NotarizationKeychainProfileName = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "NotarizationKeychainProfileName",
                JsonPropertyName = null
            });
            // Bool entry for NotarizationUseNotaryTool, read and written with the same strict
            // true/false literal rule as the other bools.
            properties[22] = JsonMetadataServices.CreatePropertyInfo<bool>(options, new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).NotarizationUseNotaryTool,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).NotarizationUseNotaryTool = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "NotarizationUseNotaryTool",
                JsonPropertyName = null
            });
            // String entry for ExtensionsToMoveIntoFrameworksFolder. The whole list of extensions
            // is a single string, and any splitting or parsing of it happens elsewhere, not in
            // this metadata.
            properties[23] = JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).ExtensionsToMoveIntoFrameworksFolder,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).ExtensionsToMoveIntoFrameworksFolder = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ExtensionsToMoveIntoFrameworksFolder",
                JsonPropertyName = null
            });
            // String entry for ExtensionsToMoveIntoResourcesFolder, stored independently of the
            // frameworks entry above, even if the two strings name the same extension.
            properties[24] = JsonMetadataServices.CreatePropertyInfo<string>(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).ExtensionsToMoveIntoResourcesFolder,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).ExtensionsToMoveIntoResourcesFolder = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ExtensionsToMoveIntoResourcesFolder",
                JsonPropertyName = null
            });
            // Last entry, index 25, of type Guid, bound to UUID. The default Guid converter writes
            // a JSON string, and a malformed string makes reading throw JsonException.
            properties[25] = JsonMetadataServices.CreatePropertyInfo<global::System.Guid>(options, new JsonPropertyInfoValues<global::System.Guid>
            {
                // The value! on this setter has no runtime effect because Guid is a value type. If
                // the key is missing, the object keeps its constructed UUID.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings),
                Converter = null,
                Getter = static obj => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).UUID,
                Setter = static (obj, value) => ((global::TelleBex.Models.SavedSettings.SavedMacOSPackingSettings)obj).UUID = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UUID",
                JsonPropertyName = null
            });
            // Returns the completed array to the caller. No entry here is cached, so each call
            // hands back new JsonPropertyInfo objects tied to the options that were passed in.
            return properties;
        }
    }
}
#pragma warning restore CS8765 // Nullability of type of parameter doesn't match overridden member (possibly because of nullability attributes).

#pragma warning restore CS0618 // Suppress warnings about obsolete properties.
#pragma warning restore IL2026
#pragma warning restore IL3050
