/*
 * Describes four record types to System.Text.Json: a license record, the file that wraps it with a
 * signature, a notarization issue, and a notarization log that holds a list of issues. For each
 * type there is a lazily cached public type-info property, a Create_ method that builds object
 * metadata from a property-init method, and a serialize handler that writes JSON directly.
 * Deserialization goes through the property metadata. The serialize handlers call each other for
 * nested values, so each handler and its property-init method must list the same properties under
 * the same JSON names.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using TelleBex.Models;
namespace TelleBex.Helpers.JsonHelpers
{
    internal partial class MyJsonContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds one JsonPropertyInfo per LicenseData property and maps each CLR name to a
        /// snake_case JSON name, so the JSON field "created_at" fills CreatedAtString. This runs
        /// only when the metadata initializer lambda in Create_LicenseData is invoked, and it uses
        /// the options passed to that method.
        /// </summary>
        private static JsonPropertyInfo[] LicenseDataPropInit(JsonSerializerOptions options)
        {
            // The length of 9 must equal the number of slots filled below. A smaller array throws
            // IndexOutOfRangeException, and a larger one leaves null entries in the returned
            // metadata.
            JsonPropertyInfo[] array = new JsonPropertyInfo[9];
            // Every entry leaves Converter, IgnoreCondition and NumberHandling null, so the
            // converter for the property type and the ignore and number rules are taken from the
            // options rather than fixed per property.
            JsonPropertyInfoValues<string> info = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(LicenseData),
                Converter = null,
                Getter = (object obj) => ((LicenseData)obj).Key,
                Setter = delegate (object obj, string value)
                {
                    ((LicenseData)obj).Key = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Key",
                JsonPropertyName = "key"
            };
            // Each CreatePropertyInfo call binds the descriptor to the options passed in. The
            // Getter and Setter cast the object to LicenseData, so an instance of any other type
            // fails with an InvalidCastException.
            array[0] = JsonMetadataServices.CreatePropertyInfo(options, info);
            JsonPropertyInfoValues<string> info2 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(LicenseData),
                Converter = null,
                Getter = (object obj) => ((LicenseData)obj).Uuid,
                Setter = delegate (object obj, string value)
                {
                    ((LicenseData)obj).Uuid = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Uuid",
                JsonPropertyName = "uuid"
            };
            array[1] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            JsonPropertyInfoValues<string> info3 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(LicenseData),
                Converter = null,
                Getter = (object obj) => ((LicenseData)obj).Type,
                Setter = delegate (object obj, string value)
                {
                    ((LicenseData)obj).Type = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Type",
                JsonPropertyName = "type"
            };
            array[2] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            // The timestamps are kept as plain strings. The text in "created_at" is stored
            // unparsed and written back exactly as it is, so an invalid date is not rejected here.
            JsonPropertyInfoValues<string> info4 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(LicenseData),
                Converter = null,
                Getter = (object obj) => ((LicenseData)obj).CreatedAtString,
                Setter = delegate (object obj, string value)
                {
                    ((LicenseData)obj).CreatedAtString = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "CreatedAtString",
                JsonPropertyName = "created_at"
            };
            array[3] = JsonMetadataServices.CreatePropertyInfo(options, info4);
            JsonPropertyInfoValues<string> info5 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(LicenseData),
                Converter = null,
                Getter = (object obj) => ((LicenseData)obj).UpdatedAtString,
                Setter = delegate (object obj, string value)
                {
                    ((LicenseData)obj).UpdatedAtString = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "UpdatedAtString",
                JsonPropertyName = "updated_at"
            };
            array[4] = JsonMetadataServices.CreatePropertyInfo(options, info5);
            JsonPropertyInfoValues<string> info6 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(LicenseData),
                Converter = null,
                Getter = (object obj) => ((LicenseData)obj).ExpirationDateString,
                Setter = delegate (object obj, string value)
                {
                    ((LicenseData)obj).ExpirationDateString = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "ExpirationDateString",
                JsonPropertyName = "expiration_date"
            };
            array[5] = JsonMetadataServices.CreatePropertyInfo(options, info6);
            // TotalSeats and SeatsRemaining are int entries. With no per-property NumberHandling,
            // a quoted value such as "5" is accepted when reading only if the options allow
            // reading numbers from strings; otherwise only a bare 5 is accepted.
            JsonPropertyInfoValues<int> info7 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(LicenseData),
                Converter = null,
                Getter = (object obj) => ((LicenseData)obj).TotalSeats,
                Setter = delegate (object obj, int value)
                {
                    ((LicenseData)obj).TotalSeats = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "TotalSeats",
                JsonPropertyName = "total_seats"
            };
            array[6] = JsonMetadataServices.CreatePropertyInfo(options, info7);
            JsonPropertyInfoValues<int> info8 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(LicenseData),
                Converter = null,
                Getter = (object obj) => ((LicenseData)obj).SeatsRemaining,
                Setter = delegate (object obj, int value)
                {
                    ((LicenseData)obj).SeatsRemaining = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "SeatsRemaining",
                JsonPropertyName = "seats_remaining"
            };
            array[7] = JsonMetadataServices.CreatePropertyInfo(options, info8);
            // The final string entry fills slot 8, the last index of the nine-element array.
            JsonPropertyInfoValues<string> info9 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(LicenseData),
                Converter = null,
                Getter = (object obj) => ((LicenseData)obj).CheckAgainString,
                Setter = delegate (object obj, string value)
                {
                    ((LicenseData)obj).CheckAgainString = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "CheckAgainString",
                JsonPropertyName = "check_again"
            };
            array[8] = JsonMetadataServices.CreatePropertyInfo(options, info9);
            // Slots 0 to 8 are in the same order as the writes in LicenseDataSerializeHandler, so
            // both paths emit the fields in the same sequence.
            return array;
        }

        /// <summary>
        /// Writes a LicenseData straight to the writer without consulting the property metadata.
        /// Runtime option settings such as ignore conditions, naming policies or custom converters
        /// therefore have no effect on this output.
        /// </summary>
        private void LicenseDataSerializeHandler(Utf8JsonWriter writer, LicenseData value)
        {
            // A null record becomes the JSON literal null rather than an empty object. This is
            // what LicenseFileSerializeHandler relies on when the license it holds is missing.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            // For example, Key "k", TotalSeats 5 and SeatsRemaining 2 produce {"key":"k", …
            // ,"total_seats":5,"seats_remaining":2,"check_again":…}, with every field present and
            // in this order.
            writer.WriteStartObject();
            // A null string is written by Utf8JsonWriter as a JSON null under its name, so null
            // properties still appear in the output instead of being omitted.
            writer.WriteString(PropName_key, value.Key);
            writer.WriteString(PropName_uuid, value.Uuid);
            writer.WriteString(PropName_type, value.Type);
            writer.WriteString(PropName_created_at, value.CreatedAtString);
            writer.WriteString(PropName_updated_at, value.UpdatedAtString);
            writer.WriteString(PropName_expiration_date, value.ExpirationDateString);
            // The seat counts are written as bare JSON numbers, never quoted, whatever number
            // handling the options request.
            writer.WriteNumber(PropName_total_seats, value.TotalSeats);
            writer.WriteNumber(PropName_seats_remaining, value.SeatsRemaining);
            writer.WriteString(PropName_check_again, value.CheckAgainString);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Type info for the license record nested in LicenseFile; it has no property of its own on
        /// the context and is reached through GetTypeInfo.
        /// </summary>
        private JsonTypeInfo<LicenseData> Create_LicenseData(JsonSerializerOptions options)
        {
            // When this call returns true, its out value is used as is, and the object metadata
            // and fast-path writer below are not built for LicenseData.
            if (!TryGetTypeInfoForRuntimeCustomConverter<LicenseData>(options, out var jsonTypeInfo))
            {
                // Creation uses only the parameterless constructor, because the parameterized
                // creator and constructor-parameter metadata are null. Reading therefore builds an
                // empty LicenseData and fills it through the property setters.
                JsonObjectInfoValues<TelleBex.Models.LicenseData> objectInfo = new JsonObjectInfoValues<TelleBex.Models.LicenseData>
                {
                    ObjectCreator = () => new TelleBex.Models.LicenseData(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = (JsonSerializerContext _) => LicenseDataPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = LicenseDataSerializeHandler
                };
                // The property initializer is a lambda, so LicenseDataPropInit runs when the
                // metadata is first needed rather than at this call. It captures the same options
                // object given to this method.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // A null NumberHandling on the type leaves number handling to the options.
                jsonTypeInfo.NumberHandling = default(JsonNumberHandling?);
            }
            // Records this context as the resolver that produced the metadata. This runs on both
            // branches, including when the type info came from the custom-converter check.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Holds the type info after the first read of LicenseFile, so later reads skip the options
        /// lookup.
        /// </summary>
        private JsonTypeInfo<LicenseFile> _LicenseFile;

        /// <summary>
        /// The first read asks the context's options for the LicenseFile type info and caches it in
        /// the field. There is no lock, so two threads reading at the same moment can each do the
        /// lookup, and the later assignment is the one that stays.
        /// </summary>
        public JsonTypeInfo<LicenseFile> LicenseFile =>
            _LicenseFile ?? (_LicenseFile = (JsonTypeInfo<TelleBex.Models.LicenseFile>)base.Options.GetTypeInfo(typeof(TelleBex.Models.LicenseFile)));

        /// <summary>
        /// Follows the same steps as Create_LicenseData. The nested License property resolves its
        /// own type info, LicenseData, through the options when its metadata is initialized.
        /// </summary>
        private JsonTypeInfo<LicenseFile> Create_LicenseFile(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<LicenseFile>(options, out var jsonTypeInfo))
            {
                JsonObjectInfoValues<TelleBex.Models.LicenseFile> objectInfo = new JsonObjectInfoValues<TelleBex.Models.LicenseFile>
                {
                    ObjectCreator = () => new TelleBex.Models.LicenseFile(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = (JsonSerializerContext _) => LicenseFilePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = LicenseFileSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = default(JsonNumberHandling?);
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Two entries, "license" and "signature". Their order matches LicenseFileSerializeHandler,
        /// which writes the license object before the signature string.
        /// </summary>
        private static JsonPropertyInfo[] LicenseFilePropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] array = new JsonPropertyInfo[2];
            // The License entry has type LicenseData and no converter of its own, so reading the
            // "license" object uses whatever type info the options resolve for LicenseData.
            JsonPropertyInfoValues<LicenseData> info = new JsonPropertyInfoValues<LicenseData>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(LicenseFile),
                Converter = null,
                Getter = (object obj) => ((LicenseFile)obj).License,
                Setter = delegate (object obj, LicenseData value)
                {
                    ((LicenseFile)obj).License = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "License",
                JsonPropertyName = "license"
            };
            array[0] = JsonMetadataServices.CreatePropertyInfo(options, info);
            // Signature is a plain string stored and written unchanged. Nothing in this code
            // checks it against the license content.
            JsonPropertyInfoValues<string> info2 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(LicenseFile),
                Converter = null,
                Getter = (object obj) => ((LicenseFile)obj).Signature,
                Setter = delegate (object obj, string value)
                {
                    ((LicenseFile)obj).Signature = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Signature",
                JsonPropertyName = "signature"
            };
            array[1] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            return array;
        }

        /// <summary>
        /// Produces {"license":{…},"signature":…} by calling LicenseDataSerializeHandler directly
        /// rather than going through the LicenseData type info.
        /// </summary>
        private void LicenseFileSerializeHandler(Utf8JsonWriter writer, LicenseFile value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            // The property name has to be written before the nested value. Utf8JsonWriter rejects
            // a value inside an object that has no name before it.
            writer.WritePropertyName(PropName_license);
            // A null License becomes "license":null, because the nested handler writes the null
            // literal itself.
            LicenseDataSerializeHandler(writer, value.License);
            writer.WriteString(PropName_signature, value.Signature);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Holds the NotarizationIssue type info after its first lookup, in the same way as
        /// _LicenseFile.
        /// </summary>
        private JsonTypeInfo<NotarizationIssue> _NotarizationIssue;

        /// <summary>
        /// Cached lookup of the NotarizationIssue type info through the options, with the same
        /// unlocked first-read behaviour as the LicenseFile property.
        /// </summary>
        public JsonTypeInfo<NotarizationIssue> NotarizationIssue =>
            _NotarizationIssue ?? (_NotarizationIssue = (JsonTypeInfo<NotarizationIssue>)base.Options.GetTypeInfo(typeof(TelleBex.Models.NotarizationIssue)));

        /// <summary>
        /// Builds NotarizationIssue metadata with a parameterless constructor and setter-based
        /// reading. The same type info is used for each element of the issues list in a
        /// notarization log.
        /// </summary>
        private JsonTypeInfo<NotarizationIssue> Create_NotarizationIssue(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<NotarizationIssue>(options, out var jsonTypeInfo))
            {
                JsonObjectInfoValues<TelleBex.Models.NotarizationIssue> objectInfo = new JsonObjectInfoValues<TelleBex.Models.NotarizationIssue>
                {
                    ObjectCreator = () => new TelleBex.Models.NotarizationIssue(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = (JsonSerializerContext _) => NotarizationIssuePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = NotarizationIssueSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = default(JsonNumberHandling?);
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Three string entries, "message", "path" and "severity", in the order that
        /// NotarizationIssueSerializeHandler writes them.
        /// </summary>
        private static JsonPropertyInfo[] NotarizationIssuePropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] array = new JsonPropertyInfo[3];
            JsonPropertyInfoValues<string> info = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(NotarizationIssue),
                Converter = null,
                Getter = (object obj) => ((NotarizationIssue)obj).Message,
                Setter = delegate (object obj, string value)
                {
                    ((NotarizationIssue)obj).Message = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Message",
                JsonPropertyName = "message"
            };
            array[0] = JsonMetadataServices.CreatePropertyInfo(options, info);
            JsonPropertyInfoValues<string> info2 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(NotarizationIssue),
                Converter = null,
                Getter = (object obj) => ((NotarizationIssue)obj).Path,
                Setter = delegate (object obj, string value)
                {
                    ((NotarizationIssue)obj).Path = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Path",
                JsonPropertyName = "path"
            };
            array[1] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            JsonPropertyInfoValues<string> info3 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(NotarizationIssue),
                Converter = null,
                Getter = (object obj) => ((NotarizationIssue)obj).Severity,
                Setter = delegate (object obj, string value)
                {
                    ((NotarizationIssue)obj).Severity = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Severity",
                JsonPropertyName = "severity"
            };
            array[2] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            return array;
        }

        /// <summary>
        /// Writes one issue as an object with three string fields.
        /// ListNotarizationIssueSerializeHandler calls it once per list element.
        /// </summary>
        private void NotarizationIssueSerializeHandler(Utf8JsonWriter writer, NotarizationIssue value)
        {
            // A null element in the issues list is written as null inside the array, so the array
            // keeps its length. For example, [issueA, null] becomes [{…},null].
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            // Severity is free text. Any string, or null, is written unchanged.
            writer.WriteString(PropName_message, value.Message);
            writer.WriteString(PropName_path, value.Path);
            writer.WriteString(PropName_severity, value.Severity);
            writer.WriteEndObject();
        }

        private JsonTypeInfo<NotarizationLogFileData> _NotarizationLogFileData;

        public JsonTypeInfo<NotarizationLogFileData> NotarizationLogFileData =>
            _NotarizationLogFileData ?? (_NotarizationLogFileData = (JsonTypeInfo<NotarizationLogFileData>)base.Options.GetTypeInfo(typeof(TelleBex.Models.NotarizationLogFileData)));

        /// <summary>
        /// Builds the NotarizationLogFileData metadata. Its Issues property resolves
        /// List&lt;NotarizationIssue&gt;, and through that the NotarizationIssue type info, when
        /// the property metadata is initialized.
        /// </summary>
        private JsonTypeInfo<NotarizationLogFileData> Create_NotarizationLogFileData(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<NotarizationLogFileData>(options, out var jsonTypeInfo))
            {
                JsonObjectInfoValues<TelleBex.Models.NotarizationLogFileData> objectInfo = new JsonObjectInfoValues<TelleBex.Models.NotarizationLogFileData>
                {
                    ObjectCreator = () => new TelleBex.Models.NotarizationLogFileData(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = (JsonSerializerContext _) => NotarizationLogFileDataPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = NotarizationLogFileDataSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = default(JsonNumberHandling?);
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Seven entries, one per property of NotarizationLogFileData, under the camelCase names of
        /// the notarization log; the array length must match the number of entries filled in below.
        /// </summary>
        private static JsonPropertyInfo[] NotarizationLogFileDataPropInit(JsonSerializerOptions options)
        {
            // Slots 0 to 6 follow the same order as the writes in
            // NotarizationLogFileDataSerializeHandler.
            JsonPropertyInfo[] array = new JsonPropertyInfo[7];
            JsonPropertyInfoValues<string> info = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(NotarizationLogFileData),
                Converter = null,
                Getter = (object obj) => ((NotarizationLogFileData)obj).ArchiveFileName,
                Setter = delegate (object obj, string value)
                {
                    ((NotarizationLogFileData)obj).ArchiveFileName = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "ArchiveFileName",
                JsonPropertyName = "archiveFileName"
            };
            array[0] = JsonMetadataServices.CreatePropertyInfo(options, info);
            // Issues is typed as List<NotarizationIssue>. When reading, a JSON null sets the
            // property to null, and an array is filled element by element through the
            // NotarizationIssue metadata.
            JsonPropertyInfoValues<List<NotarizationIssue>> info2 = new JsonPropertyInfoValues<List<NotarizationIssue>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(NotarizationLogFileData),
                Converter = null,
                Getter = (object obj) => ((NotarizationLogFileData)obj).Issues,
                Setter = delegate (object obj, List<NotarizationIssue> value)
                {
                    ((NotarizationLogFileData)obj).Issues = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Issues",
                JsonPropertyName = "issues"
            };
            array[1] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            JsonPropertyInfoValues<string> info3 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(NotarizationLogFileData),
                Converter = null,
                Getter = (object obj) => ((NotarizationLogFileData)obj).JobID,
                Setter = delegate (object obj, string value)
                {
                    ((NotarizationLogFileData)obj).JobID = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "JobID",
                JsonPropertyName = "jobId"
            };
            array[2] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            // LogFormatVersion is an int. With no per-property NumberHandling, a quoted version
            // such as "2" is read only if the options allow numbers from strings.
            JsonPropertyInfoValues<int> info4 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(NotarizationLogFileData),
                Converter = null,
                Getter = (object obj) => ((NotarizationLogFileData)obj).LogFormatVersion,
                Setter = delegate (object obj, int value)
                {
                    ((NotarizationLogFileData)obj).LogFormatVersion = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "LogFormatVersion",
                JsonPropertyName = "logFormatVersion"
            };
            array[3] = JsonMetadataServices.CreatePropertyInfo(options, info4);
            JsonPropertyInfoValues<string> info5 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(NotarizationLogFileData),
                Converter = null,
                Getter = (object obj) => ((NotarizationLogFileData)obj).Status,
                Setter = delegate (object obj, string value)
                {
                    ((NotarizationLogFileData)obj).Status = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "Status",
                JsonPropertyName = "status"
            };
            array[4] = JsonMetadataServices.CreatePropertyInfo(options, info5);
            JsonPropertyInfoValues<string> info6 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(NotarizationLogFileData),
                Converter = null,
                Getter = (object obj) => ((NotarizationLogFileData)obj).StatusSummary,
                Setter = delegate (object obj, string value)
                {
                    ((NotarizationLogFileData)obj).StatusSummary = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "StatusSummary",
                JsonPropertyName = "statusSummary"
            };
            array[5] = JsonMetadataServices.CreatePropertyInfo(options, info6);
            // UploadDate is a DateTime, unlike the string dates of LicenseData. Reading therefore
            // requires text the default DateTime converter can parse, and any other text throws a
            // JsonException.
            JsonPropertyInfoValues<DateTime> info7 = new JsonPropertyInfoValues<DateTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(NotarizationLogFileData),
                Converter = null,
                Getter = (object obj) => ((NotarizationLogFileData)obj).UploadDate,
                Setter = delegate (object obj, DateTime value)
                {
                    ((NotarizationLogFileData)obj).UploadDate = value;
                },
                IgnoreCondition = default(JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(JsonNumberHandling?),
                PropertyName = "UploadDate",
                JsonPropertyName = "uploadDate"
            };
            array[6] = JsonMetadataServices.CreatePropertyInfo(options, info7);
            return array;
        }

        /// <summary>
        /// Fast-path writer that must list the same properties, under the same JSON names, as
        /// NotarizationLogFileDataPropInit. The issues are written by calling the list handler
        /// directly, as LicenseFileSerializeHandler does for the nested license.
        /// </summary>
        private void NotarizationLogFileDataSerializeHandler(Utf8JsonWriter writer, NotarizationLogFileData value)
        {
            // A null log becomes the JSON literal null and nothing else is written.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            // Null strings such as a missing ArchiveFileName are written as JSON null, so every
            // field name always appears.
            writer.WriteString(PropName_archiveFileName, value.ArchiveFileName);
            // The "issues" name is written first, then the list handler writes either null or the
            // whole array as that property's value.
            writer.WritePropertyName(PropName_issues);
            ListNotarizationIssueSerializeHandler(writer, value.Issues);
            writer.WriteString(PropName_jobId, value.JobID);
            writer.WriteNumber(PropName_logFormatVersion, value.LogFormatVersion);
            writer.WriteString(PropName_status, value.Status);
            writer.WriteString(PropName_statusSummary, value.StatusSummary);
            // Utf8JsonWriter writes a DateTime as ISO 8601 text and adds the offset or "Z" only
            // when the DateTime kind carries one. An Unspecified kind therefore produces a time
            // with no zone.
            writer.WriteString(PropName_uploadDate, value.UploadDate);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Type info for the issues list of a notarization log, reached through GetTypeInfo; its
        /// elements use the NotarizationIssue type info.
        /// </summary>
        private JsonTypeInfo<List<NotarizationIssue>> Create_ListNotarizationIssue(JsonSerializerOptions options)
        {
            // When the custom-converter check returns true, its type info is used for the list,
            // and the collection info and fast-path writer below are not created.
            if (!TryGetTypeInfoForRuntimeCustomConverter<List<NotarizationIssue>>(options, out var jsonTypeInfo))
            {
                JsonCollectionInfoValues<List<TelleBex.Models.NotarizationIssue>> info = new JsonCollectionInfoValues<List<TelleBex.Models.NotarizationIssue>>
                {
                    ObjectCreator = () => new List<TelleBex.Models.NotarizationIssue>(),
                    SerializeHandler = ListNotarizationIssueSerializeHandler
                };
                // CreateListInfo builds the list metadata from the element type. Reading creates
                // an empty list through ObjectCreator and adds each parsed issue to it.
                jsonTypeInfo = JsonMetadataServices.CreateListInfo<List<TelleBex.Models.NotarizationIssue>, TelleBex.Models.NotarizationIssue>(options, info);
                jsonTypeInfo.NumberHandling = default(JsonNumberHandling?);
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// A null list is written as a JSON null; each issue goes through NotarizationIssueSerializeHandler.
        /// </summary>
        private void ListNotarizationIssueSerializeHandler(Utf8JsonWriter writer, List<NotarizationIssue> value)
        {
            // A null list becomes null instead of an empty array, so "issues":null and "issues":[]
            // stay distinct in the output.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            // An empty list writes just [] because the loop body never runs.
            writer.WriteStartArray();
            // The loop walks the list by index using Count. A list changed by another thread while
            // this runs can skip elements or throw an index error.
            for (int i = 0; i < value.Count; i++)
            {
                // Each element goes through the issue writer directly, including null elements,
                // which it writes as null.
                NotarizationIssueSerializeHandler(writer, value[i]);
            }
            writer.WriteEndArray();
        }
    }
}
