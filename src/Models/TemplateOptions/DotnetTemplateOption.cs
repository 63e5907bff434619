using TelleBex.Enums;
using TelleBex.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace TelleBex.Models.TemplateOptions;

/// <summary>
/// Various template options that modify the way Dotnet works.
/// </summary>
internal abstract class DotnetTemplateOption : ChangeNotifier
{
    /// <summary>
    /// _cachedName stays null, so Name is derived from Flags on first read.
    /// </summary>
    public DotnetTemplateOption()
    {
        Flags = new List<string>();
        Description = string.Empty;
        IsOptional = true;
        _cachedName = null;

        MSBuildPropertyName = string.Empty;
        MSBuildPropertyUsesNoParams = false;

        StandardOptionType = StandardDotnetOptions.None;
    }

    public DotnetTemplateOption(string name)
    {
        Flags = new List<string>();
        Description = string.Empty;
        IsOptional = true;

        // Save this value early, if there is one, so conversion to camel case from the option is skipped.
        if (string.IsNullOrWhiteSpace(name) == false)
        {
            // A blank name is not cached, so Name still falls back to being derived from Flags.
            _cachedName = name;
        }

        MSBuildPropertyName = string.Empty;
        MSBuildPropertyUsesNoParams = false;

        StandardOptionType = StandardDotnetOptions.None;
    }

    private List<string> _flags;
    [System.Text.Json.Serialization.JsonIgnore]
    public List<string> Flags
    {
        get => _flags;
        set
        {
            _flags = value;
            NotifyPropertyChanged(nameof(Flags));
        }
    }

    private string _msBuildPropertyName;
    /// <summary>
    /// If the option has an MSBuild command-line counterpart, enter its property name here.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public string MSBuildPropertyName
    {
        get => _msBuildPropertyName;
        set
        {
            _msBuildPropertyName = value;
            NotifyPropertyChanged(nameof(MSBuildPropertyName));
        }
    }

    private bool _msBuildPropertyUsesNoParams;
    /// <summary>
    /// Some options have no optional params, such as -nogo so the MSBuild is -p:{value}. Others have params, such as -p:Configuration={value}.
    /// When this is true, the output will not use the map key (Configuration in this example) and will not show the equal sign.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public bool MSBuildPropertyUsesNoParams
    {
        get => _msBuildPropertyUsesNoParams;
        set
        {
            _msBuildPropertyUsesNoParams = value;
            NotifyPropertyChanged(nameof(MSBuildPropertyUsesNoParams));
        }
    }

    private string _description;
    [System.Text.Json.Serialization.JsonIgnore]
    public string Description
    {
        get => _description;
        set
        {
            _description = value;
            NotifyPropertyChanged(nameof(Description));
        }
    }

    private bool _isOptional;
    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsOptional
    {
        get => _isOptional;
        set
        {
            _isOptional = value;
            NotifyPropertyChanged(nameof(IsOptional));
        }
    }

    private StandardDotnetOptions _standardOptionType;
    /// <summary>
    /// Can be used to identify the type of option that is being worked with for MSBuild export.
    /// Some options require handling put in place that cannot be easily handled via JSON (Framework, Runtime, etc...) so in those cases, having an ENUM helps to identify the value.
    /// </summary>
    public StandardDotnetOptions StandardOptionType
    {
        get => _standardOptionType;
        set
        {
            _standardOptionType = value;
            NotifyPropertyChanged(nameof(StandardOptionType));
        }
    }

    private string? _cachedName;
    /// <summary>
    /// This property dynamically returns the transformed name from the first value in the Flags list.
    /// </summary>
    public string Name
    {
        get
        {
            // Can cache since it never changes.
            if (_cachedName != null)
            {
                return _cachedName;
            }

            // With no flags the name caches as empty, and later flags do not change it.
            if (this.Flags.Count == 0)
            {
                _cachedName = string.Empty;
            }
            else
            {
                // Prefer the second flag when there is more than one.
                string nameToTransform = (this.Flags.Count == 1 ? this.Flags[0] : this.Flags[1]).Replace("--", string.Empty).Replace("-", " ");

                // A fixed en-US culture keeps title casing the same on every machine locale.
                TextInfo textInfo = new CultureInfo("en-US", false).TextInfo;

                _cachedName = textInfo.ToTitleCase(nameToTransform);
            }

            return _cachedName;
        }
    }

    public abstract string GetCLIOutput(bool useMSBuildFormat = false);

    /// <summary>
    /// Maps a value to MSBuild form. With no property name the option is left out.
    /// </summary>
    protected string GetMSBuildOutput(string value)
    {
        string result;

        if (string.IsNullOrWhiteSpace(this.MSBuildPropertyName) == false)
        {
            // A leading dash marks a raw MSBuild switch, written as ` -name:value`, or just `
            // -name` when no params are used. Any other name becomes ` /p:Name=value`.
            if (this.MSBuildPropertyName.StartsWith("-"))
            {
                if (MSBuildPropertyUsesNoParams)
                {
                    result = $" {this.MSBuildPropertyName}";
                }
                else
                {
                    result = $" {this.MSBuildPropertyName}:{value}";
                }
            }
            else
            {
                result = $" /p:{this.MSBuildPropertyName}={value}";
            }
        }
        else
        {
            result = "";
        }

        return result;
    }
}
