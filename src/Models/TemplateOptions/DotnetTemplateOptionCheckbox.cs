/*
 * Models a true/false dotnet option and turns it into command-line text. CLIOption picks the
 * output rule: print the flag with its value, print the flag only when true or false, or print
 * fixed text when true or false. The same rules apply to both plain dotnet flags and MSBuild
 * properties.
 */
using TelleBex.Enums;
using TelleBex.Helpers;
using System;
using System.Linq;

namespace TelleBex.Models.TemplateOptions;

/// <summary>
/// Represents an option to Dotnet that is either True or False.
/// </summary>
[Dahomey.Json.Attributes.JsonDiscriminator(JsonDiscriminators.DotnetTemplateOptionCheckbox)]
internal class DotnetTemplateOptionCheckbox : DotnetTemplateOption
{
    /// <summary>
    /// Both constructors start unchecked and print the flag together with its value.
    /// </summary>
    public DotnetTemplateOptionCheckbox()
    {
        Value = false;
        DefaultValue = false;
        CLIOption = OptionCheckboxCLIOptions.PrintFlagAndOption;
    }

    public DotnetTemplateOptionCheckbox(string name)
        : base(name)
    {
        Value = false;
        DefaultValue = false;
        CLIOption = OptionCheckboxCLIOptions.PrintFlagAndOption;
    }

    private bool _defaultValue;
    [System.Text.Json.Serialization.JsonIgnore]
    public bool DefaultValue
    {
        get => _defaultValue;
        set
        {
            _defaultValue = value;
            NotifyPropertyChanged(nameof(DefaultValue));
        }
    }

    private bool _value;
    public bool Value
    {
        get => _value;
        set
        {
            _value = value;
            NotifyPropertyChanged(nameof(Value));
        }
    }

    private OptionCheckboxCLIOptions _cliOption;
    [System.Text.Json.Serialization.JsonIgnore]
    public OptionCheckboxCLIOptions CLIOption
    {
        get => _cliOption;
        set
        {
            _cliOption = value;
            NotifyPropertyChanged(nameof(CLIOption));
        }
    }

    /// <summary>
    /// Fixed text printed by the two hardcoded CLIOption modes, in place of any flag.
    /// </summary>
    private string? _hardcodedOutputText;
    public string? HardcodedOutputText
    {
        get => _hardcodedOutputText;
        set
        {
            _hardcodedOutputText = value;
            NotifyPropertyChanged(nameof(HardcodedOutputText));
        }
    }

    /// <summary>
    /// Every non-empty result starts with a space so callers can join pieces directly. A mode that
    /// matches no case falls through to the empty string at the end.
    /// </summary>
    public override string GetCLIOutput(bool useMSBuildFormat = false)
    {
        // The MSBuild branch doesn't look at Flags, since the output comes from
        // MSBuildPropertyName by way of GetMSBuildOutput.
        if (useMSBuildFormat)
        {
            switch (CLIOption)
            {
                case OptionCheckboxCLIOptions.PrintFlagAndOption:
                    // bool.ToString gives "True" or "False". With MSBuildPropertyName
                    // "Deterministic" and Value true, the result is " /p:Deterministic=True".
                    return GetMSBuildOutput(Value.ToString());

                case OptionCheckboxCLIOptions.PrintOnlyFlagIfTrue:
                    if (Value == false)
                        return string.Empty;

                    return GetMSBuildOutput(Value.ToString());

                case OptionCheckboxCLIOptions.PrintOnlyFlagIfFalse:
                    if (Value == true)
                        return string.Empty;

                    return GetMSBuildOutput(Value.ToString());

                case OptionCheckboxCLIOptions.PrintHardcodedTextIfTrue:
                    if (Value == false)
                        return string.Empty;

                    // This mode prints the stored text verbatim, with nothing from
                    // MSBuildPropertyName.
                    return $" {_hardcodedOutputText}";

                case OptionCheckboxCLIOptions.PrintHardcodedTextIfFalse:
                    if (Value == true)
                        return string.Empty;

                    return $" {_hardcodedOutputText}";
            }
        }
        else
        {
            // Without any flag there is nothing to print, so every plain-CLI mode returns empty.
            if (this.Flags.Count > 0)
            {
                switch (CLIOption)
                {
                    // Default.
                    case OptionCheckboxCLIOptions.PrintFlagAndOption:
                        // The last flag is used, usually the long form. For Flags ["-s",
                        // "--self-contained"] and Value false, the result is " --self-contained
                        // False".
                        return $" {this.Flags.Last()} {this.Value}";

                    case OptionCheckboxCLIOptions.PrintOnlyFlagIfTrue:
                        if (Value != true)
                            return string.Empty;

                        // The flag alone stands for true, so no value is written after it.
                        return $" {this.Flags.Last()}";

                    case OptionCheckboxCLIOptions.PrintOnlyFlagIfFalse:
                        if (Value == true)
                            return string.Empty;

                        return $" {this.Flags.Last()}";

                    case OptionCheckboxCLIOptions.PrintHardcodedTextIfTrue:
                        if (Value == false)
                            return string.Empty;

                        return $" {_hardcodedOutputText}";

                    case OptionCheckboxCLIOptions.PrintHardcodedTextIfFalse:
                        if (Value == true)
                            return string.Empty;

                        return $" {_hardcodedOutputText}";
                }
            }
        }

        return string.Empty;
    }
}
