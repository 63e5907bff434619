using TelleBex.Enums;
using TelleBex.Helpers;
using TelleBex.Interfaces;
using System;
using System.Text;

namespace TelleBex.Models;

/// <summary>
/// Represents a Dotnet CLI project profile.
/// </summary>
internal class ProjectProfile : ChangeNotifier, IUuidHolder
{
    /// <summary>
    /// Every new profile gets a fresh UUID; a deserialized profile overwrites it through the UUID
    /// setter.
    /// </summary>
    public ProjectProfile()
    {
        UUID = Guid.NewGuid();
    }

    private string _name;
    /// <summary>
    /// The name of the profile.
    /// </summary>
    public string Name
    {
        get => _name;
        set
        {
            _name = value;
            NotifyPropertyChanged(nameof(Name));
        }
    }

    private string _configuration;
    /// <summary>
    /// Optional Dotnet CLI parameter for the Configuration.
    /// </summary>
    public string Configuration
    {
        get => _configuration;
        set
        {
            _configuration = value;
            NotifyPropertyChanged(nameof(Configuration));
        }
    }

    private FrameworkOptions _framework;
    /// <summary>
    /// Optional Dotnet CLI parameter for the Framework.
    /// </summary>
    public FrameworkOptions Framework
    {
        get => _framework;
        set
        {
            _framework = value;
            NotifyPropertyChanged(nameof(Framework));
            // FrameworkDisplayName depends on Framework, so its binding must be refreshed too.
            NotifyPropertyChanged(nameof(FrameworkDisplayName));
        }
    }

    private string _otherFrameworkOption;
    /// <summary>
    /// Optional custom Dotnet CLI parameter if the Framework is set to Other.
    /// </summary>
    public string OtherFrameworkOption
    {
        get => _otherFrameworkOption;
        set
        {
            _otherFrameworkOption = value;
            NotifyPropertyChanged(nameof(OtherFrameworkOption));
            // With Framework set to Other, the display name is this custom text, so it changes
            // along with it.
            NotifyPropertyChanged(nameof(FrameworkDisplayName));
        }
    }

    /// <summary>
    /// Display the Framework option in a more user-friendly way.
    /// </summary>
    public string FrameworkDisplayName
    {
        get
        {
            switch (Framework)
            {
                // Other shows the custom text as typed, which may be null or empty.
                case FrameworkOptions.Other:
                    return OtherFrameworkOption;

                case FrameworkOptions.None:
                    return "[None]";

                case FrameworkOptions.Net50:
                case FrameworkOptions.Net60:
                case FrameworkOptions.Net70:
                case FrameworkOptions.Net80:
                case FrameworkOptions.Net90:
                default:
                    return Utilities.FrameworkOptionToValue(Framework);
            }
        }
    }

    private RuntimeOptions _runtime;
    /// <summary>
    /// Optional Dotnet CLI parameter for the Runtime.
    /// </summary>
    public RuntimeOptions Runtime
    {
        get => _runtime;
        set
        {
            _runtime = value;
            NotifyPropertyChanged(nameof(Runtime));
            // RuntimeDisplayName is derived from Runtime and must be refreshed with it.
            NotifyPropertyChanged(nameof(RuntimeDisplayName));
        }
    }

    /// <summary>
    /// Display the Runtime option in a more user-friendly way.
    /// </summary>
    public string RuntimeDisplayName
    {
        get
        {
            switch (Runtime)
            {
                case RuntimeOptions.Other:
                    return OtherRuntimeOption;

                case RuntimeOptions.None:
                    return "[None]";

                case RuntimeOptions.WinX64:
                case RuntimeOptions.WinX86:
                case RuntimeOptions.WinArm64:
                case RuntimeOptions.LinuxX64:
                case RuntimeOptions.LinuxArm64:
                case RuntimeOptions.LinuxMuslX64:
                case RuntimeOptions.OsxX64:
                case RuntimeOptions.OsxArm64:
                default:
                    return Utilities.RuntimeOptionToValue(Runtime);
            }
        }
    }

    private string _otherRuntimeOption;
    /// <summary>
    /// Optional custom Dotnet CLI parameter if the Runtime is set to Other.
    /// </summary>
    public string OtherRuntimeOption
    {
        get => _otherRuntimeOption;
        set
        {
            _otherRuntimeOption = value;
            NotifyPropertyChanged(nameof(OtherRuntimeOption));
            NotifyPropertyChanged(nameof(RuntimeDisplayName));
        }
    }

    private bool _usesDefaultOutputDirectory;
    /// <summary>
    /// If this value is true, then the output directory is not specified.
    /// </summary>
    public bool UsesDefaultOutputDirectory
    {
        get => _usesDefaultOutputDirectory;
        set
        {
            _usesDefaultOutputDirectory = value;
            NotifyPropertyChanged(nameof(UsesDefaultOutputDirectory));
            // Toggling the default flag changes what OutputDisplayDir shows, so both dependent
            // bindings are notified.
            NotifyPropertyChanged(nameof(OutputDirectory));
            NotifyPropertyChanged(nameof(OutputDisplayDir));
        }
    }

