/*
 * Models a dotnet option that takes one file or folder path. It keeps the chosen value, a default
 * to compare against, a watermark, extension filters and a folder-or-file mode whose button text
 * comes from ActionTitle. GetCLIOutput prints the path only when the user has changed it from the
 * default.
 */
using TelleBex.Enums;
using TelleBex.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelleBex.Models.TemplateOptions;

/// <summary>
/// Represents an option to Dotnet that requires a single file.
/// </summary>
[Dahomey.Json.Attributes.JsonDiscriminator(JsonDiscriminators.DotnetTemplateOptionSingleFile)]
internal class DotnetTemplateOptionSingleFile : DotnetTemplateOption
{
    public DotnetTemplateOptionSingleFile()
    {
        // DefaultValue and Value both start empty, so a new option prints nothing until a path is
        // set.
        DefaultValue = string.Empty;
        Value = string.Empty;
        Watermark = string.Empty;
    }

    public DotnetTemplateOptionSingleFile(string name)
        : base(name)
    {
        DefaultValue = string.Empty;
        Value = string.Empty;
        Watermark = string.Empty;
    }

    private string _defaultValue;
    [System.Text.Json.Serialization.JsonIgnore]
    public string DefaultValue
    {
        get => _defaultValue;
        set
        {
            _defaultValue = value;
            NotifyPropertyChanged(nameof(DefaultValue));
        }
    }

    private string _value;
    public string Value
    {
        get => _value;
        set
        {
            _value = value;
            NotifyPropertyChanged(nameof(Value));
            // HasValue is derived from Value, so it is announced here as well to keep bound views
            // current.
            NotifyPropertyChanged(nameof(HasValue));
        }
    }

    /// <summary>
    /// Returns true if the Value is not null or whitespace.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public bool HasValue
    {
        get => (string.IsNullOrWhiteSpace(Value) == false);
    }

    private string _watermark;
    [System.Text.Json.Serialization.JsonIgnore]
    public string Watermark
    {
        get => _watermark;
        set
        {
            _watermark = value;
            NotifyPropertyChanged(nameof(Watermark));
        }
    }

    private bool _isFolderSelection;
    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsFolderSelection
    {
        get => _isFolderSelection;
        set
        {
            _isFolderSelection = value;
            NotifyPropertyChanged(nameof(IsFolderSelection));
        }
    }

    [System.Text.Json.Serialization.JsonIgnore]
    public string ActionTitle
    {
        // Reads the backing field directly: true gives "Choose Folder", false gives "Choose File".
        get => _isFolderSelection ? "Choose Folder" : "Choose File";
    }

    private List<FileExtensionWithName> _allowedExtensions;
    /// <summary>
    /// When blank, no file extension filtering happens and any file can be used.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public List<FileExtensionWithName> AllowedExtensions
    {
        get => _allowedExtensions;
        set
        {
            _allowedExtensions = value;
            NotifyPropertyChanged(nameof(AllowedExtensions));
        }
    }

    public override string GetCLIOutput(bool useMSBuildFormat = false)
    {
        // All three conditions must hold: a flag exists, the value differs from the default
        // (ordinal string comparison), and the value isn't blank. A value equal to the default
        // prints nothing.
        if (this.Flags.Count > 0 && this.Value != this.DefaultValue && string.IsNullOrWhiteSpace(this.Value) == false)
        {
            if (useMSBuildFormat)
            {
                // The path isn't quoted here; when no MSBuildPropertyName is set, the base helper
                // returns an empty string.
                return GetMSBuildOutput(this.Value);
            }

            // With Flags ["-o", "--output"] and Value "bin/out", the result is " --output
            // \"bin/out\"".
            return $" {this.Flags.Last()} \"{this.Value}\"";
        }

        return string.Empty;
    }
}