    private string _outputDirectory;
    /// <summary>
    /// Optional Dotnet CLI parameter for the Output Directory.
    /// </summary>
    public string OutputDirectory
    {
        get => _outputDirectory;
        set
        {
            _outputDirectory = value;
            NotifyPropertyChanged(nameof(OutputDirectory));
            NotifyPropertyChanged(nameof(UsesDefaultOutputDirectory));
            NotifyPropertyChanged(nameof(OutputDisplayDir));
        }
    }

    /// <summary>
    /// Display the output directory in a more user-friendly way.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public string OutputDisplayDir
    {
        get
        {
            // "Default" wins even when OutputDirectory still holds an older path; that path is
            // kept but ignored.
            if (UsesDefaultOutputDirectory)
            {
                return "Default";
            }

            return OutputDirectory;
        }
    }

    private Guid _uuid;
    /// <summary>
    /// The UUID for this project profile.
    /// </summary>
    public Guid UUID
    {
        get => _uuid;
        set
        {
            _uuid = value;
            NotifyPropertyChanged(nameof(UUID));
        }
    }

    /// <summary>
    /// Builds the option tail for a dotnet or MSBuild command. Each part starts with a space, so
    /// the result can be appended straight after the verb. For example, Configuration "Release"
    /// with Net80 gives ` --configuration "Release" --framework "&lt;value&gt;"`, and with
    /// useMSBuildFormat it gives ` /p:Configuration="Release" /p:TargetFramework="&lt;value&gt;"`.
    /// </summary>
    public string GetCommandLineOptions(bool showOutputDirFlag = true, bool showConfigurationFlag = true, bool showFrameworkFlag = true, bool useMSBuildFormat = false)
    {
        StringBuilder builder = new StringBuilder();

        // Blank configurations are skipped so that no empty quoted argument is emitted.
        if ((string.IsNullOrWhiteSpace(Configuration) == false) && showConfigurationFlag)
        {
            if (useMSBuildFormat)
            {
                builder.Append($" /p:Configuration=\"{Configuration}\"");
            }
            else
            {
                builder.Append($" --configuration \"{Configuration}\"");
            }
        }

        // If both are true and the string is specified, add it.
        if ((Framework == FrameworkOptions.Other && (string.IsNullOrWhiteSpace(OtherFrameworkOption) == false)) && showFrameworkFlag)
        {
            if (useMSBuildFormat)
            {
                builder.Append($" /p:TargetFramework=\"{OtherFrameworkOption}\"");
            }
            else
            {
                builder.Append($" --framework \"{OtherFrameworkOption}\"");
            }
        }
        else if ((Framework != FrameworkOptions.None && Framework != FrameworkOptions.Other) && showFrameworkFlag)
        {
            if (useMSBuildFormat)
            {
                builder.Append($" /p:TargetFramework=\"{Utilities.FrameworkOptionToValue(Framework)}\"");
            }
            else
            {
                builder.Append($" --framework \"{Utilities.FrameworkOptionToValue(Framework)}\"");
            }
        }

        // If both are true and the string is specified, add it.
        if (Runtime == RuntimeOptions.Other && (string.IsNullOrWhiteSpace(OtherRuntimeOption) == false))
        {
            if (useMSBuildFormat)
            {
                builder.Append($" /p:RuntimeIdentifier=\"{OtherRuntimeOption}\"");
            }
            else
            {
                builder.Append($" --runtime \"{OtherRuntimeOption}\"");
            }
        }
        // Otherwise, if not the Other and none options, then just add it.
        else if (Runtime != RuntimeOptions.None && Runtime != RuntimeOptions.Other)
        {
            if (useMSBuildFormat)
            {
                builder.Append($" /p:RuntimeIdentifier=\"{Utilities.RuntimeOptionToValue(Runtime)}\"");
            }
            else
            {
                builder.Append($" --runtime \"{Utilities.RuntimeOptionToValue(Runtime)}\"");
            }
        }

        // Only if UsesDefaultOutputDirectory is false: Add the directory if it is not null/empty.
        if ((UsesDefaultOutputDirectory == false && (string.IsNullOrWhiteSpace(OutputDirectory) == false)) && showOutputDirFlag)
        {
            if (useMSBuildFormat)
            {
                builder.Append($" /p:OutDir=\"{OutputDirectory}\"");
            }
            else
            {
                builder.Append($" --output \"{OutputDirectory}\"");
            }
        }
 
        // Returns an empty string when no option applies.
        return builder.ToString();
    }
}
